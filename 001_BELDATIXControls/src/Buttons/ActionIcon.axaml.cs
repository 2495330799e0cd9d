using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace BELDATIX.Controls.Buttons;

public class ActionIcon : Button
{
    public static readonly StyledProperty<string> IconPathProperty =
        AvaloniaProperty.Register<ActionIcon, string>(nameof(IconPath));

    public static readonly StyledProperty<PlacementMode> TipPlacementProperty =
        AvaloniaProperty.Register<ActionIcon, PlacementMode>(nameof(TipPlacement), PlacementMode.Right);

    public static readonly StyledProperty<Stretch> StretchProperty =
        AvaloniaProperty.Register<ActionIcon, Stretch>(nameof(Stretch), Stretch.Uniform);

    public static readonly StyledProperty<string> TipProperty =
        AvaloniaProperty.Register<ActionIcon, string>(nameof(Tip));

    public string IconPath
    {
        get => GetValue<string>(IconPathProperty);
        set => SetValue<string>(IconPathProperty, value);
    }

    public string Tip
    {
        get => GetValue<string>(TipProperty);
        set => SetValue<string>(TipProperty, value);
    }

    public PlacementMode TipPlacement
    {
        get => GetValue<PlacementMode>(TipPlacementProperty);
        set => SetValue<PlacementMode>(TipPlacementProperty, value);
    }

    public Stretch Stretch
    {
        get => GetValue<Stretch>(StretchProperty);
        set => SetValue<Stretch>(StretchProperty, value);
    }

    public ActionIcon()
    {
        InitializeComponent();
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
            return;
        }
    }
}
