/*
 * Derives themed button brushes and an outer glow from the application's SystemAccentColor
 * resource and tracks a pressed visual state. The constructor subscribes to ResourcesChanged, and
 * detaching from the visual tree unsubscribes. On each event the handler reads the accent color
 * and, if it changed, rebuilds three gradient brushes. It stores them in the control's own
 * Resources under the ButtonPrimaryBackground keys, then sets the glow shadow. Pointer press and
 * release switch the :pressed pseudo-class, which the template's styles can react to.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Svg;
using BELDATIX.Controls.Helpers;
using System.Runtime.CompilerServices;

namespace BELDATIX.Controls.Macros;

public partial class MacroRecordButton : TemplatedControl
{
	// Outer glow
	private static readonly StyledProperty<BoxShadows> GlowProperty =
		AvaloniaProperty.Register<MacroRecordButton, BoxShadows>(nameof(Glow));

	// Button text
	public static readonly StyledProperty<string> TextProperty =
		AvaloniaProperty.Register<MacroRecordButton, string>(nameof(Text));

	// Button icon path
	public static readonly StyledProperty<string> IconPathProperty =
		AvaloniaProperty.Register<MacroRecordButton, string>(nameof(IconPath));

	public string Text
	{
		get => GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}
	public string IconPath
	{
		get => GetValue(IconPathProperty);
		set => SetValue(IconPathProperty, value);
	}

	// Outer glow
	private BoxShadows Glow
	{
		get => GetValue(GlowProperty);
		set => SetValue(GlowProperty, value);
	}

	/// <summary>
	/// Equal minimum and maximum heights fix the control at 32 units tall. Turning off ClipToBounds
	/// keeps the outer glow, which is drawn outside the bounds, visible.
	/// </summary>
	static MacroRecordButton()
	{
		CornerRadiusProperty
			.OverrideDefaultValue<MacroRecordButton>(new CornerRadius(4d));
		MinHeightProperty
			.OverrideDefaultValue<MacroRecordButton>(32d);
		MaxHeightProperty
			.OverrideDefaultValue<MacroRecordButton>(32d);
		ClipToBoundsProperty
			.OverrideDefaultValue<MacroRecordButton>(false);
	}

	public MacroRecordButton()
	{
		InitializeComponent();

		ResourcesChanged += MacroRecordButton_ResourcesChanged;
	}

	protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
	{
		base.OnDetachedFromVisualTree(e);

		ResourcesChanged -= MacroRecordButton_ResourcesChanged;
	}

	/// <summary>
	/// Holds the last accent color applied, so that an unchanged accent skips the rebuild.
	/// </summary>
	Color _accentColor;
	private void MacroRecordButton_ResourcesChanged(object sender, ResourcesChangedEventArgs e)
	{
		// Check if accent color has changed
		Application.Current!.TryGetResource("SystemAccentColor", out var value);

		// When no accent resource is found, the brushes and glow set earlier are left as they are.
		if (value == null)
			return;

		// Writing to Resources below can raise this event again. The comparison stops that second
		// pass from rebuilding everything.
		if ((Color)value == _accentColor)
			return;

		_accentColor = (Color)value;

		// Accent colors with opacity overlays
		var accentColorDim = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0x4C, 0x00, 0x00, 0x00));
		// Each level soft-light blends the accent with black or white at a rising overlay alpha:
		// 0x4C, then 0x66, then 0xE5.
		var accentColorDimPressed = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0x66, 0x00, 0x00, 0x00));
		var accentColorDimDisabled = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0xE5, 0x00, 0x00, 0x00));

		// Calculate light accent colors with opacity overlays
		var accentColorLight = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0x4C, 0xFF, 0xFF, 0xFF));
		var accentColorLightPressed = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0x66, 0xFF, 0xFF, 0xFF));
		var accentColorLightDisabled = ColorHelper.SoftLightBlend((Color)value, Color.FromArgb(0xE5, 0xFF, 0xFF, 0xFF));

		// Each brush pairs the dark-blended color with the white-blended color of the same alpha
		// level.
		Resources["ButtonPrimaryBackground"] = CreateAccentBrush(accentColorDim, accentColorLight);
		Resources["ButtonPrimaryBackgroundPointerOver"] = CreateAccentBrush(accentColorDimPressed, accentColorLightPressed);
		Resources["ButtonPrimaryBackgroundPressed"] = CreateAccentBrush(accentColorDimDisabled, accentColorLightDisabled);

        // Outer glow
        Glow = new BoxShadows(BoxShadow.Parse($"0 0 8 0 {value}"));
	}

	/// <summary>
	/// Relative points run the gradient from the top-left to the bottom-right corner, so it scales
	/// with the control's size.
	/// </summary>
	private LinearGradientBrush CreateAccentBrush(Color dark, Color light)
	{
		var brush = new LinearGradientBrush
		{
			StartPoint = new RelativePoint(0, 0, RelativeUnit.Relative),
			EndPoint = new RelativePoint(1, 1, RelativeUnit.Relative)
		};
		brush.GradientStops = new GradientStops
		{
			new GradientStop(dark, 0.0),
			new GradientStop(light, 1.0)
		};
		return brush;
	}

	/// <summary>
	/// Base handling is not called, so the control itself only clears the pressed state.
	/// </summary>
	protected override void OnPointerReleased(PointerReleasedEventArgs e)
	{
		PseudoClasses.Set(":pressed", false);
	}

	/// <summary>
	/// Pointer movement is ignored. A press that drags off the control stays :pressed until the
	/// pointer is released.
	/// </summary>
	protected override void OnPointerMoved(PointerEventArgs e)
	{
	}

	protected override void OnPointerPressed(PointerPressedEventArgs e)
	{
		PseudoClasses.Set(":pressed", true);
	}
}
