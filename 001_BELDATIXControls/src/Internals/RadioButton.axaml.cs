/*
 * A user control that takes on the toggle button's checked state and the radio group name as its
 * own styled properties, and exposes two darkened colors. Each time its resources change, it
 * darkens the system accent color and the theme's unchecked background and stores the results in
 * direct properties that templates can bind to.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Helpers;

namespace BELDATIX.Controls.Internals;

public partial class RadioButton : UserControl
{
    #region Dark Colors
    
    /// <summary>
    /// Backing fields; only the ResourcesChanged handler assigns them.
    /// </summary>
    private Color _backgroundDark;
    private Color _accentDark;
    
    public Color BackgroundDark
    {
        get => _backgroundDark;
        // SetAndRaise raises a change notification only when the new value differs.
        set => SetAndRaise(BackgroundDarkProperty, ref _backgroundDark, value);
    }


    public Color AccentDark
    {
        get => _accentDark;
        set => SetAndRaise(AccentDarkProperty, ref _accentDark, value);
    }

    /// <summary>
    /// Registered with only a getter, so bindings can read this property but not write it.
    /// </summary>
    static readonly DirectProperty<RadioButton, Color> BackgroundDarkProperty =
        AvaloniaProperty.RegisterDirect<RadioButton, Color>(
            nameof(BackgroundDark),
            o => o.BackgroundDark);

    static readonly DirectProperty<RadioButton, Color> AccentDarkProperty =
        AvaloniaProperty.RegisterDirect<RadioButton, Color>(
            nameof(AccentDark),
            o => o.AccentDark,
            (o, v) => o.AccentDark = v);

    #endregion
    
    /// <summary>
    /// AddOwner reuses ToggleButton's property, so styles and bindings that target that property
    /// also apply here; null means the indeterminate state.
    /// </summary>
    public static readonly StyledProperty<bool?> IsCheckedProperty =
        Avalonia.Controls.Primitives.ToggleButton.IsCheckedProperty.AddOwner<RadioButton>();
    
    public bool? IsChecked
    {
        get => GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    public static readonly StyledProperty<string?> GroupNameProperty =
        Avalonia.Controls.RadioButton.GroupNameProperty.AddOwner<RadioButton>();
    
    public string? GroupName
    {
            get => GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
    }
    
    public RadioButton()
    {
        InitializeComponent();
        
        ResourcesChanged += (sender, e) =>
        {
            // If the accent resource is missing, the handler returns and both colors keep their
            // previous values.
            Application.Current!.TryGetResource("SystemAccentColor", out var accentColor);
            if (accentColor == null)
                return;

            // The overlay is black with alpha 77 of 255, about 30% opacity.
            AccentDark = ColorHelper.SoftLightBlend((Color)accentColor, Color.FromArgb(77, 0, 0, 0));

            // The unchecked background is looked up in this control's theme dictionary for the
            // current variant.
            var variant = Application.Current?.ActualThemeVariant ?? ThemeVariant.Default;
            ((RadioButton)sender!).Resources.ThemeDictionaries[variant]
                .TryGetResource("RadioButtonBackgroundUnchecked", variant, out var backgroundColor);
            BackgroundDark = ColorHelper.SoftLightBlend((Color)backgroundColor!, Color.FromArgb(77, 0, 0, 0));
        };
    }
}
