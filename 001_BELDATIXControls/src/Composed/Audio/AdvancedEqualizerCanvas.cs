/*
 * Setting EqualizerBands subscribes to that collection, and every add, remove or move runs
 * SyncHandles, which keeps one pair of handle controls per band in _handles and in Children. Any
 * band property change, resize or axis change runs PlaceHandles, which moves every handle and
 * repaints the curve. All positions go through FreqToX/XToFreq and GainToY/YToGain, which read the
 * current Bounds and the minimum and maximum of Frequencies and Gains, so each axis needs at least
 * two distinct values. The handles get the canvas itself when created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace BELDATIX.Controls.Composed.Audio;

/// <summary>
/// The curve area of the advanced equalizer: frequency runs left to right on a log scale from the
/// lowest to the highest of Frequencies, gain bottom to top from the lowest to the highest of
/// Gains. Each band gets a draggable handle (frequency and gain) and a bandwidth handle (Q), and
/// the summed response of all bands is drawn as one curve.
/// </summary>
public class AdvancedEqualizerCanvas : Canvas
{
    /// <summary>
    /// The loop in DrawCurve samples CurvePoints + 1 points, so 200 gives 201 evenly spaced x
    /// positions.
    /// </summary>
    private const int CurvePoints = 200;

    public static readonly StyledProperty<ObservableCollection<EqualizerBand>?> EqualizerBandsProperty =
        AvaloniaProperty.Register<AdvancedEqualizerCanvas, ObservableCollection<EqualizerBand>?>(nameof(EqualizerBands));

    public static readonly StyledProperty<IEnumerable<int>> FrequenciesProperty =
        AvaloniaProperty.Register<AdvancedEqualizerCanvas, IEnumerable<int>>(nameof(Frequencies), AdvancedEqualizerPanel.DEFAULT_FREQUENCIES);

    public static readonly StyledProperty<IEnumerable<int>> GainsProperty =
        AvaloniaProperty.Register<AdvancedEqualizerCanvas, IEnumerable<int>>(nameof(Gains), new[] { 12, 6, 0, -6, -12 });

    public static readonly StyledProperty<EqualizerBand?> SelectedBandProperty =
        AvaloniaProperty.Register<AdvancedEqualizerCanvas, EqualizerBand?>(nameof(SelectedBand),
            defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

    /// <summary>
    /// Keyed by band instance, so a band listed twice still gets one pair.
    /// </summary>
    private readonly Dictionary<EqualizerBand, (FrequencyBandHandle Band, BandwidthHandle Width)> _handles = new();
    /// <summary>
    /// The collection currently subscribed to, kept so its handler can be removed when
    /// EqualizerBands is replaced.
    /// </summary>
    private ObservableCollection<EqualizerBand>? _bands;
    private readonly CurveView _curve;

    public ObservableCollection<EqualizerBand>? EqualizerBands
    {
        get => GetValue(EqualizerBandsProperty);
        set => SetValue(EqualizerBandsProperty, value);
    }

    public IEnumerable<int> Frequencies
    {
        get => GetValue(FrequenciesProperty);
        set => SetValue(FrequenciesProperty, value);
    }

    public IEnumerable<int> Gains
    {
        get => GetValue(GainsProperty);
        set => SetValue(GainsProperty, value);
    }

    public EqualizerBand? SelectedBand
    {
        get => GetValue(SelectedBandProperty);
        set => SetValue(SelectedBandProperty, value);
    }

    public AdvancedEqualizerCanvas()
    {
        Background = Brushes.Transparent;
        ClipToBounds = true;
        // Added first and not hit-testable, so it lies under the handles and pointer input reaches
        // them and the canvas.
        _curve = new CurveView(this) { IsHitTestVisible = false };
        Children.Add(_curve);
    }

    public double FreqToX(double frequency)
    {
        // Example with a 20 to 20000 Hz axis: log10 runs from about 1.301 to 4.301, so 1000 Hz
        // lands at (3 - 1.301) / 3, about 0.57 of the width. Frequencies below 1 count as 1,
        // keeping the logarithm finite.
        double min = Math.Log10(Frequencies.Min()), max = Math.Log10(Frequencies.Max());
        return (Math.Log10(Math.Max(frequency, 1)) - min) / (max - min) * Bounds.Width;
    }

    public double XToFreq(double x)
    {
        double min = Math.Log10(Frequencies.Min()), max = Math.Log10(Frequencies.Max());
        return Math.Pow(10, min + x / Math.Max(Bounds.Width, 1) * (max - min));
    }

    public double GainToY(double gain)
    {
        double min = Gains.Min(), max = Gains.Max();
        // Larger gains sit higher: with the default gains, 12 maps to y = 0, -12 to the full
        // height and 0 to the middle.
        return (max - gain) / (max - min) * Bounds.Height;
    }

    public double YToGain(double y)
    {
        double min = Gains.Min(), max = Gains.Max();
        return max - y / Math.Max(Bounds.Height, 1) * (max - min);
    }

    /// <summary>
    /// The upper edge of a band of quality q around centre f: f * (sqrt(1 + 1/(4q^2)) + 1/(2q)).
    /// </summary>
    public double QFactorToUpperFreq(double q, int frequency) =>
        frequency * (Math.Sqrt(1 + 1 / (4 * q * q)) + 1 / (2 * q));

    /// <summary>
    /// The inverse of QFactorToUpperFreq: with r = upper / f, q = r / (r^2 - 1).
    /// </summary>
    public double UpperFreqToQFactor(int upperFrequency, int frequency)
    {
        // Example: q = 1.414 gives r = 1.414 and r^2 - 1 = 1, matching QFactorToUpperFreq for that
        // q. The int arguments round r, and r = 1 makes the divisor zero, giving infinity.
        double r = upperFrequency / (double)frequency;
        return r / (r * r - 1);
    }

    /// <summary>
    /// Keeps the bands ordered by frequency after one of them was moved.
    /// </summary>
    public void RearrangeBands(EqualizerBand band)
    {
        if (_bands == null || !_bands.Contains(band))
            return;
        // Counts the other bands below this frequency; bands of equal frequency are not counted,
        // so the moved band lands before them. Example: at 100, 500 and 2000 Hz, moving the first
        // band to 1000 Hz gives target 1.
        int target = _bands.Count(o => o != band && o.Frequency < band.Frequency);
        int index = _bands.IndexOf(band);
        if (target != index)
            _bands.Move(index, target);
    }

    public void RemoveBand(EqualizerBand band)
    {
        // Removing from the collection also drops the band's handles through
        // Bands_CollectionChanged.
        _bands?.Remove(band);
        if (SelectedBand == band)
            SelectedBand = null;
    }

    public void SetFocusedBand(EqualizerBand band)
    {
        // Only bands with handles, those in the current collection, get IsSelected updated; the
        // given band ends up the only selected one.
        foreach (var item in _handles.Keys)
            item.IsSelected = item == band;
        SelectedBand = band;
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == EqualizerBandsProperty)
        {
            // The old collection is unsubscribed first, so its later edits no longer reach this
            // canvas.
            if (_bands != null)
                _bands.CollectionChanged -= Bands_CollectionChanged;
            _bands = EqualizerBands;
            if (_bands != null)
                _bands.CollectionChanged += Bands_CollectionChanged;
            SyncHandles();
        }
        else if (change.Property == BoundsProperty || change.Property == FrequenciesProperty || change.Property == GainsProperty)
        {
            PlaceHandles();
        }
    }

    private void Bands_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => SyncHandles();

    private void SyncHandles()
    {
        var bands = _bands?.ToList() ?? new List<EqualizerBand>();
        // Copied with ToList because _handles changes inside the loop.
        foreach (var band in _handles.Keys.Except(bands).ToList())
        {
            band.PropertyChanged -= Band_PropertyChanged;
            Children.Remove(_handles[band].Band);
            Children.Remove(_handles[band].Width);
            _handles.Remove(band);
        }
        foreach (var band in bands.Where(o => !_handles.ContainsKey(o)))
        {
            var handles = (new FrequencyBandHandle(this, band), new BandwidthHandle(this) { Band = band });
            _handles[band] = handles;
            // The bandwidth handle goes in before the band handle, so with equal z-index the band
            // handle is drawn on top.
            Children.Add(handles.Item2);
            Children.Add(handles.Item1);
            band.PropertyChanged += Band_PropertyChanged;
        }
        PlaceHandles();
    }

    private void Band_PropertyChanged(object? sender, PropertyChangedEventArgs e) => PlaceHandles();

    private void PlaceHandles()
    {
        // Nothing is placed until the canvas has a size; the next Bounds change places everything.
        if (Bounds.Width <= 0 || Bounds.Height <= 0)
            return;
        _curve.Width = Bounds.Width;
        _curve.Height = Bounds.Height;
        foreach (var (band, handles) in _handles)
        {
            double x = FreqToX(band.Frequency), y = GainToY(band.Gain);
            // The handle's own Bounds come from its last layout, so the centring offset is zero
            // until it has been measured.
            handles.Band.CenterX = x - handles.Band.Bounds.Width / 2;
            handles.Band.CenterY = y - handles.Band.Bounds.Height / 2;
            // Half the bandwidth in pixels: when the upper edge is f * r the lower edge is f / r,
            // so on the log axis both edges lie the same distance from the centre and the handle
            // spans x - upper to x + upper. Q is floored at 0.1.
            double upper = FreqToX(QFactorToUpperFreq(Math.Max(band.QFactor, 0.1), band.Frequency)) - x;
            handles.Width.Width = Math.Max(upper * 2, 0);
            handles.Width.CenterX = x - upper;
            handles.Width.CenterY = y - handles.Width.Bounds.Height / 2;
        }
        _curve.InvalidateVisual();
    }

    /// <summary>
    /// The layer under the handles that draws the summed response curve of the bands.
    /// </summary>
    private sealed class CurveView(AdvancedEqualizerCanvas owner) : Control
    {
        /// <summary>
        /// DrawCurve uses the canvas's Bounds; PlaceHandles sizes this layer to match them.
        /// </summary>
        public override void Render(DrawingContext context) => owner.DrawCurve(context);
    }

    private void DrawCurve(DrawingContext context)
    {
        if (_bands == null || _bands.Count == 0 || Bounds.Width <= 0)
            return;

        var geometry = new StreamGeometry();
        using (var g = geometry.Open())
        {
            for (int i = 0; i <= CurvePoints; i++)
            {
                double x = Bounds.Width * i / CurvePoints;
                double f = XToFreq(x);
                // Summing the bands' dB values equals multiplying their magnitudes, as cascaded
                // filters combine.
                double gain = _bands.Sum(band => BandResponse(band, f));
                // Clamped to the gain axis so the line stays inside the canvas.
                var point = new Point(x, GainToY(Math.Clamp(gain, Gains.Min(), Gains.Max())));
                if (i == 0)
                    g.BeginFigure(point, false);
                else
                    g.LineTo(point);
            }
        }
        var color = SelectedBand?.Color ?? Avalonia.Media.Colors.White;
        context.DrawGeometry(null, new Pen(new SolidColorBrush(color), 2), geometry);
    }

    /// <summary>
    /// The gain in dB that one band adds at frequency f, from the analog prototype of its filter
    /// type (RBJ cookbook shapes evaluated on the frequency axis).
    /// </summary>
    private static double BandResponse(EqualizerBand band, double f)
    {
        double q = Math.Max(band.QFactor, 0.1);
        double w = f / band.Frequency;
        double w2 = w * w;
        // a is the square root of the linear gain, so a bell's magnitude at its centre (w = 1) is
        // a^2 and its dB value equals Gain: Gain 6 gives a ≈ 1.413, a^2 ≈ 1.995, about 6.0 dB. The
        // shelves reach a^2 on their boosted side and 1 (0 dB) on the other.
        double a = Math.Pow(10, band.Gain / 40);
        double magnitude = band.BandType switch
        {
            EqualizerBandType.Bell => Math.Sqrt((Math.Pow(1 - w2, 2) + Math.Pow(w * a / q, 2)) / (Math.Pow(1 - w2, 2) + Math.Pow(w / (a * q), 2))),
            EqualizerBandType.LowPass => 1 / Math.Sqrt(Math.Pow(1 - w2, 2) + Math.Pow(w / q, 2)),
            EqualizerBandType.HighPass => w2 / Math.Sqrt(Math.Pow(1 - w2, 2) + Math.Pow(w / q, 2)),
            EqualizerBandType.Notch => Math.Abs(1 - w2) / Math.Sqrt(Math.Pow(1 - w2, 2) + Math.Pow(w / q, 2)),
            EqualizerBandType.LowShelf => Math.Sqrt((Math.Pow(a - w2, 2) + a * Math.Pow(w / q, 2)) / (Math.Pow(1 - a * w2, 2) + a * Math.Pow(w / q, 2))) * a,
            EqualizerBandType.HighShelf => Math.Sqrt((Math.Pow(1 - a * w2, 2) + a * Math.Pow(w / q, 2)) / (Math.Pow(a - w2, 2) + a * Math.Pow(w / q, 2))) * a,
            _ => 1,
        };
        // The floor of 1e-6 makes a notch centre, where the magnitude is 0, read -120 dB instead
        // of minus infinity; unknown band types give 0 dB.
        return 20 * Math.Log10(Math.Max(magnitude, 1e-6));
    }
}
