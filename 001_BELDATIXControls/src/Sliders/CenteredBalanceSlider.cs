/*
 * A slider that keeps a tooltip string in step with its value, shows or hides notch marks from its
 * template, colors its thumb, and mirrors its value into MediumValue. Template parts stay null
 * until OnApplyTemplate finds them, so each update method checks them first. A drag flag lets
 * pointer moves open the thumb tooltip, and ending the drag closes it. OnPropertyChanged routes
 * changes: Value refreshes Tip and MediumValue writes back into Value. Pointer moves, pointer
 * exits and drag completion copy Value into MediumValue, and inequality checks on both sides stop
 * the two from feeding each other.
 */
using Avalonia;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders;

public partial class CenteredBalanceSlider : Slider
{
	private Grid? PART_EndNotch1 = null!;
	private Grid? PART_EndNotch2 = null!;
	private Grid? PART_CenterNotch = null!;

	private Thumb? thumb = null!;

	/// <summary>
	/// True only between thumb drag start and completion; OnPointerMoved reads it so the tooltip
	/// opens only during a drag.
	/// </summary>
	private bool _dragging = false;

	/// <summary>
	/// Template binding for the tooltip with default as Slider.Value property.
	/// </summary>
	public string? Tip
	{
		get => GetValue(TipProperty);
		set => SetValue(TipProperty, value);
	}

	/// <summary>
	/// Gets or sets tip text format, default is "{0:F0}".
	/// </summary>
	public string? TipFormat
	{
		get => GetValue(TipFormatProperty);
		set => SetValue(TipFormatProperty, value);
	}

	public bool ShowValueTip
	{
		get => GetValue(ShowValueTipProperty);
		set => SetValue(ShowValueTipProperty, value);
	}

	/// <summary>
	/// Gets or sets the accent color.
	/// </summary>
	public Color AccentColor
	{
		get => GetValue(AccentColorProperty);
		set => SetValue(AccentColorProperty, value);
	}

	public bool UseSystemAccentColor
	{
		get => GetValue(UseSystemAccentColorProperty);
		set => SetValue(UseSystemAccentColorProperty, value);
	}

	/// <summary>
	/// Gets or sets the customizable notch.
	/// </summary>
	public SliderNotchType Notch
	{
		get => GetValue(NotchProperty);
		set => SetValue(NotchProperty, value);
	}

	/// <summary>
	/// Gets or sets the medium value of this slider.
	/// </summary>
	public double MediumValue
	{
		get => GetValue(MediumValueProperty);
		set => SetValue(MediumValueProperty, value);
	}

	public static readonly StyledProperty<string?> TipFormatProperty = AvaloniaProperty.Register<CenteredBalanceSlider, string?>(nameof(TipFormat), "{0:F0}");

	public static readonly StyledProperty<string?> TipProperty = AvaloniaProperty.Register<CenteredBalanceSlider, string?>(nameof(Tip));
	public static readonly StyledProperty<bool> ShowValueTipProperty = AvaloniaProperty.Register<CenteredBalanceSlider, bool>(nameof(ShowValueTip), true);
	public static readonly StyledProperty<Color> AccentColorProperty = AvaloniaProperty.Register<CenteredBalanceSlider, Color>(nameof(AccentColor));
	public static readonly StyledProperty<bool> UseSystemAccentColorProperty = AvaloniaProperty.Register<CenteredBalanceSlider, bool>(nameof(UseSystemAccentColor), true);
	public static readonly StyledProperty<SliderNotchType> NotchProperty = AvaloniaProperty.Register<CenteredBalanceSlider, SliderNotchType>(nameof(Notch));
	public static readonly StyledProperty<double> MediumValueProperty = AvaloniaProperty.Register<CenteredBalanceSlider, double>(nameof(MediumValue));

