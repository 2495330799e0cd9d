/*
 * Extends the Avalonia button with text, icon, rounded and primary modes and a glow shadow in the
 * Glow property. OnPropertyChanged turns changes to Text, IconPath and IsRounded into the private
 * visibility flags, padding and corner radius, which are registered as direct properties so styles
 * can read them. The constructor's ResourcesChanged handler caches the application's
 * SystemAccentColor in _accentColor and builds three accent gradient brushes from it.
 * OnPropertyChanged later reads that cached color whenever IsPrimary or IsPressed changes,
 * clearing Glow while the button is pressed and restoring it on release.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

using BELDATIX.Controls.Helpers;

namespace BELDATIX.Controls.Buttons;

[PseudoClasses(":primary")]
public partial class Button : Avalonia.Controls.Button
{
    public static readonly DirectProperty<Button, HorizontalAlignment> ContentAlignmentProperty =
        AvaloniaProperty.RegisterDirect<Button, HorizontalAlignment>(nameof(ContentAlignment), o => o.ContentAlignment,
            (o, v) => o.ContentAlignment = v);

    /// <summary>
    /// Defaults to centred content until a style or binding sets another alignment.
    /// </summary>
    private HorizontalAlignment _contentAlignment = HorizontalAlignment.Center;

    public HorizontalAlignment ContentAlignment
    {
        get => _contentAlignment;
        set => SetAndRaise(ContentAlignmentProperty, ref _contentAlignment, value);
    }

    public static readonly DirectProperty<Button, bool> IsTextVisibleProperty =
        AvaloniaProperty.RegisterDirect<Button, bool>(nameof(IsTextVisible), o => o.IsTextVisible,
            (o, v) => o.IsTextVisible = v);

    private bool _isTextVisible;

    /// <summary>
    /// The getter and setter are private, but the registered property is public, so outside code
    /// can read the flag while only this class sets it.
    /// </summary>
    private bool IsTextVisible
    {
        get => _isTextVisible;
        set => SetAndRaise(IsTextVisibleProperty, ref _isTextVisible, value);
    }

    public static readonly DirectProperty<Button, bool> IsIconVisibleProperty =
        AvaloniaProperty.RegisterDirect<Button, bool>(nameof(IsIconVisible), o => o.IsIconVisible,
            (o, v) => o.IsIconVisible = v);

    private bool _isIconVisible;

    private bool IsIconVisible
    {
        get => _isIconVisible;
        set => SetAndRaise(IsIconVisibleProperty, ref _isIconVisible, value);
    }

    public static readonly DirectProperty<Button, Thickness> AdditionalPaddingProperty =
        AvaloniaProperty.RegisterDirect<Button, Thickness>(nameof(AdditionalPadding), o => o.AdditionalPadding,
            (o, v) => o.AdditionalPadding = v);

    /// <summary>
    /// Starts at 8 on every side, the same padding OnPropertyChanged assigns when Text is null.
    /// </summary>
    private Thickness _additionalPadding = new(8);

    private Thickness AdditionalPadding
    {
        get => _additionalPadding;
        set => SetAndRaise(AdditionalPaddingProperty, ref _additionalPadding, value);
    }


    public static readonly StyledProperty<string?> TextProperty =
        AvaloniaProperty.Register<Button, string?>(nameof(Text), enableDataValidation: true);

    public string? Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public static readonly StyledProperty<string?> IconPathProperty =
        AvaloniaProperty.Register<Button, string?>(nameof(IconPath));

    public string? IconPath
    {
        get => GetValue(IconPathProperty);
        set => SetValue(IconPathProperty, value);
    }

    public static readonly StyledProperty<bool> IsRoundedProperty =
        AvaloniaProperty.Register<Button, bool>(nameof(IsRounded), defaultBindingMode: BindingMode.OneTime);

    public bool IsRounded
    {
        get => GetValue(IsRoundedProperty);
        set => SetValue(IsRoundedProperty, value);
    }

    public static readonly StyledProperty<bool> IsPrimaryProperty =
        AvaloniaProperty.Register<Button, bool>(nameof(IsPrimary), defaultBindingMode: BindingMode.OneTime);

    public bool IsPrimary
    {
        get => GetValue(IsPrimaryProperty);
        set => SetValue(IsPrimaryProperty, value);
    }

    public static readonly StyledProperty<BoxShadows> GlowProperty =
        AvaloniaProperty.Register<Button, BoxShadows>(nameof(Glow), defaultBindingMode: BindingMode.TwoWay);

    public BoxShadows Glow
    {
        get => GetValue(GlowProperty);
        set => SetValue(GlowProperty, value);
    }

    public float LineHeight
    {
        get => _lineHeight;
        set => SetAndRaise(LineHeightProperty, ref _lineHeight, value);
    }

    public static readonly DirectProperty<Button, float> LineHeightProperty =
        AvaloniaProperty.RegisterDirect<Button, float>(nameof(LineHeight), o => o.LineHeight,
            (o, v) => o.LineHeight = v);

    /// <summary>
    /// The line height defaults to 19, for the 14-point font the constructor sets.
    /// </summary>
    private float _lineHeight = 19;

    /// <summary>
    /// Caches the last accent color seen by the ResourcesChanged handler; OnPropertyChanged builds
    /// the primary glow from it. Until the handler finds a color it holds the default Color value.
    /// </summary>
    private Color _accentColor;

    public Button()
    {
        InitializeComponent();

        FontFamily = new FontFamily("Segoe UI");
        FontSize = 14;
        FontStyle = FontStyle.Normal;
        FontWeight = FontWeight.SemiBold;
        CornerRadius = new CornerRadius(4);

        ResourcesChanged += (_, _) =>
        {
            // Reads from application-level resources, not this control's, and assumes
            // Application.Current is set when resources change.
            Application.Current!.TryGetResource("SystemAccentColor", out var accentObj);

            if (accentObj == null) return;
            // The cast throws if the resource exists but is not a Color.
            var accentColor = (Color)accentObj;

            // When the accent is unchanged, the brushes are not rebuilt, so repeated resource
            // changes cost nothing.
            if (_accentColor == accentColor)
                return;

            _accentColor = accentColor;

            // Alphas 76, 102 and 229 are about 30, 40 and 90 percent of 255, so normal, hover and
            // pressed states darken the accent progressively; the white blends below lighten it by
            // the same steps.
            var backgroundDark = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(76, 0, 0, 0));
            var backgroundDarkHover = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(102, 0, 0, 0));
            var backgroundDarkActive = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(229, 0, 0, 0));


            var backgroundLight = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(76, 255, 255, 255));
            var backgroundLightHover = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(102, 255, 255, 255));
            var backgroundLightActive = ColorHelper.SoftLightBlend(accentColor, Color.FromArgb(229, 255, 255, 255));


            // The brushes go into this button's own Resources, so these keys override the same
            // keys from the application for this control only.
            Resources["ButtonPrimaryBackground"] = CreateAccentBrush(backgroundDark, backgroundLight);

            Resources["ButtonPrimaryBackgroundPointerOver"] = CreateAccentBrush(backgroundDarkHover,
                backgroundLightHover);

            Resources["ButtonPrimaryBackgroundPressed"] = CreateAccentBrush(backgroundDarkActive,
                backgroundLightActive);

            if (IsPrimary)
                Glow = new BoxShadows(BoxShadow.Parse($"0 0 8 0 {accentObj}"));
        };
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == TextProperty)
        {
            // Only null hides the text: an empty string still counts as visible text. For example,
            // Text "OK" gives 16 left and right and 8 top and bottom; null gives 8 on all sides.
            IsTextVisible = change.NewValue is not null;
            AdditionalPadding = change.NewValue is not null ? new Thickness(16, 8) : new Thickness(8);
        }
        else if (change.Property == IconPathProperty)
        {
            IsIconVisible = change.NewValue is not null;
        }

        // This is a separate check, not an else branch. Any change to IsRounded hides the text and
        // shows the icon whatever Text and IconPath hold; a later Text or IconPath change resets
        // the matching flag.
        if (change.Property == IsRoundedProperty)
        {
            IsTextVisible = false;
            IsIconVisible = true;

            CornerRadius = (bool)change.NewValue! ? new CornerRadius(16) : new CornerRadius(4);
        }

        if (change.Property == IsPrimaryProperty)
        {
            // This return leaves the whole method, skipping the IsPressed check below.
            if (change.NewValue == null) return;

            if ((bool)change.NewValue)
            {
                Glow = new BoxShadows(BoxShadow.Parse($"0 0 8 0 {_accentColor}"));
            }
            else
            {
                // Theme variants other than Light and Dark leave Glow as it was.
                if (ActualThemeVariant == ThemeVariant.Light)
                    Glow = new BoxShadows(BoxShadow.Parse("0 0 8 0 #33000000"));
                else if (ActualThemeVariant == ThemeVariant.Dark)
                    Glow = new BoxShadows(BoxShadow.Parse("0 0 8 0 #66000000"));
            }

            // The :primary pseudo class lets styles select primary buttons, for example to use the
            // ButtonPrimaryBackground brushes.
            PseudoClasses.Set(":primary", (bool)change.NewValue!);
        }

        if (change.Property == IsPressedProperty)
        {
            if (change.NewValue == null) return;

            if ((bool)change.NewValue)
            {
                // An empty BoxShadows removes the glow while the button is held down.
                Glow = new BoxShadows();
            }
            else
            {
                // On release, the glow is restored by the same rules as an IsPrimary change:
                // accent glow for primary buttons, otherwise a black shadow set by theme.
                if (IsPrimary)
                    Glow = new BoxShadows(BoxShadow.Parse($"0 0 8 0 {_accentColor}"));
                else if (ActualThemeVariant == ThemeVariant.Light)
                    Glow = new BoxShadows(BoxShadow.Parse("0 0 8 0 #33000000"));
                else if (ActualThemeVariant == ThemeVariant.Dark)
                    Glow = new BoxShadows(BoxShadow.Parse("0 0 8 0 #66000000"));
            }
        }
    }

    /// <summary>
    /// Builds a diagonal gradient from the top-left corner, in the dark color, to the bottom-right
    /// corner, in the light color, in coordinates relative to the control's bounds.
    /// </summary>
    private LinearGradientBrush CreateAccentBrush(Color dark, Color light)
    {
        return new LinearGradientBrush
        {
            StartPoint = new RelativePoint(0, 0, RelativeUnit.Relative),
            EndPoint = new RelativePoint(1, 1, RelativeUnit.Relative),
            GradientStops = new GradientStops
            {
                new GradientStop(dark, 0),
                new GradientStop(light, 1)
            }
        };
    }
}
