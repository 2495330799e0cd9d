using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Keys;

/// <summary>
/// Code-behind for the key-assignment panel; bindings and commands live in the XAML and view model.
/// </summary>
public class AssignKeyboardView : UserControl
{
    /// <summary>
    /// Loads the XAML markup on construction.
    /// </summary>
    public AssignKeyboardView() => InitializeComponent();

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
