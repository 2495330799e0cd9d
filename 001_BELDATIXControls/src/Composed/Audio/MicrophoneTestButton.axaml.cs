/*
 * A user control that pairs a button (text, icon, command) with a segmented volume slider whose
 * playback position flows both ways between the slider and its bound source. Avalonia styled
 * properties hold the public state, and the constructor wires up PART_Slider from the markup after
 * InitializeComponent has created it. When the control's bounds change, the segment count is
 * recomputed from the width minus padding, and VolumeSegments is replaced only when that count
 * differs. Outside writes to PlaybackPosition are pushed into the slider unless the user is
 * dragging, and user drags leave through PlaybackPositionCommand instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using Avalonia.Interactivity;

using BELDATIX.Controls.Sliders;
using BELDATIX.Controls.Converters;

namespace BELDATIX.Controls.Composed.Audio;

public partial class MicrophoneTestButton : UserControl
{
    public MicrophoneState State
    {
        get => GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }

    // Button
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

    // Audio Slider
    public double MicVolumeLevel
    {
        get => GetValue(MicVolumeLevelProperty);
        set => SetValue(MicVolumeLevelProperty, value);
    }

    /// <summary>
    /// Bindings write the styled property directly rather than through this setter, which is why
    /// OnPropertyChanged repeats the drag check.
    /// </summary>
    public double PlaybackPosition
    {
        get => GetValue(PlaybackPositionProperty);
        set
        {
            if (_isDraggingSlider)
                return;

            SetValue(PlaybackPositionProperty, value);
        }
    }

    public double SegmentWidth
    {
        get => GetValue(SegmentWidthProperty);
        set => SetValue(SegmentWidthProperty, value);
    }

    public double SegmentSpacing
    {
        get => GetValue(SegmentSpacingProperty);
        set => SetValue(SegmentSpacingProperty, value);
    }

    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public ICommand? PlaybackPositionCommand
    {
        get => GetValue(PlaybackPositionCommandProperty);
        set => SetValue(PlaybackPositionCommandProperty, value);
    }

    public double PlaybackPositionCommandParameter
    {
        get => GetValue(PlaybackPositionCommandParameterProperty);
        set => SetValue(PlaybackPositionCommandParameterProperty, value);
    }

    public IEnumerable<int>? VolumeSegments
    {
        get => GetValue(VolumeSegmentsProperty);
        set => SetValue(VolumeSegmentsProperty, value);
    }

    /// <summary>
    /// Starts at 10 to match the default VolumeSegments, so a first layout that also yields 10
    /// segments leaves the default sequence in place.
    /// </summary>
    int _segmentCount = 10;

    public int SegmentCount
    {
        get => _segmentCount;
    }

    /// <summary>
    /// True from a pointer press on the slider until the matching release; it separates user drags
    /// from programmatic value updates.
    /// </summary>
    bool _isDraggingSlider;

    public MicrophoneTestButton()
    {
        InitializeComponent();
        PART_Slider.ValueChanged += PART_Slider_ValueChanged;

        // Tunnel routing lets the flag be set before the slider's own handling of the press, which
        // can already move its value.
        PART_Slider.AddHandler(InputElement.PointerPressedEvent,
            (sender, e) => _isDraggingSlider = true, RoutingStrategies.Tunnel);

        PART_Slider.AddHandler(InputElement.PointerReleasedEvent,
            (sender, e) => _isDraggingSlider = false, RoutingStrategies.Tunnel);
    }

    /// <summary>
    /// Stores the dragged value in PlaybackPositionCommandParameter before running the command.
    /// With no command bound, or when CanExecute is false, only the parameter changes.
    /// </summary>
    void PART_Slider_ValueChanged(object? sender, Avalonia.Controls.Primitives.RangeBaseValueChangedEventArgs e)
    {
        // Only trigger command when user manually drags the slider.
        // Internal updates are ignored because _isDraggingSlider is false during those.
        if (_isDraggingSlider && e.Source == PART_Slider)
        {
            PlaybackPositionCommandParameter = e.NewValue;
            if (PlaybackPositionCommand?.CanExecute(PlaybackPositionCommandParameter) == true)
            {
                PlaybackPositionCommand.Execute(PlaybackPositionCommandParameter);
            }
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (change.Property == BoundsProperty)
        {
            // Example: a width of 100 with 5 padding on each side leaves 90, and with the default
            // 3 width plus 4 spacing, Floor(90 / 7) gives 12 segments.
            var availableWidth = change.GetNewValue<Avalonia.Rect>().Width - (Padding.Left + Padding.Right);
            var newSegmentCount = CalculateOptimalSegmentCount(availableWidth);
            if (newSegmentCount != _segmentCount)
            {
                _segmentCount = newSegmentCount;
                // A new sequence 0..n-1 is assigned on each count change, so anything bound to
                // VolumeSegments gets a change notification.
                VolumeSegments = Enumerable.Range(0, _segmentCount);
            }
        }

        // Update slider value from outside
        if (change.Property == PlaybackPositionProperty && !_isDraggingSlider)
        {
            // This raises the slider's ValueChanged, which the handler ignores because no drag is
            // in progress, so the value does not echo back through the command.
            PART_Slider.Value = change.GetNewValue<double>();
        }

        base.OnPropertyChanged(change);
    }

    private int CalculateOptimalSegmentCount(double availableWidth)
    {
        // Each segment takes its width plus one spacing, and partial segments are dropped by the
        // floor.
        var segmentCount = (int)Math.Floor(availableWidth / (SegmentWidth + SegmentSpacing));
        // The clamp keeps at least one segment when the width is zero or smaller than one segment,
        // and caps the count at 1000.
        return Math.Clamp(segmentCount, 1, 1000);
    }

    /// <summary>
    /// Two-way by default, so a change to State is written back to a bound source without an
    /// explicit binding mode.
    /// </summary>
    public static readonly StyledProperty<MicrophoneState> StateProperty =
            AvaloniaProperty.Register<MicrophoneTestButton, MicrophoneState>(
                nameof(State),
                defaultValue: MicrophoneState.Normal,
                defaultBindingMode: BindingMode.TwoWay);

#region Button
    public static readonly StyledProperty<string> TextProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, string>(nameof(Text));

    public static readonly StyledProperty<string> IconPathProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, string>(nameof(IconPath));
#endregion

#region Volume Slider

    public static readonly StyledProperty<double> PlaybackPositionProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, double>(
            nameof(PlaybackPosition), 0, defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<double> SegmentWidthProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, double>(
            nameof(SegmentWidth), 3);
    
    public static readonly StyledProperty<double> SegmentSpacingProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, double>(
            nameof(SegmentSpacing), 4);
    
    public static readonly StyledProperty<double> MicVolumeLevelProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, double>(
            nameof(MicVolumeLevel), 0.0);

    public static readonly StyledProperty<ICommand> CommandProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, ICommand>(nameof(Command));

    public static readonly StyledProperty<object> CommandParameterProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, object>(nameof(CommandParameter));

    public static readonly StyledProperty<ICommand> PlaybackPositionCommandProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, ICommand>(nameof(PlaybackPositionCommand));

    /// <summary>
    /// Holds the last value the user dragged to; it is written only by the slider handler.
    /// </summary>
    public static readonly StyledProperty<double> PlaybackPositionCommandParameterProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, double>(nameof(PlaybackPositionCommandParameter), 0);

    /// <summary>
    /// Ten segments by default, matching the initial _segmentCount until the first bounds change
    /// recomputes them.
    /// </summary>
    public static readonly StyledProperty<IEnumerable<int>?> VolumeSegmentsProperty =
        AvaloniaProperty.Register<MicrophoneTestButton, IEnumerable<int>?>(nameof(VolumeSegments),
            defaultValue: Enumerable.Range(0, 10));

#endregion
}
