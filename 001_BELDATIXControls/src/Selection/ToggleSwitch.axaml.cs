using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Styling;
using BELDATIX.Controls.Helpers;
using System.Windows.Input;

namespace BELDATIX.Controls.Selection;

/// <summary>
/// Interaction logic for ToggleSwitch.axaml
/// </summary>
public partial class ToggleSwitch : UserControl
{
    /// <summary>
    /// Backing field: IsOn.
    /// </summary>
    private bool? _isOn = false;

    /// <summary>
    /// Backing field: BackgroundDark
    /// </summary>
    private Avalonia.Media.Color _backgroundDark;

    /// <summary>
    /// Backing field: AccentDark
    /// </summary>
    private Avalonia.Media.Color _accentDark;

    /// <summary>
    /// Dependency Property: BackgroundDark
    /// </summary>
    private static readonly DirectProperty<ToggleSwitch, Avalonia.Media.Color> BackgroundDarkProperty = AvaloniaProperty.RegisterDirect<ToggleSwitch, Avalonia.Media.Color>
        (nameof(BackgroundDark), o => o.BackgroundDark);

    /// <summary>
    /// Dependency Property: AccentDark
    /// </summary>
    private static readonly DirectProperty<ToggleSwitch, Avalonia.Media.Color> AccentDarkProperty = AvaloniaProperty.RegisterDirect<ToggleSwitch, Avalonia.Media.Color>
        (nameof(AccentDark), o => o.AccentDark, (o, v) => o.AccentDark = v);

    /// <summary>
    /// Gets or sets BackgroundDark.
    /// </summary>
    public Avalonia.Media.Color BackgroundDark
    {
        get { return _backgroundDark; }
        // The property is registered without a setter. Bindings and styles cannot write it; only
        // this class can.
        set { SetAndRaise(BackgroundDarkProperty, ref _backgroundDark, value); }
    }

    /// <summary>
    /// Gets or sets AccentDark.
    /// </summary>
    public Avalonia.Media.Color AccentDark
    {
        get { return _accentDark; }
        set { SetAndRaise(AccentDarkProperty, ref _accentDark, value); }
    }

    /// <summary>
    /// Dependency Property: IsOn
    /// </summary>
    public static readonly DirectProperty<ToggleSwitch, bool?> IsOnProperty = AvaloniaProperty.RegisterDirect<ToggleSwitch, bool?>
        (nameof(IsOn), o => o.IsOn, (o, v) => o.IsOn = v, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

    /// <summary>
    /// Dependency Property: IsTextVisible
    /// </summary>
    private static readonly DirectProperty<ToggleSwitch, bool?> IsTextVisibleProperty = AvaloniaProperty.RegisterDirect<ToggleSwitch, bool?>
        (nameof(IsTextVisible), o => o.IsTextVisible, (o, v) => o.IsTextVisible = v);

    /// <summary>
    /// Command property.
    /// Executed when the switch is toggled
    /// </summary>
    public static readonly StyledProperty<ICommand?> CommandProperty =
        Button.CommandProperty.AddOwner<ToggleSwitch>();

    /// <summary>
    /// CommandParameter property.
    /// Passes CommandParameter when Command is Executed
    /// </summary>
    public static readonly StyledProperty<object?> CommandParameterProperty =
        Button.CommandParameterProperty.AddOwner<ToggleSwitch>();

    /// <summary>
    /// Text property.
    /// Text in right label of Switch
    /// </summary>
    public static readonly StyledProperty<string?> TextProperty =
        TextBlock.TextProperty.AddOwner<ToggleSwitch>();

    /// <summary>
    /// Gets or sets IsOn.
    /// </summary>
    public bool? IsOn
    {
        get { return _isOn; }
        // Binds two-way by default, so toggling the inner switch writes back to the bound source.
        // Null is allowed and is passed through to IsChecked.
        set { SetAndRaise(IsOnProperty, ref _isOn, value); }
    }

    /// <summary>
    /// Gets or sets the text displayed to the right of the switch.
    /// </summary>
    public string Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="ICommand"/>s to execute when the button is toggled.
    /// </summary>
    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Gets or sets the parameters to pass to the <see cref="Command"/>s when the button is toggled.
    /// </summary>
    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    /// <summary>
    /// Backing field: IsTextVisible.
    /// </summary>
    private bool? _isTextVisible = false;
    public bool? IsTextVisible
    {
        get { return _isTextVisible; }
        set { SetAndRaise(IsTextVisibleProperty, ref _isTextVisible, value); }
    }

    public ToggleSwitch()
    {
        InitializeComponent();

        // Runs on every resource change, including a theme switch. This keeps both derived colours
        // in step with the current accent and theme.
        ResourcesChanged += (sender, e) =>
        {
            // If the application defines no SystemAccentColor, the handler returns early. Both
            // AccentDark and BackgroundDark then keep their previous values, or default(Color)
            // before the first run.
            Application.Current.TryGetResource("SystemAccentColor", out var accent);
            if (accent is null)
                return;

            // Darkens the accent by soft-light blending it with 30% black (alpha 0x4c). The XAML
            // uses this as the top-left stop of the "on" fill gradient, running into the plain
            // SystemAccentColor.
            AccentDark = ColorHelper.SoftLightBlend((Avalonia.Media.Color)accent, Avalonia.Media.Color.FromArgb(0x4c, 0x00, 0x00, 0x00));

            // Reads ToggleSwitchBackground from this control's own theme dictionaries, keyed by
            // the active variant. The variant falls back to Default when the application reports
            // none.
            var theme = Application.Current.ActualThemeVariant ?? ThemeVariant.Default;
            ((ToggleSwitch)sender).Resources.ThemeDictionaries[theme].TryGetResource("ToggleSwitchBackground", theme, out var switchBackground);
            // Only the Dark dictionary's unchecked gradient binds BackgroundDark. In Light the
            // value is computed but not shown.
            BackgroundDark = ColorHelper.SoftLightBlend((Avalonia.Media.Color)switchBackground, Avalonia.Media.Color.FromArgb(0x4c, 0x00, 0x00, 0x00));
        };
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        // The base call comes first so normal property handling finishes before the label
        // visibility is derived.
        base.OnPropertyChanged(change);

        if (change.Property == TextProperty)
        {
            // Null, unset and whitespace-only text all hide the label. Any other string shows it.
            if (change.NewValue == null || change.NewValue == AvaloniaProperty.UnsetValue)
            {
                IsTextVisible = false;
            }
            else if (change.NewValue is string text && string.IsNullOrWhiteSpace(text))
            {
                IsTextVisible = false;
            }
            else
            {
                IsTextVisible = true;
            }
        }
    }
}
