using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Styling;
using Avalonia.Svg;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Collection;
using BELDATIX.ViewModels.Audios.Controls.Devices;
using BELDATIX.Views.Environments.Controls;

namespace BELDATIX.Views.Audios.Controls.Devices;

public class CloudFlight2AudioView : UserControl
{
    public CloudFlight2AudioView()
    {
        InitializeComponent(loadXaml: true);
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
