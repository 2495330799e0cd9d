/*
 * A slider that keeps a second value, MediumValue, in step with Value, shows the value as a
 * formatted tooltip on the thumb while dragging, shows notch markers and colours the thumb.
 * Pointer moves, pointer exits and drag completion copy Value into MediumValue, and any change to
 * MediumValue is pushed back into Value through OnPropertyChanged. Template parts are looked up in
 * OnApplyTemplate, so notch and thumb updates do nothing until a template has been applied. A
 * double tap on the thumb resets the slider by writing DefaultValue into MediumValue, which then
 * moves Value.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders;

public partial class BalanceSlider : Slider
{
    /// <summary>
    /// Text for the thumb tooltip, rebuilt from Value by UpdateTip; it is null while ShowValueTip
    /// is false.
    /// </summary>
    public string Tip
    {
        get { return GetValue(TipProperty); }
        set { SetValue(TipProperty, value); }
    }

    /// <summary>
    /// A numeric format string used to build <see cref="Tip" /> from the value
    /// </summary>
    public string TipFormat
    {
        get { return GetValue(TipFormatProperty); }
        set { SetValue(TipFormatProperty, value); }
    }

    public bool ShowValueTip
    {
        get { return GetValue(ShowValueTipProperty); }
        set { SetValue(ShowValueTipProperty, value); }
    }

    public Color AccentColor
    {
        get { return GetValue(AccentColorProperty); }
        set { SetValue(AccentColorProperty, value); }
    }

    public bool UseSystemAccentColor
    {
        get { return GetValue(UseSystemAccentColorProperty); }
        set { SetValue(UseSystemAccentColorProperty, value); }
    }

    /// <summary>
    /// Chooses which notch containers are visible; see UpdateNotch.
    /// </summary>
    public SliderNotchType Notch
    {
        get { return GetValue(NotchProperty); }
        set { SetValue(NotchProperty, value); }
    }

    public double DefaultValue
    {
        get { return GetValue(DefaultValueProperty); }
        set { SetValue(DefaultValueProperty, value); }
    }

    /// <summary>
    /// Mirror of Value: setting it moves the slider, and pointer activity copies Value back into
    /// it.
    /// </summary>
    public double MediumValue
    {
        get { return GetValue(MediumValueProperty); }
        set { SetValue(MediumValueProperty, value); }
    }

    public bool CanResetOnDoubleClick
    {
        get { return GetValue(CanResetOnDoubleClickProperty); }
        set { SetValue(CanResetOnDoubleClickProperty, value); }
    }

    // The notch containers
    private Grid? PART_EndNotch1;
    private Grid? PART_EndNotch2;
    private Grid? PART_CenterNotch;
    
    /// <summary>
    /// True between the thumb's drag start and drag completion, so pointer moves open the tooltip
    /// only during a drag.
    /// </summary>
    private bool _dragging = false;
    
    private Thumb? thumb;

    public BalanceSlider()
    {
        // The code-built resources, styles and theme go first, so the markup's own resources are
        // added to them.
        IntializeComponent(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), this);
        InitializeComponent();
        // Fills Tip from the initial Value, because no Value change may fire before first use.
        UpdateTip();
    }
    
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        PART_EndNotch1 = e.NameScope.Find<Grid>("PART_EndNotch1");
        PART_EndNotch2 = e.NameScope.Find<Grid>("PART_EndNotch2");
        PART_CenterNotch = e.NameScope.Find<Grid>("PART_CenterNotch");
        UpdateNotch();
        
        thumb = e.NameScope.Find<Thumb>("thumb");
        if (thumb != null)
        {
            // The reset goes through MediumValue, so OnPropertyChanged carries DefaultValue into
            // Value.
            thumb.DoubleTapped += (s, a) => { if (CanResetOnDoubleClick) MediumValue = DefaultValue; };
        }

        UpdateThumbBackground();
    }
    
    private void UpdateTip()
    {
        if (!ShowValueTip)
            return;

        // With the default "{0:F0}", a Value of 42.6 gives the Tip "43"; with an empty format the
        // plain double text is used.
        if (!string.IsNullOrEmpty(TipFormat))
            Tip = string.Format(TipFormat, Value);
        else
            Tip = Value.ToString();
    }
    
    private void UpdateNotch()
    {
        if (PART_CenterNotch != null)
        {
            // Center or All shows the centre notch; None or Ends hides it.
            PART_CenterNotch.IsVisible = (Notch == SliderNotchType.Center || Notch == SliderNotchType.All);
        }

        if (PART_EndNotch1 != null && PART_EndNotch2 != null)
        {
            // The two end notches always share one visibility and are set only when both parts
            // exist.
            PART_EndNotch1.IsVisible = PART_EndNotch2.IsVisible =
                Notch == SliderNotchType.Ends || Notch == SliderNotchType.All;
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        // Opens the tooltip once a drag is under way, since it is not opened when the drag starts.
        if (_dragging && ShowValueTip && thumb is not null)
        {
            if (!ToolTip.GetIsOpen(thumb))
                ToolTip.SetIsOpen(thumb, true);
        }
        
        // Copies the dragged or clicked value into MediumValue, so bindings on it follow the
        // pointer.
        if (MediumValue != Value)
            MediumValue = Value;
    }

    protected override void OnPointerExited(PointerEventArgs e)
    {
        base.OnPointerExited(e);
        
        // Also copies on leave, so a value changed without a later move still reaches MediumValue.
        if (MediumValue != Value)
            MediumValue = Value;
    }

    protected override void OnThumbDragStarted(VectorEventArgs e)
    {
        base.OnThumbDragStarted(e);
        _dragging = true;
    }

    protected override void OnThumbDragCompleted(VectorEventArgs e)
    {
        base.OnThumbDragCompleted(e);
        _dragging = false;

        // Closes the tooltip opened during the drag.
        if (ShowValueTip && thumb is not null && ToolTip.GetIsOpen(thumb))
            ToolTip.SetIsOpen(thumb, false);

        // Set even when unchanged, so MediumValue holds the final value after every drag.
        MediumValue = Value;
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == ValueProperty)
        {
            UpdateTip();
        }

        // The inequality check stops the loop between the two properties: Value set from
        // MediumValue does not write back here.
        if (change.Property == MediumValueProperty && Value != MediumValue)
        {
            Value = MediumValue;
        }

        if (change.Property == TipFormatProperty)
        {
            UpdateTip();
        }

        if (change.Property == ShowValueTipProperty)
        {
            // Turning the tip off clears Tip to null; turning it on rebuilds it at once from the
            // current Value.
            if (change.GetNewValue<bool>())
                UpdateTip();
            else
                Tip = null;
        }

        if (change.Property == NotchProperty)
        {
            UpdateNotch();
        }

        if (change.Property == UseSystemAccentColorProperty || change.Property == AccentColorProperty)
        {
            UpdateThumbBackground();
        }
    }
    
    private void UpdateThumbBackground()
    {
        if (thumb == null) return;

        if (UseSystemAccentColor)
        {
            // The application resource is cast to Color; if it is not found or is null, the thumb
            // keeps its current background.
            if (Application.Current!.TryGetResource("SystemAccentColor", out var value) && value != null)
                thumb.Background = new SolidColorBrush((Color) value);
        }
        else
        {
            // AccentColor has no registered default, so it is the default Color unless set.
            thumb.Background = new SolidColorBrush(AccentColor);
        }
    }
    
    /// <summary>
    /// Default format shows the value rounded to a whole number.
    /// </summary>
    public static readonly StyledProperty<string?> TipFormatProperty = AvaloniaProperty.Register<BalanceSlider, string?>(
        nameof(TipFormat), "{0:F0}");
    
    public static readonly StyledProperty<string?> TipProperty = AvaloniaProperty.Register<BalanceSlider, string?>(
        nameof(Tip));

    public static readonly StyledProperty<bool> ShowValueTipProperty = AvaloniaProperty.Register<BalanceSlider, bool>(
        nameof(ShowValueTip), true);

    public static readonly StyledProperty<Color> AccentColorProperty = AvaloniaProperty.Register<BalanceSlider, Color>(
        nameof(AccentColor));
    
    public static readonly StyledProperty<bool> UseSystemAccentColorProperty = AvaloniaProperty.Register<BalanceSlider, bool>(
        nameof(UseSystemAccentColor), true);

    public static readonly StyledProperty<SliderNotchType> NotchProperty =
        AvaloniaProperty.Register<BalanceSlider, SliderNotchType>(
            nameof(Notch), SliderNotchType.None);

    public static readonly StyledProperty<bool> CanResetOnDoubleClickProperty = AvaloniaProperty.Register<BalanceSlider, bool>(
        nameof(CanResetOnDoubleClick), true);
    
    public static readonly StyledProperty<double> DefaultValueProperty = AvaloniaProperty.Register<BalanceSlider, double>(
        nameof(DefaultValue));

    public static readonly StyledProperty<double> MediumValueProperty = AvaloniaProperty.Register<BalanceSlider, double>(
        nameof(MediumValue));
}
