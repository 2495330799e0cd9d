/*
 * Draws a draggable bandwidth indicator for one equalizer band and turns horizontal drags of its
 * two end handles into a new Q factor on that band. The control is positioned by a
 * TranslateTransform bound to CenterX and CenterY. It relies on the parent canvas for every
 * conversion between frequency, screen X and Q factor. A press records which handle was hit, the
 * starting pointer X and the starting upper-edge X, and each later move is measured against those
 * saved values. While attached, it follows the application theme to recolour its parts.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Metadata;
using Avalonia.Reactive;
using Avalonia.Styling;
using System;
using System.Security.Cryptography;

namespace BELDATIX.Controls.Composed.Audio;

public partial class BandwidthHandle : UserControl
{
    /// <summary>
    /// Position inside the parent, applied only through the render transform built in the
    /// constructor, not through layout.
    /// </summary>
    public static readonly StyledProperty<double> CenterXProperty =
                AvaloniaProperty.Register<BandwidthHandle, double>(nameof(CenterX), defaultValue: 0);

    public static readonly StyledProperty<double> CenterYProperty =
                AvaloniaProperty.Register<BandwidthHandle, double>(nameof(CenterY), defaultValue: 0);

    public double CenterX
    {
        get { return GetValue(CenterXProperty); }
        set { SetValue(CenterXProperty, value); }
    }

    public double CenterY
    {
        get { return GetValue(CenterYProperty); }
        set { SetValue(CenterYProperty, value); }
    }

    /// <summary>
    /// Owning canvas: it supplies FreqToX, XToFreq and the Q conversions, and its coordinate space
    /// is where drag positions are measured.
    /// </summary>
    AdvancedEqualizerCanvas _parent;

    /// <summary>
    /// Band whose QFactor is rewritten while dragging; press and move read it directly, so it must
    /// be set before the first press.
    /// </summary>
    public EqualizerBand Band { get; set; }

    Border _PART_LeftHandle;
    Border _PART_RightHandle;
    Border _PART_Line;

    bool _isLeftHandleDragging = false;
    bool _isRightHandleDragging = false;

    /// <summary>
    /// Pointer X in parent coordinates at press time, and the parent X of the band's upper
    /// frequency edge at that moment.
    /// </summary>
    double _startDragX = 0;
    double _startUpperX = 0;

    public BandwidthHandle(AdvancedEqualizerCanvas parent)
    {
        _parent = parent;

        InitializeComponent();

        TranslateTransform translateTransform = new TranslateTransform();
        translateTransform.Bind(TranslateTransform.XProperty, new Binding(nameof(CenterX)) { Source = this });
        translateTransform.Bind(TranslateTransform.YProperty, new Binding(nameof(CenterY)) { Source = this });

        RenderTransform = translateTransform;
    }

    IDisposable? _themeVariantSubscription;

    ThemeVariant _themeVariant;

    protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnAttachedToVisualTree(e);

        // The observable reports the current theme variant on subscribe and again on every change,
        // so colours are set without waiting for a switch; the subscription is disposed on detach.
        _themeVariantSubscription = Application.Current!
               .GetObservable(Application.ActualThemeVariantProperty)
               .Subscribe(new AnonymousObserver<ThemeVariant>(a => ActualThemeVariantChanged(a)));
    }
    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);

        _themeVariantSubscription?.Dispose();
        _themeVariantSubscription = null;
    }

    void ActualThemeVariantChanged(ThemeVariant themeVariant)
    {
        _themeVariant = themeVariant;

        UpdateBackground();
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        _PART_LeftHandle = e.NameScope.Get<Border>("PART_LeftHandle");
        _PART_RightHandle = e.NameScope.Get<Border>("PART_RightHandle");
        _PART_Line = e.NameScope.Get<Border>("PART_Line");

        UpdateBackground();
    }

    void UpdateBackground()
    {
        // The theme callback can arrive before the template parts exist, so this returns early;
        // OnApplyTemplate calls it again once they do.
        if (_PART_LeftHandle == null || _PART_RightHandle == null || _PART_Line == null)
        {
            return;
        }

        SolidColorBrush? brush = null;

        // Any variant other than Dark, including the unset initial value, gets the grey brush.
        if (_themeVariant == ThemeVariant.Dark)
        {
            brush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        }
        else
        {
            brush = new SolidColorBrush(Color.FromArgb(255, 102, 102, 102));
        }

        _PART_LeftHandle.Background = brush;
        _PART_RightHandle.Background = brush;
        _PART_Line.Background = brush;
    }

    bool IsHandleHit(Point pt)
    {
        // The hit box is 5 by 5 from the handle's own top-left corner, in that handle's
        // coordinates.
        return pt.X >= 0 && pt.Y >= 0 && pt.X <= 5 && pt.Y <= 5;
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);

        PointerPoint pointerPoint = e.GetCurrentPoint(this);

        if (!pointerPoint.Properties.IsLeftButtonPressed)
        {
            return;
        }

        // Both handles are tested independently; if both boxes contain the point, both flags are
        // set and the move logic treats it as a left drag.
        this._isLeftHandleDragging = false;
        this._isRightHandleDragging = false;

        Point pt = e.GetPosition(_PART_LeftHandle);

        if (IsHandleHit(pt))
        {
            this._isLeftHandleDragging = true;
        }

        pt = e.GetPosition(_PART_RightHandle);
        if (IsHandleHit(pt))
        {
            this._isRightHandleDragging = true;
        }

        // Start values are captured even when no handle is hit, and the press is marked handled
        // whenever the left button is down.
        _startDragX = e.GetPosition(_parent).X;

        _startUpperX = _parent.FreqToX(_parent.QFactorToUpperFreq(Band.QFactor, Band.Frequency));

        e.Handled = true;
    }
    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);

        this._isLeftHandleDragging = false;
        this._isRightHandleDragging = false;
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        double dragOfsX = e.GetPosition(_parent).X - _startDragX;

        if (this._isLeftHandleDragging == false && this._isRightHandleDragging == false)
        {
            return;
        }

        // A left-handle drag is mirrored, so pulling it outward widens the band just as pulling
        // the right handle outward does; only the upper edge is computed.
        if (this._isLeftHandleDragging)
        {
            dragOfsX = -dragOfsX;
        }

        // The narrowest band puts the upper edge 5% above centre using integer division: 1000
        // gives 1050, while any frequency under 20 gives a floor equal to the frequency itself.
        int minFreqDist = Band.Frequency + Band.Frequency / 20;

        double x1 = _parent.FreqToX(Band.Frequency);
        double xMin = _parent.FreqToX(minFreqDist) - x1;

        // Upper-edge offset from centre in pixels: with start upper X 300, centre X 200 and a drag
        // of +20, this gives 120.
        double upperX = _startUpperX - x1 + dragOfsX;

        if (upperX < xMin)
        {
            upperX = xMin;
        }
        double dragUpperFreq = _parent.XToFreq(x1 + upperX);

        // The frequency is truncated to int before it is converted to Q.
        double q = _parent.UpperFreqToQFactor((int)dragUpperFreq, Band.Frequency);

        if (q < 0.1)
        {
            q = 0.1;
        }

        // Setting the observable property notifies listeners of the band; this control's own
        // position is not changed here.
        this.Band.QFactor = q;
    }
}