	/// <summary>
	/// Constructor.
	/// </summary>
	public CenteredBalanceSlider()
	{
		// The code-built resources, styles and theme go first, so the markup's own resources are
		// added to them.
		Populate(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), this);
		this.InitializeComponent();
		// Fills Tip from the initial Value before any change arrives; with the default format and
		// Value 0, Tip becomes "0".
		UpdateTip();
	}

	/// <inheritdoc/>
	protected override void OnApplyTemplate(Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
	{
		base.OnApplyTemplate(e);
		PART_EndNotch1 = e.NameScope.Find<Grid>(nameof(PART_EndNotch1));
		PART_EndNotch2 = e.NameScope.Find<Grid>(nameof(PART_EndNotch2));
		PART_CenterNotch = e.NameScope.Find<Grid>(nameof(PART_CenterNotch));
		// Unlike the notch parts, the thumb is found by the plain name "thumb"; if it is absent,
		// tooltip and background updates are skipped.
		thumb = e.NameScope.Find<Thumb>("thumb");
		// Notch and accent changes made before the template existed found no parts, so both are
		// reapplied here.
		UpdateNotch();
		UpdateThumbBackground();
	}

	private void UpdateTip()
	{
		// Tip keeps its old text here; the ShowValueTip handler is what clears it to null.
		if (!ShowValueTip)
		{
			return;
		}
		if (!string.IsNullOrEmpty(TipFormat))
		{
			// For example, format "{0:F0}" with Value 42.6 gives "43", since F0 rounds to zero
			// decimals.
			Tip = string.Format(TipFormat, Value);
			return;
		}
		Tip = Value.ToString();
	}

	private void UpdateNotch()
	{
		if (PART_CenterNotch != null)
		{
			PART_CenterNotch.IsVisible = Notch is SliderNotchType.Center or SliderNotchType.All;
		}

		if (PART_EndNotch1 != null && PART_EndNotch2 != null)
		{
			// Both end notches must be found; if one is missing, neither is changed.
			PART_EndNotch1.IsVisible = PART_EndNotch2.IsVisible = Notch is SliderNotchType.Ends or SliderNotchType.All;
		}
	}

	/// <inheritdoc/>
	protected override void OnPointerMoved(PointerEventArgs e)
	{
		base.OnPointerMoved(e);
		// The open check avoids setting the attached property again on every move.
		if (_dragging &&
			ShowValueTip &&
			thumb != null &&
			!ToolTip.GetIsOpen(thumb))
		{
			ToolTip.SetIsOpen(thumb, true);
		}

		// After this write, the MediumValue handler sees equal values and leaves Value alone.
		if (MediumValue != Value) MediumValue = Value;
	}

	protected override void OnPointerExited(PointerEventArgs e)
	{
		base.OnPointerExited(e);
		if (MediumValue != Value) MediumValue = Value;
	}

	/// <inheritdoc/>
	protected override void OnThumbDragStarted(VectorEventArgs e)
	{
		base.OnThumbDragStarted(e);
		_dragging = true;
	}

	/// <inheritdoc/>
	protected override void OnThumbDragCompleted(VectorEventArgs e)
	{
		base.OnThumbDragCompleted(e);
		_dragging = false;
		if (ShowValueTip &&
			thumb != null &&
			ToolTip.GetIsOpen(thumb))
		{
			ToolTip.SetIsOpen(thumb, false);
		}

		MediumValue = Value;
	}

	/// <inheritdoc/>
	protected override void OnPropertyChanged(Avalonia.AvaloniaPropertyChangedEventArgs change)
	{
		base.OnPropertyChanged(change);
		var pp = change.Property;
		if (pp == RangeBase.ValueProperty)
		{
			UpdateTip();
		}
		else if (pp == MediumValueProperty)
		{
			// Setting MediumValue from outside moves the slider; the check stops a write when
			// Value already matches.
			if (Value != MediumValue) Value = MediumValue;
		}
		else if (pp == TipFormatProperty)
		{
			UpdateTip();
		}
		else if (pp == ShowValueTipProperty)
		{
			// Turning the tip back on recomputes it at once instead of waiting for the next Value
			// change.
			if (change.GetNewValue<bool>())
			{
				UpdateTip();
			}
			else
			{
				Tip = null;
			}
		}
		else if (pp == NotchProperty)
		{
			UpdateNotch();
		}
		else if (pp == UseSystemAccentColorProperty ||
			pp == AccentColorProperty)
		{
			UpdateThumbBackground();
		}
	}

	private void UpdateThumbBackground()
	{
		if (thumb != null)
		{
			if (UseSystemAccentColor)
			{
				object? result = null;
				// The resource must hold a Color for the cast below; if it is not found, the thumb
				// keeps its current background.
				Avalonia.Application.Current?.TryGetResource("SystemAccentColor", out result);
				if (result != null)
				{
					thumb.Background = new SolidColorBrush((Color)result);
					return;
				}
			}
			else
			{
				thumb.Background = new SolidColorBrush(AccentColor);
			}
		}
	}
}
