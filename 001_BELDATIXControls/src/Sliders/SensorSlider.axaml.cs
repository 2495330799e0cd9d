/*
 * A slider whose track maps onto a list of DPI stops piecewise rather than linearly: each
 * neighbouring pair of stops gets its own segment of the track, and values are interpolated inside
 * the segment the pointer falls in. Minimum and Maximum follow the smallest and largest stop.
 * Pointer presses and moves go through MoveToPoint and ConvertSliderProgressToValue to set Value.
 * Each Value or Bounds change flows back through ConvertValueToSliderProgress into UpdateThumb,
 * which places the thumb and sets ProgressHeight. Keyboard stepping and the Tip text both work
 * from the same Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Utilities;

namespace BELDATIX.Controls.Sliders;

public partial class SensorSlider : Slider
{
    /// <summary>
    /// Two values closer than this count as equal when MoveToNextTick decides whether a step
    /// actually moved.
    /// </summary>
    private const double Tolerance = 0.0001;

    private Thumb _thumb;
    /// <summary>
    /// Set by a thumb drag or TrackPressed, and cleared on drag completion, TrackReleased or when
    /// the control is disabled; while set, pointer moves reposition the value and keep the tooltip
    /// open.
    /// </summary>
    private bool _isDragging;
    /// <summary>
    /// Toggled by Enter under XY focus navigation; while false there, arrow keys are left
    /// unhandled.
    /// </summary>
    private bool _isFocusEngaged;
    private Grid _track;
    /// <summary>
    /// Subscription from the last template application, kept so a reapplied template can drop the
    /// old handler first.
    /// </summary>
    private IDisposable _pointerMovedDispose;

    public static readonly StyledProperty<string> TipProperty = AvaloniaProperty.Register<SensorSlider, string>(
        nameof( Tip ) );

    public string Tip
    {
        get => GetValue( TipProperty );
        set => SetValue( TipProperty, value );
    }

    public static readonly StyledProperty<Color> AccentColorProperty = AvaloniaProperty.Register<SensorSlider, Color>(
        nameof( AccentColor ) );

    public Color AccentColor
    {
        get => GetValue( AccentColorProperty );
        set => SetValue( AccentColorProperty, value );
    }

    public static readonly StyledProperty<double> DefaultValueProperty = AvaloniaProperty.Register<SensorSlider, double>(
        nameof( DefaultValue ) );

    public double DefaultValue
    {
        get => GetValue( DefaultValueProperty );
        set => SetValue( DefaultValueProperty, value );
    }

    /// <summary>
    /// The default stops give a 200 to 26000 range over eleven segments once UpdateSliderRange
    /// runs. Segment lookups scan stops in order and expect them ascending.
    /// </summary>
    public static readonly StyledProperty<IEnumerable<int>> DPIMaskingsProperty =
        AvaloniaProperty.Register<SensorSlider, IEnumerable<int>>(
            nameof( DPIMaskings ),
            new[] {
                200, 400, 800, 1600, 2400, 3200, 6400, 9600, 12800, 16000, 26000
            } );

    public IEnumerable<int> DPIMaskings
    {
        get => GetValue( DPIMaskingsProperty );
        set => SetValue( DPIMaskingsProperty, value );
    }

    /// <summary>
    /// Progress extent in track units, from 0 to the full track length, written by UpdateThumb.
    /// </summary>
    private static readonly StyledProperty<double> ProgressHeightProperty =
        AvaloniaProperty.Register<SpatialVUSlider, double>( nameof( ProgressHeight ) );

    private double ProgressHeight
    {
        get => GetValue( ProgressHeightProperty );
        set => SetValue( ProgressHeightProperty, value );
    }

    public SensorSlider()
    {
        InitializeComponent();

        // Runs before any template exists, so the default stops already set Minimum and Maximum,
        // and Tip starts out in step with Value.
        UpdateSliderRange();
        UpdateTip();
    }

    protected override void OnApplyTemplate( TemplateAppliedEventArgs e )
    {
        base.OnApplyTemplate( e );

        // Without this, every template reapplication would add another PointerMoved handler, and
        // each drag move would be processed repeatedly.
        _pointerMovedDispose?.Dispose();

        // The Grid named PART_Thumb is what pointer positions are measured against and whose size
        // gives the track length.
        _track = e.NameScope.Find<Grid>( "PART_Thumb" );
        _pointerMovedDispose = this.AddDisposableHandler( PointerMovedEvent, TrackMoved );
        _thumb = e.NameScope.Find<Thumb>( "thumb" );

        UpdateThumbBackground();
        UpdateThumb();
    }

    protected override void OnPropertyChanged( AvaloniaPropertyChangedEventArgs change )
    {
        base.OnPropertyChanged( change );

        if ( change.Property == ValueProperty )
        {
            UpdateThumb();
            UpdateTip();
        }
        // The thumb margin is in track units, so a resize must recompute it even when Value is
        // unchanged.
        if ( change.Property == BoundsProperty )
        {
            UpdateThumb();
        }
        if ( change.Property == AccentColorProperty )
        {
            UpdateThumbBackground();
        }
        if ( change.Property == DPIMaskingsProperty )
        {
            UpdateSliderRange();
        }
    }

    /// <summary>
    /// A null sequence leaves the current range untouched. There must be at least one stop, because
    /// Max and Min on an empty array throw.
    /// </summary>
    private void UpdateSliderRange()
    {
        if ( DPIMaskings is not null )
        {
            var enumerable = DPIMaskings as int[] ?? DPIMaskings.ToArray();
            Maximum = enumerable.Max();
            Minimum = enumerable.Min();
        }
    }

    private void UpdateThumbBackground()
    {
        if ( _thumb is not null )
        {
            _thumb.Background = new SolidColorBrush( AccentColor );
        }
    }

    private void UpdateTip()
    {
        // The cast truncates toward zero, so a value of 6860.9 shows as "6860".
        Tip = (( int )Value).ToString();
    }

    protected override void OnPointerMoved( PointerEventArgs e )
    {
        base.OnPointerMoved( e );
        if ( _isDragging )
        {
            // The tooltip is opened only on movement during a drag and closed again in
            // OnThumbDragCompleted.
            if ( _thumb is not null && !ToolTip.GetIsOpen( _thumb ) )
            {
                ToolTip.SetIsOpen( _thumb, true );
            }
        }
    }

    protected override void OnPointerPressed( PointerPressedEventArgs e )
    {
        // The base press handling is not called; a press away from an active drag jumps Value
        // straight to the pressed point.
        if ( !_isDragging )
        {
            if ( _track is not null )
            {
                PointerPoint posOnTrack = e.GetCurrentPoint( _track );
                MoveToPoint( posOnTrack );
            }
        }
    }

    protected override void OnThumbDragStarted( VectorEventArgs e )
    {
        base.OnThumbDragStarted( e );
        _isDragging = true;
    }

    protected override void OnThumbDragCompleted( VectorEventArgs e )
    {
        base.OnThumbDragCompleted( e );
        _isDragging = false;
        if ( _thumb is not null && ToolTip.GetIsOpen( _thumb ) )
        {
            ToolTip.SetIsOpen( _thumb, false );
        }
    }

    private bool IsAllowedXYNavigationMode(
        XYFocusNavigationModes modes,
        KeyDeviceType? keyDeviceType
    )
    {
        // With no device type, any mode other than Disabled counts as allowed; an unlisted device
        // type throws.
        return keyDeviceType switch {
            KeyDeviceType.Keyboard => modes.HasFlag( XYFocusNavigationModes.Keyboard ),
            KeyDeviceType.Gamepad => modes.HasFlag( XYFocusNavigationModes.Gamepad ),
            KeyDeviceType.Remote => modes.HasFlag( XYFocusNavigationModes.Remote ),
            null => modes != XYFocusNavigationModes.Disabled,
            _ => throw new ArgumentOutOfRangeException( nameof( keyDeviceType ), keyDeviceType, null )
        };
    }

    protected override void OnKeyDown( KeyEventArgs e )
    {
        if ( e.Handled )
        {
            return;
        }

        // Any modifier leaves the key to other handlers, so Ctrl+Arrow and similar combinations
        // are not consumed here.
        if ( e.KeyModifiers != KeyModifiers.None )
        {
            return;
        }

        var isAllowedXYNavigationMode = IsAllowedXYNavigationMode(
            XYFocus.GetNavigationModes( this ),
            e.KeyDeviceType );

        // Ignore arrow keys when Slider is not engaged
        var ignoreDirectionKeys = !_isFocusEngaged && isAllowedXYNavigationMode;

        var handled = true;
        switch ( e.Key )
        {
            case Key.Enter when isAllowedXYNavigationMode:
                _isFocusEngaged = !_isFocusEngaged;
                break;

            case Key.Escape when isAllowedXYNavigationMode:
                _isFocusEngaged = false;
                break;

            case Key.Left when !ignoreDirectionKeys:
            case Key.Down when !ignoreDirectionKeys:
                // Reversed direction swaps which arrows decrease, so the visual direction of
                // travel matches the key.
                MoveToNextTick( IsDirectionReversed ? +SmallChange : -SmallChange );
                break;

            case Key.Right when !ignoreDirectionKeys:
            case Key.Up when !ignoreDirectionKeys:
                MoveToNextTick( IsDirectionReversed ? -SmallChange : +SmallChange );
                break;

            // Page and Home/End keys ignore engagement and act in every navigation mode.
            case Key.PageUp:
                MoveToNextTick( IsDirectionReversed ? -LargeChange : +LargeChange );
                break;

            case Key.PageDown:
                MoveToNextTick( IsDirectionReversed ? +LargeChange : -LargeChange );
                break;

            case Key.Home:
                // Home and End set the bounds directly and bypass SnapToTick.
                SetCurrentValue( ValueProperty, Minimum );
                break;
            case Key.End:
                SetCurrentValue( ValueProperty, Maximum );
                break;
            default:
                handled = false;
                break;
        }

        // Only recognised keys are marked handled, so others bubble on.
        e.Handled = handled;
    }

    /// <summary>
    /// Steps Value by direction, clamped to the range and snapped. If snapping pulls it back to
    /// where it was, it moves to the next tick beyond instead. A zero direction is a no-op.
    /// </summary>
    private void MoveToNextTick(double direction)
    {
        if ( direction == 0 )
        {
            return;
        }
        var oldValue = Value;
        var newValue = SnapToTick( Math.Max( Minimum, Math.Min( Maximum, oldValue + direction ) ) );

        // Can be in Increase or Decrease
        var increase = direction > 0;

        // If it is stuck, find the next tick to move to
        if ( Math.Abs( newValue - oldValue ) < Tolerance )
        {
            // Can we still move in this direce?
            if ( increase && Math.Abs( oldValue - Maximum ) < Tolerance )
            {
                // Already at the bound in this direction, so there is nowhere left to go.
                return;
            }
            if ( !increase && Math.Abs( oldValue - Minimum ) < Tolerance )
            {
                return;
            }

            // Move to next tick if exists
            var ticks = Ticks;
            if ( ticks is not null && ticks.Count > 0 )
            {
                // The first tick beyond oldValue is taken because newValue still equals oldValue.
                // After that, newValue holds the chosen tick, so a later tick replaces it only if
                // it lies closer to oldValue. The loop therefore ends on the nearest tick past
                // oldValue, whatever order Ticks is in.
                foreach ( var tick in ticks )
                {
                    // If new value actually moves (compare with tolerance)
                    if ( ( increase
                           && tick.GreaterThan( oldValue )
                           && ( tick.LessThan( newValue ) || Math.Abs( newValue - oldValue ) < Tolerance ) )
                         || ( !increase
                              && tick.LessThan( oldValue )
                              && ( tick.GreaterThan( newValue ) || Math.Abs( newValue - oldValue ) < Tolerance ) ) )
                    {
                        newValue = tick;
                    }
                }
            }
            // Or move it by one tick frequency
            else if ( TickFrequency.GreaterThan( 0 ) )
            {
                // This finds the index of the tick nearest oldValue and steps one index. Example:
                // Minimum 200, TickFrequency 100, oldValue 200, increasing gives nth 0+1 and a new
                // value of 300.
                var nth = Math.Round( ( oldValue - Minimum ) / TickFrequency );

                if ( increase )
                {
                    nth += 1;
                }
                else
                {
                    nth -= 1;
                }

                newValue = Minimum + ( nth * TickFrequency );
            }
        }
        // Unchanged values are not written, so no ValueProperty change fires for a step that went
        // nowhere.
        if ( Math.Abs( newValue - oldValue ) > Tolerance )
        {
            SetCurrentValue( ValueProperty, newValue );
        }
    }

    private void TrackMoved( object sender, PointerEventArgs e )
    {
        if ( !IsEnabled )
        {
            // Disabling mid-drag ends the drag, so re-enabling does not resume it without a new
            // press.
            _isDragging = false;
        }
        else
        {
            if ( _isDragging )
            {
                MoveToPoint( e.GetCurrentPoint( _track ) );
            }
        }
    }

    private void TrackReleased( object sender, PointerReleasedEventArgs e )
    {
        _isDragging = false;
    }

    private void TrackPressed( object sender, PointerPressedEventArgs e )
    {
        // Only a left-button press jumps the value and starts a drag; other buttons are ignored.
        if ( e.GetCurrentPoint( this ).Properties.IsLeftButtonPressed )
        {
            MoveToPoint( e.GetCurrentPoint( _track ) );

            _isDragging = true;
        }
    }

    private double GetThumbLength()
    {
        if (_thumb == null)
        {
            return 0d;
        }
        // Measures along the slider's axis: width when horizontal, height otherwise.
        return ((this.Orientation != Orientation.Horizontal ? _thumb?.Bounds.Height : _thumb?.Bounds.Width) ?? 0d) + double.Epsilon;
    }

    private double GetTrackLength()
    {
        if (_track == null)
        {
            return 0d;
        }
        return this.Orientation != Orientation.Horizontal ? _track.Bounds.Height : _track.Bounds.Width;
    }
    
    /// <summary>
    /// Turns a pointer position into a value. The position is clamped to the track and divided into
    /// a 0..1 fraction, flipped where needed, mapped through the DPI segments, and snapped if
    /// snapping is enabled.
    /// </summary>
    private void MoveToPoint(PointerPoint posOnTrack)
    {
        if (_track == null)
        {
            return;
        }
        var isHorizontal = this.Orientation == Orientation.Horizontal;
        var thumbL = this.GetThumbLength();
        var trackL = this.GetTrackLength();

        var pos = isHorizontal ? posOnTrack.Position.X : posOnTrack.Position.Y;

        if (pos < 0)
        {
            pos = 0;
        }

        if (pos > trackL)
        {
            pos = trackL;
        }

        var lengthPercentage = ( pos ) / trackL;
        // Horizontal reversed and vertical non-reversed both become 1 minus the fraction, so a
        // vertical slider has its minimum at the bottom. Example: vertical, track 200, pointer at
        // 50 gives 0.25, then 0.75.
        lengthPercentage = Math.Abs( ( isHorizontal ? IsDirectionReversed ? 1 : 0 : !IsDirectionReversed ? 1 : 0 ) - lengthPercentage);

        var newVal = ConvertSliderProgressToValue( lengthPercentage );
        SetCurrentValue( ValueProperty, IsSnapToTickEnabled ? SnapToTick( newVal ) : newVal );
    }

    /// <summary>
    /// With explicit Ticks, the loop narrows minValue and maxValue to the nearest ticks below and
    /// above value, and an exact match returns at once. Otherwise TickFrequency gives the
    /// bracketing multiples. The nearer bound wins, and a tie goes up.
    /// </summary>
    private double SnapToTick(double value)
    {
        if (this.IsSnapToTickEnabled)
        {
            double minValue = this.Minimum;
            double maxValue = this.Maximum;
            AvaloniaList<double> avaloniaList = this.Ticks;
            if (avaloniaList != null && avaloniaList.Count > 0)
            {
                foreach (double num1 in avaloniaList)
                {
                    if (MathExtensions.AreClose(num1, value))
                    {
                        return value;
                    }
                    if (MathExtensions.LessThan(num1, value) && MathExtensions.GreaterThan(num1, minValue))
                    {
                        minValue = num1;
                    }
                    else if (MathExtensions.GreaterThan(num1, value) && MathExtensions.LessThan(num1, maxValue))
                    {
                        maxValue = num1;
                    }
                }
            }
            else if (MathExtensions.GreaterThan(this.TickFrequency, 0.0))
            {
                // Example: Minimum 200, TickFrequency 100, value 260 rounds to index 1, giving
                // bounds 300 and 400. 260 is below the midpoint 350, so the result is 300.
                minValue = this.Minimum + ( Math.Round( ( value - this.Minimum ) / this.TickFrequency ) * this.TickFrequency );
                maxValue = Math.Min( this.Maximum, minValue + this.TickFrequency );
            }
            value = MathExtensions.GreaterThanOrClose(value, (minValue + maxValue) * 0.5) ? maxValue : minValue;
        }
        return value;
    }

    /// <summary>
    /// The track is split into n stops with 28 units each and n-1 equal gaps; segment i spans one
    /// gap plus 28 units, and the last segment gets an extra 28. The segments then tile the whole
    /// track exactly. Example: track 1000 with the eleven defaults gives gaps of 69.2. Position 0.5
    /// (500 units) falls in segment 5, from 486 to 583.2. That is 0.144 of the way in, so the value
    /// is 6400 + 0.144 × 3200 ≈ 6860.9.
    /// </summary>
    private double ConvertSliderProgressToValue( double pos )
    {
        List<int> industryThreshold = DPIMaskings.ToList();
        
        var maxDPI = industryThreshold.Max();
        // The full end returns the top stop directly. Position 1 would otherwise match the last
        // segment at its boundary anyway.
        if ( pos >= 1 )
        {
            return maxDPI;
        }
 
        double trackWidth = GetTrackLength();

        double sliderBlockWidth = ( trackWidth - industryThreshold.Count * 28 ) /
                                  ( industryThreshold.Count - 1 );

        var lastMaxHorizonPosition = 0d;
        for ( int i = 0; i < industryThreshold.Count - 1; i++ )
        {
            double currentMinHorizonPosition = i * ( sliderBlockWidth + 28 );

            lastMaxHorizonPosition = currentMinHorizonPosition + 28
                                     + sliderBlockWidth;
          
            if (i == industryThreshold.Count - 2)
            {
                lastMaxHorizonPosition += 28;
            }

            var currentMinPercentage = currentMinHorizonPosition / trackWidth;
            var currentMaxPercentage = lastMaxHorizonPosition / trackWidth;

            // Adjacent segments share boundaries, so a boundary position resolves to the earlier
            // segment at its upper stop, which is the same value either segment would give.
            if ( pos >= currentMinPercentage && pos <= currentMaxPercentage )
            {
                var posPercentage = ( pos - currentMinPercentage )
                                    / ( currentMaxPercentage
                                        - currentMinPercentage );

                var result = industryThreshold[ i ]
                             + posPercentage
                             * ( industryThreshold[ i + 1 ] - industryThreshold[ i ] );
                return result;
            }
        }
        throw new Exception( "Out of range" );
    }

    /// <summary>
    /// This is the inverse of ConvertSliderProgressToValue over the same segment layout. It finds
    /// the pair of stops around value, then interpolates linearly between that segment's start and
    /// end fractions. Values outside the stop range clamp to 0 or 1.
    /// </summary>
    private double ConvertValueToSliderProgress( double value )
    {
        List<int> industryThreshold = DPIMaskings.ToList();
        if ( value >= industryThreshold.Max() )
        {
            return 1;
        }

        if ( value <= industryThreshold.Min() )
        {
            return 0;
        }

        double trackWidth = GetTrackLength();
        double sliderBlockWidth = ( trackWidth - industryThreshold.Count * 28 ) /
                                  ( industryThreshold.Count - 1 );

        var lastMaxHorizonPosition = 0d;
        for ( int i = 0; i < industryThreshold.Count - 1; i++ )
        {
            if ( value >= industryThreshold[ i ] && value <= industryThreshold[ i + 1 ] )
            {
                double currentMinHorizonPosition = i * ( sliderBlockWidth + 28 );

                lastMaxHorizonPosition = currentMinHorizonPosition + 28
                                         + sliderBlockWidth;

                if ( i == industryThreshold.Count - 2 )
                {
                    lastMaxHorizonPosition += 28;
                }

                var currentMinPercentage = currentMinHorizonPosition / trackWidth;
                var currentMaxPercentage = lastMaxHorizonPosition / trackWidth;

                var posPercentage = ( value - industryThreshold[ i ] )
                                    / ( industryThreshold[ i + 1 ] - industryThreshold[ i ] );

                return currentMinPercentage
                       + ( currentMaxPercentage
                           - currentMinPercentage )
                       * posPercentage;
            }
        }
        throw new Exception( "Out of range" );
       
    }

    private void UpdateThumb()
    {
        // Value is converted before the null checks, so this runs even when no thumb or track
        // exists yet.
        var percentage = ConvertValueToSliderProgress( Value );

        if ( _thumb is not null )
        {
            var trackWidth = GetTrackLength();
            // Before layout the track has no size, and the thumb is left where it is.
            if (trackWidth == 0)
            {
                return;
            }
            var pos = percentage * GetTrackLength();
            var length = GetThumbLength();
            // Centering the thumb on the value and then clamping keeps it inside the track.
            // Example: track 1000, thumb 20 gives -10 at 0, clamped to 0, and 990 at 1, clamped to
            // 980.
            pos -= length / 2;
            
            if (pos < 0)
            {
                pos = 0;
            }
            
            if (pos > GetTrackLength() - length)
            {
                pos = GetTrackLength() - length;
            }
            // Only a horizontal slider moves its thumb by margin; in vertical mode, only
            // ProgressHeight changes.
            if ( Orientation == Orientation.Horizontal )
            {
                _thumb.Margin = new Thickness( pos, 0, 0, 0 );
            }

            ProgressHeight = percentage * trackWidth;
            UpdateTip();
        }
    }
}
