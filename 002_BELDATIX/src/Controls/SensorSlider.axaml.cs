/*
 * A slider control that maps a linear value range (MinimumValue to MaximumValue, 0 to 100 unless
 * changed) onto a piecewise-linear DPI scale built from a sorted list of interval points spread
 * evenly along that range. Assigning Intervals resets both positions to the bottom of the scale.
 * Any other change to CurrentValue or CurrentDPI goes through OnPropertyChanged, which recomputes
 * the other property with ConvertValueToDPI or ConvertDPIToValue. The _isSyncing flag suppresses
 * the notification caused by that second write. DPI values snap to multiples of Increments except
 * at the exact interval ends, and the arrow keys step CurrentDPI by Increments.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace BELDATIX.Controls
{
    public partial class SensorSlider : UserControl
    {
        // Private backing fields
        private double _currentValue;
        private double _minimumValue;
        private double _maximumValue = 100;
        private int _currentDPI;
        private int _minimumDPI;
        private int _maximumDPI;
        private ObservableCollection<int> _intervals = new();
        private ObservableCollection<int> _intervalsSkipLast = new();
        private int _increments = 50;
        private Color _accentColor;
        /// <summary>
        /// True only while one property is being written from the other, so OnPropertyChanged
        /// ignores the resulting notification. Without it, value and DPI would keep converting into
        /// each other, and the DPI rounding could move the value that was just set.
        /// </summary>
        private bool _isSyncing = false;

        // Double DirectProperties
        private static readonly DirectProperty<SensorSlider, double> CurrentValueProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, double>(
                nameof(CurrentValue),
                o => o.CurrentValue,
                (o, v) => o.CurrentValue = v,
                unsetValue: 50.0,
                defaultBindingMode: BindingMode.OneWay,
                enableDataValidation: false);

        public double CurrentValue
        {
            get => _currentValue;
            set
            {
                // Values outside the range are stored clamped, e.g. 120 becomes 100 with the
                // default range. SetAndRaise raises no change for an equal value, so syncing runs
                // only on a real change.
                var clampedValue = ClampValue(value);
                SetAndRaise(CurrentValueProperty, ref _currentValue, clampedValue);
            }
        }

        /// <summary>
        /// MinimumValue and MaximumValue raise no notifications. Changing them does not recompute
        /// the current positions; they are only read by later clamps and conversions.
        /// </summary>
        public double MinimumValue
        {
            get => _minimumValue;
            set => _minimumValue = value;
        }

        public double MaximumValue
        {
            get => _maximumValue;
            set => _maximumValue = value;
        }

        // Int DirectProperties
        public static readonly DirectProperty<SensorSlider, int> CurrentDPIProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, int>(
                nameof(CurrentDPI),
                o => o.CurrentDPI,
                (o, v) => o.CurrentDPI = v,
                unsetValue: 0,
                defaultBindingMode: BindingMode.OneWay,
                enableDataValidation: false);

        public int CurrentDPI
        {
            get => _currentDPI;
            set
            {
                // With intervals 400..3200 and Increments 50, setting 1234 stores 1250 (1234 / 50
                // = 24.68, which rounds to 25).
                var normalizedDpi = NormalizeDPI(value);

                SetAndRaise(CurrentDPIProperty, ref _currentDPI, normalizedDpi);
            }
        }

        /// <summary>
        /// MinimumDPI and MaximumDPI are only assigned in InitializeFromIntervals, where they copy
        /// the first and last interval. They stay 0 until Intervals is given at least two entries.
        /// </summary>
        public int MinimumDPI
        {
            get => _minimumDPI;
            private set => _minimumDPI = value;
        }

        public int MaximumDPI
        {
            get => _maximumDPI;
            private set => _maximumDPI = value;
        }

        // Collection DirectProperties
        public static readonly DirectProperty<SensorSlider, ObservableCollection<int>> IntervalsProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, ObservableCollection<int>>(
                nameof(Intervals),
                o => o.Intervals,
                (o, v) => o.Intervals = v,
                unsetValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public ObservableCollection<int> Intervals
        {
            get => _intervals;
            // The input is copied in ascending order, so First is always the smallest point and
            // Last the largest; duplicates are kept and null becomes an empty list. Adding items
            // to the stored collection later raises no property change, so InitializeFromIntervals
            // runs only when a whole collection is assigned.
            set => SetAndRaise(IntervalsProperty, ref _intervals, value == null
                            ? new()
                            : new ObservableCollection<int>(value.Order()));
        }

        // Separate StyledProperty for AXAML visibility
        public static readonly StyledProperty<bool> IsIntervalsVisibleProperty =
            AvaloniaProperty.Register<SensorSlider, bool>(
                nameof(IsIntervalsVisible),
                defaultValue: true);

        public bool IsIntervalsVisible
        {
            get => GetValue(IsIntervalsVisibleProperty);
            set => SetValue(IsIntervalsVisibleProperty, value);
        }

        private static readonly DirectProperty<SensorSlider, ObservableCollection<int>> IntervalsSkipLastProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, ObservableCollection<int>>(
                nameof(IntervalsSkipLast),
                o => o.IntervalsSkipLast,
                (o, v) => o.IntervalsSkipLast = v);

        /// <summary>
        /// Holds every interval except the largest and is rebuilt only in InitializeFromIntervals.
        /// </summary>
        public ObservableCollection<int> IntervalsSkipLast
        {
            get => _intervalsSkipLast;
            private set => SetAndRaise(IntervalsSkipLastProperty, ref _intervalsSkipLast, value);
        }

        // Increments
        public static readonly DirectProperty<SensorSlider, int> IncrementsProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, int>(
                nameof(Increments),
                o => o.Increments,
                (o, v) => o.Increments = v,
                unsetValue: 50,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Sets both the arrow-key step and the rounding grid. A value of 0 or less turns off
        /// rounding in NormalizeDPI. Changing it does not re-normalize the current DPI.
        /// </summary>
        public int Increments
        {
            get => _increments;
            set => _increments = value;
        }


        // Color DirectProperty
        public static readonly DirectProperty<SensorSlider, Color> AccentColorProperty =
            AvaloniaProperty.RegisterDirect<SensorSlider, Color>(
                nameof(AccentColor),
                o => o.AccentColor,
                (o, v) => o.AccentColor = v);

        public Color AccentColor
        {
            get => _accentColor;
            set => SetAndRaise(AccentColorProperty, ref _accentColor, value);
        }

        // Constructor with initialization
        public SensorSlider()
        {
            InitializeComponent();
        }

        // Keeps intervals, value and DPI in sync
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            
            // With fewer than two intervals no syncing happens, and CurrentValue and CurrentDPI
            // change independently.
            if (_isSyncing || !HasValidIntervals())
                return;

            if (change.Property == IntervalsProperty)
            {
                InitializeFromIntervals();
            }
            else if (change.Property == CurrentValueProperty)
            {
                SyncCurrentDPIFromValue();
            }
            else if (change.Property == CurrentDPIProperty)
            {
                SyncCurrentValueFromDPI();
            }
        }

        /// <summary>
        /// Resets to the start of the new scale: DPI becomes the first interval, kept unrounded by
        /// NormalizeDPI's extreme rule, and the value becomes MinimumValue. Both fields are written
        /// directly while _isSyncing is set, so no conversion follows. The finally block clears the
        /// flag even if a write throws.
        /// </summary>
        private void InitializeFromIntervals()
        {
            if (!HasValidIntervals())
                return;

            _isSyncing = true;
            try
            {
                MinimumDPI = _intervals.First();
                MaximumDPI = _intervals.Last();
                IntervalsSkipLast = new ObservableCollection<int>(_intervals.SkipLast(1));
                var normalizedDpi = NormalizeDPI(_minimumDPI);
                SetAndRaise(CurrentDPIProperty, ref _currentDPI, normalizedDpi);
                SetAndRaise(CurrentValueProperty, ref _currentValue, _minimumValue);
            }
            finally
            {
                _isSyncing = false;
            }
        }

        /// <summary>
        /// ConvertValueToDPI already normalizes, so the field is set directly rather than through
        /// the setter.
        /// </summary>
        private void SyncCurrentDPIFromValue()
        {
            _isSyncing = true;
            try
            {
                var newDPI = ConvertValueToDPI(_currentValue, _intervals);
                SetAndRaise(CurrentDPIProperty, ref _currentDPI, newDPI);
            }
            finally
            {
                _isSyncing = false;
            }
        }

        /// <summary>
        /// ConvertDPIToValue returns a result between MinimumValue and MaximumValue, so it is
        /// stored without another clamp.
        /// </summary>
        private void SyncCurrentValueFromDPI()
        {
            _isSyncing = true;
            try
            {
                var newValue = ConvertDPIToValue(_currentDPI, _intervals);
                SetAndRaise(CurrentValueProperty, ref _currentValue, newValue);
            }
            finally
            {
                _isSyncing = false;
            }
        }

        private bool HasValidIntervals()
        {
            // Interpolation needs at least one segment with two ends. With fewer points the
            // converters fall back to the minimums.
            return _intervals != null && _intervals.Count >= 2;
        }

        private double ClampValue(double value)
        {
            // Math.Clamp throws ArgumentException when the minimum exceeds the maximum, so
            // CurrentValue cannot be set while MinimumValue is above MaximumValue.
            return Math.Clamp(value, _minimumValue, _maximumValue);
        }

        /// <summary>
        /// Normalizes a DPI value by:
        /// 1. Clamping it to the min/max range from intervals
        /// 2. Preserving exact extremes if they match interval boundaries
        /// 3. Otherwise rounding to the nearest configured Increments value
        /// 4. Clamping again in case the rounded value exceeds max intervals
        /// </summary>
        private int NormalizeDPI(int dpi)
        {
            // Step 1: Clamp to min/max range
            if (HasValidIntervals())
            {
                // Example with intervals 400, 800, 1600 and Increments 50: 1625 clamps to 1600 and
                // is returned as is, while 1612 rounds to 1600 in step 3.
                dpi = Math.Clamp(dpi, _intervals.First(), _intervals.Last());

                // Step 2: Preserve exact extremes (don't round to increment)
                if (dpi == _intervals.First() || dpi == _intervals.Last())
                {
                    // Endpoints are returned unrounded, so an end such as 425 that is not a
                    // multiple of Increments can still be reached exactly.
                    return dpi;
                }
            }

            // Step 3: Round to nearest increment
            if (_increments > 0)
            {
                dpi = RoundToIncrement(dpi, _increments);
            }

            // Step 4: Clamp again after rounding (in case increment pushed value outside bounds)
            if (HasValidIntervals())
            {
                // Example with intervals 400..1630 and Increments 50: 1627 / 50 = 32.54 rounds to
                // 33, giving 1650, which this clamp brings back to 1630.
                dpi = Math.Clamp(dpi, _intervals.First(), _intervals.Last());
            }

            return dpi;
        }

        /// <summary>
        /// Rounds a value to the nearest multiple of the given increment.
        /// Uses proper rounding (not truncation) to find the closest increment.
        /// </summary>
        private static int RoundToIncrement(int value, int increment)
        {
            // Midpoints round away from zero: 1225 / 50 = 24.5 gives 25 and so 1250, where the
            // default to-even rounding would give 1200.
            return (int)(Math.Round((double)value / increment, MidpointRounding.AwayFromZero) * increment);
        }

        /// <summary>
        /// Test method to validate converter round-trip consistency.
        /// Returns the number of DPI values whose round-trip conversion fails, offset by _minimumDPI.
        /// </summary>
        private int TestConverters()
        {
            // Each integer DPI strictly between the ends is converted to a value and back, then
            // compared with its own normalized form. The mismatch count plus MinimumDPI is
            // returned, e.g. 400 for no mismatches with a minimum of 400. With invalid intervals
            // it returns 0. The work grows with the width of the DPI range.
            var failedDPIs = 0;

            if (!HasValidIntervals())
                return failedDPIs;

            for (int testDPI = _minimumDPI + 1; testDPI < _maximumDPI; testDPI++)
            {
                var convertedValue = ConvertDPIToValue(testDPI, _intervals);
                var convertedDPI = ConvertValueToDPI(convertedValue, _intervals);
                var normalizedDPI = NormalizeDPI(testDPI);

                if (convertedDPI != normalizedDPI)
                {
                    failedDPIs++;
                }
            }

            return failedDPIs + _minimumDPI;
        }

        /// <summary>
        /// The value range is split into Count - 1 equal segments, each mapped linearly between
        /// adjacent interval points. Example with range 0..100 and intervals 400, 800, 1600, 3200:
        /// spacing is 33.33, and a value of 50 falls in segment 1 at position 0.5, giving 800 + 0.5
        /// * 800 = 1200. Duplicate points give a flat segment.
        /// </summary>
        private int ConvertValueToDPI(double value, ObservableCollection<int> intervals)
        {
            if (intervals == null || intervals.Count < 2)
                return _minimumDPI;

            value = ClampValue(value);

            if (value <= _minimumValue)
                return NormalizeDPI(intervals.First());

            if (value >= _maximumValue)
                return NormalizeDPI(intervals.Last());

            // Compute equal spacing between intervals in value space
            double intervalSpacing = (_maximumValue - _minimumValue) / (intervals.Count - 1);

            // How far the value is from the minimum
            double fromMin = value - _minimumValue;
            // Math.Min stops floating-point error just below the maximum from choosing segment
            // Count - 1, which would make intervals[segmentIndex + 1] read past the end.
            int segmentIndex = Math.Min((int)(fromMin / intervalSpacing), intervals.Count - 2);

            // Position within the current segment (0..1)
            double segmentStart = segmentIndex * intervalSpacing;
            double positionInSegment = (fromMin - segmentStart) / intervalSpacing;

            // Interpolate the DPI within that segment
            double dpiRange = intervals[segmentIndex + 1] - intervals[segmentIndex];
            // Math.Round with no mode rounds .5 to even before the segment's starting DPI is
            // added.
            int dpiValue = (int)Math.Round(positionInSegment * dpiRange, 0) + intervals[segmentIndex];

            return NormalizeDPI(dpiValue);
        }

        /// <summary>
        /// This is the inverse of ConvertValueToDPI. With the same example, 1200 lands in segment 1
        /// (first point above it is 1600), at position (1200 - 800) / 800 = 0.5, giving 0 + 0.5 *
        /// 33.33 + 33.33 = 50.
        /// </summary>
        private double ConvertDPIToValue(int dpi, ObservableCollection<int> intervals)
        {
            if (intervals == null || intervals.Count < 2)
                return _minimumValue;

            dpi = Math.Clamp(dpi, intervals.First(), intervals.Last());

            if (dpi <= intervals.First())
                return _minimumValue;

            if (dpi >= intervals.Last())
                return _maximumValue;

            // Compute equal spacing between intervals in value space
            double intervalSpacing = (_maximumValue - _minimumValue) / (intervals.Count - 1);

            // Find which segment the DPI belongs to
            int segmentIndex = intervals.Count - 2;
            // Values at or above the last point have already returned, so the loop always finds a
            // point strictly above dpi. The chosen segment therefore has positive length, even
            // when the list holds duplicates.
            for (int i = 1; i < intervals.Count; i++)
            {
                if (dpi < intervals[i])
                {
                    segmentIndex = i - 1;
                    break;
                }
            }

            // Length of that segment in DPI space
            double dpiSegmentLength = intervals[segmentIndex + 1] - intervals[segmentIndex];

            // Position of DPI within the segment (0..1)
            double positionInSegment = (dpi - intervals[segmentIndex]) / dpiSegmentLength;

            // Convert to value space
            return _minimumValue + (positionInSegment * intervalSpacing) + (segmentIndex * intervalSpacing);
        }

        /// <summary>
        /// Steps go through the public setter, so the result is normalized and clamped, and
        /// OnPropertyChanged then moves CurrentValue. Example with a minimum of 425 and Increments
        /// 50: pressing Up from 425 gives 475, which rounds to 500.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                case Key.Right:
                    CurrentDPI = _currentDPI + _increments;
                    break;

                case Key.Down:
                case Key.Left:
                    CurrentDPI = _currentDPI - _increments;
                    break;
            }
        }
    }
}
