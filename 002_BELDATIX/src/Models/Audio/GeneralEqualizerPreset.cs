/*
 * An observable equalizer preset holds several lists of bands, picks one by index, and keeps a
 * small circular SVG icon of that list's gain curve up to date. Assigning BandsCollection hooks
 * change handlers at three levels: the outer collection, each inner band list and each band. Any
 * structural change, or a Gain or Frequency change on any band, funnels into GenerateSvg, which
 * rewrites Svg. Reset restores the selected list to 5-band or 10-band defaults and Duplicate
 * deep-copies the band data into a fresh preset. Because the handlers are attached only when
 * BandsCollection is assigned, band lists must be added through that collection or assigned as a
 * whole to stay tracked.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using Communicationhub = global::CommunicationHub;
using BELDATIX.Controls.Composed.Audio;

namespace BELDATIX.Models.Audio;

public partial class GeneralEqualizerPreset : ObservableObject, IEqualizerPreset
{
    #region GeneralEqualizerPreset static readonly variables

    /// <summary>
    /// Default values for a 5-band list, keyed by band position: 100 to 8000 Hz, all LowShelf at 0
    /// dB gain and Q 1. Reset and GetDefault5BandsEqualizerPreset copy values out of these entries
    /// rather than sharing the instances.
    /// </summary>
    public static readonly Dictionary<int, EqualizerBand> DEFAULT_5_BANDS_EQUALIZER_BANDS = new() {
        { 0, new EqualizerBand {
            Frequency = 100, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf } },
        { 1, new EqualizerBand {
            Frequency = 250, Gain =  0, QFactor = 1, BandType = EqualizerBandType.LowShelf } },
        { 2, new EqualizerBand {
            Frequency = 1000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf } },
        { 3, new EqualizerBand {
            Frequency = 4000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf } },
        { 4, new EqualizerBand {
            Frequency = 8000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf } }
    };
    /// <summary>
    /// Default values for a 10-band list, keyed by band position from 32 Hz to 20000 Hz; the first
    /// band is HighPass, the last HighShelf, the rest LowShelf, all at 0 dB and Q 1.
    /// </summary>
    public static readonly Dictionary<int, EqualizerBand> DEFAULT_10_BANDS_EQUALIZER_BANDS = new() {
        { 0, new EqualizerBand {
            Frequency = 32, Gain = 0, QFactor = 1, BandType = EqualizerBandType.HighPass
        } },
        { 1, new EqualizerBand {
            Frequency = 63, Gain =  0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 2, new EqualizerBand {
            Frequency = 125, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 3, new EqualizerBand {
            Frequency = 250, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 4, new EqualizerBand {
            Frequency = 500, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 5, new EqualizerBand {
            Frequency = 1000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 6, new EqualizerBand {
            Frequency = 2000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 7, new EqualizerBand {
            Frequency = 4000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 8, new EqualizerBand {
            Frequency = 8000, Gain = 0, QFactor = 1, BandType = EqualizerBandType.LowShelf
        } },
        { 9, new EqualizerBand {
            Frequency = 20000, Gain =  0, QFactor = 1, BandType = EqualizerBandType.HighShelf
        } }
    };

    #endregion

    [ObservableProperty]
    private Guid _guid;

    [ObservableProperty]
    private string _name;

    [ObservableProperty]
    private bool _isRenaming;

    [ObservableProperty]
    private EqualizerType _equalizerType;

    /// <summary>
    /// Position in BandsCollection of the list that drives both Reset and the icon. Out-of-range
    /// values are tolerated: Reset then changes no bands and GenerateSvg falls back to DefaultSvg.
    /// </summary>
    [ObservableProperty]
    private int _selectedBandCollectionIndex;

    /// <summary>
    /// Outer list of band lists; only its setter (via OnBandsCollectionChanged) wires the handlers
    /// that keep Svg current.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ObservableCollection<EqualizerBand>> _bandsCollection;

    /// <summary>
    /// Generated icon markup, rewritten by GenerateSvg on every relevant change; as an observable
    /// property it notifies listeners each time it is replaced.
    /// </summary>
    [ObservableProperty]
    private string _svg;

    /// <summary>
    /// Of these four nullable onboard values only the EQ index triggers a redraw, and Duplicate
    /// copies none of them.
    /// </summary>
    [ObservableProperty]
    private byte? _universalOnboardEqIndex;

    [ObservableProperty]
    private byte? _universalOnboardProfileLowByte;

    [ObservableProperty]
    private byte? _universalOnboardProfileHighByte;

    [ObservableProperty]
    private Communicationhub::EQType? _universalOnboardEqType;

    /// <summary>
    /// SelectedBandCollectionIndex is already 0, so setting it raises no change; the
    /// BandsCollection assignment is what wires the handlers and produces the first curve icon.
    /// </summary>
    public GeneralEqualizerPreset()
    {
        // Written to the field directly, so no change notification is raised during construction.
        _guid = Guid.NewGuid();
        SelectedBandCollectionIndex = 0;
        BandsCollection = [GetDefault10BandsEqualizerCollection()];
    }

    /// <summary>
    /// Handles adds, removes and replacements of whole band lists in the outer collection, moving
    /// both the list-level and band-level subscriptions so that removed lists no longer redraw this
    /// preset.
    /// </summary>
    private void BandsCollection_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (ObservableCollection<EqualizerBand> oldBand in e.OldItems)
            {
                oldBand.CollectionChanged -= Band_CollectionChanged;
                foreach (var band in oldBand)
                {
                    band.PropertyChanged -= EqualizerBand_PropertyChanged;
                }
            }
        }

        if (e.NewItems != null)
        {
            foreach (ObservableCollection<EqualizerBand> newBand in e.NewItems)
            {
                newBand.CollectionChanged += Band_CollectionChanged;
                foreach (var band in newBand)
                {
                    band.PropertyChanged += EqualizerBand_PropertyChanged;
                }
            }
        }

        // Redraws even when the selected index now points at a different or missing list, since
        // inserting or removing shifts positions.
        GenerateSvg();
    }

    /// <summary>
    /// Same bookkeeping one level down: bands added to or removed from any inner list gain or lose
    /// the property handler, then the icon is rebuilt.
    /// </summary>
    private void Band_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (EqualizerBand oldBand in e.OldItems)
            {
                oldBand.PropertyChanged -= EqualizerBand_PropertyChanged;
            }
        }

        if (e.NewItems != null)
        {
            foreach (EqualizerBand newBand in e.NewItems)
            {
                newBand.PropertyChanged += EqualizerBand_PropertyChanged;
            }
        }

        GenerateSvg();
    }

    /// <summary>
    /// Fires for bands in every inner list, not just the selected one, so an edit to an unselected
    /// list also rebuilds the same icon.
    /// </summary>
    private void EqualizerBand_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // GenerateSvg reads only Frequency and Gain, so QFactor, BandType or Color changes skip
        // the redraw.
        if (e.PropertyName == nameof(EqualizerBand.Gain) || e.PropertyName == nameof(EqualizerBand.Frequency))
        {
            GenerateSvg();
        }
    }

    /// <summary>
    /// Only the selected list is touched; Name, Guid and other lists keep their values. A list of
    /// exactly 5 bands takes the 5-band defaults, any other size takes the 10-band defaults by
    /// position, so a 7-band list receives the first seven 10-band entries.
    /// </summary>
    public virtual void Reset()
    {
        IsRenaming = false;

        // The choice between 5-band and 10-band defaults is based on the band count of the
        // selected inner collection.
        bool is5BandsEqualizer = SelectedBandCollectionIndex >= 0 && SelectedBandCollectionIndex < BandsCollection.Count
            && BandsCollection[SelectedBandCollectionIndex].Count == 5;
        // An invalid index leaves every band unchanged.
        if (SelectedBandCollectionIndex >= 0 && SelectedBandCollectionIndex < BandsCollection.Count)
        {
            var index = 0;
            foreach (EqualizerBand band in BandsCollection[SelectedBandCollectionIndex])
            {
                // Values are assigned field by field instead of replacing band objects, so
                // existing subscriptions stay valid; each Frequency and Gain change that the band
                // reports reaches EqualizerBand_PropertyChanged and can rebuild the icon several
                // times during one reset.
                band.Frequency = is5BandsEqualizer ? DEFAULT_5_BANDS_EQUALIZER_BANDS[index].Frequency : DEFAULT_10_BANDS_EQUALIZER_BANDS[index].Frequency;
                band.QFactor = is5BandsEqualizer ? DEFAULT_5_BANDS_EQUALIZER_BANDS[index].QFactor : DEFAULT_10_BANDS_EQUALIZER_BANDS[index].QFactor;
                band.Gain = is5BandsEqualizer ? DEFAULT_5_BANDS_EQUALIZER_BANDS[index].Gain : DEFAULT_10_BANDS_EQUALIZER_BANDS[index].Gain;
                band.BandType = is5BandsEqualizer ? DEFAULT_5_BANDS_EQUALIZER_BANDS[index].BandType : DEFAULT_10_BANDS_EQUALIZER_BANDS[index].BandType;
                index++;
            }
        }
    }

    /// <summary>
    /// The copy gets a new Guid from the constructor, a name with " (Copy)" appended (just "
    /// (Copy)" when Name is null), and new band objects, so editing it never affects this preset.
    /// </summary>
    public IEqualizerPreset Duplicate()
    {
        // Assigning an empty BandsCollection replaces the constructor's default list and runs
        // OnBandsCollectionChanged, so later Add calls go through
        // BandsCollection_CollectionChanged and get their handlers attached.
        GeneralEqualizerPreset generalEqualizerPreset = new()
        {
            Name = Name + " (Copy)",
            SelectedBandCollectionIndex = SelectedBandCollectionIndex,
            EqualizerType = this.EqualizerType,
            BandsCollection = [],
        };

        // Copies Frequency, Gain, QFactor, BandType and Color of each band, preserving list order
        // and band order within each list.
        foreach (ObservableCollection<EqualizerBand> bandCollection in BandsCollection)
        {
            ObservableCollection<EqualizerBand> bandCollectionCopy = [];
            foreach (var band in bandCollection)
            {
                bandCollectionCopy.Add(new EqualizerBand
                {
                    Frequency = band.Frequency,
                    Gain = band.Gain,
                    QFactor = band.QFactor,
                    BandType = band.BandType,
                    Color = band.Color
                });
            }
            // Each Add raises CollectionChanged on the copy and regenerates its icon once per
            // copied list.
            generalEqualizerPreset.BandsCollection.Add(bandCollectionCopy);
        }
        return generalEqualizerPreset;
    }

    /// <summary>
    /// Fallback icon: a circle with a flat line across the middle at y = 12, meaning no usable
    /// curve. Styling is left to the class attributes.
    /// </summary>
    private string DefaultSvg => "<svg width=\"24\" height=\"24\" viewBox=\"0 0 24 24\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\r\n    <rect class=\"shaded\" width=\"24\" height=\"24\" rx=\"12\" />\r\n    <rect class=\"shadowed\" x=\"0.5\" y=\"0.5\" width=\"23\" height=\"23\" rx=\"11.5\" />\r\n    <path class=\"outlined\" d=\"M1 12H6.5C7.24297 12 7.9804 12 8.71228 12C9.53784 12 10.3734 12 11.5 12C12.6266 12 13.2543 12 14.1588 12C15.2322 12 15.8209 12 17 12C18.1791 12 18.642 12 19.7 12C20.6595 12 21.7595 12 23 12\" stroke-width=\"2\" stroke-linecap=\"square\"/>\r\n</svg>\r\n";

    /// <summary>
    /// Maps each band of the selected list to a point in a 24 by 24 box, joins the points with
    /// quadratic Bezier segments between fixed endpoints (1, 12) and (23, 12), and wraps the path
    /// in circular background, clip and border elements.
    /// </summary>
    protected virtual void GenerateSvg()
    {
        // No list to draw, such as an empty BandsCollection or a stale index, gives the flat
        // fallback icon.
        if (SelectedBandCollectionIndex < 0 || SelectedBandCollectionIndex >= BandsCollection.Count)
        {
            Svg = DefaultSvg;
            return;
        }

        var bands = BandsCollection[SelectedBandCollectionIndex];
        // An empty list would leave Max and Min with nothing to read, so it also gets the
        // fallback.
        if (bands == null || bands.Count == 0)
        {
            Svg = DefaultSvg;
            return;
        }

        // Whole-number sizes, so the interpolated values below (24, 12, 11) contain no decimal
        // separator under any culture.
        const double height = 24;
        const double width = 24;

        // Build the filter curve path
        var curvePath = new System.Text.StringBuilder();
        curvePath.Append("M1 12"); // Start from left edge at middle height

        // Frequency range of the bands for the horizontal scale
        var maxFrequency = bands.Max(o => o.Frequency);
        // The lowest and highest frequencies become the left and right ends of the log scale,
        // whatever order the bands are stored in.
        var minFrequency = bands.Min(o => o.Frequency);
        var sortedBands = new List<(double x, double y)>();

        for (int i = 0; i < bands.Count; i++)
        {
            var band = bands[i];
            // Map frequency to x position (logarithmic scale from 1 to 23)
            var xPos = (Math.Log10(band.Frequency / (double)minFrequency) / Math.Log10(maxFrequency / (double)minFrequency));
            // Example with the 10-band defaults: 1000 Hz gives log10(1000/32) / log10(20000/32) =
            // 1.495 / 2.796 ≈ 0.535, so x ≈ 1 + 0.535 × 22 ≈ 12.8; 32 Hz maps to 1 and 20000 Hz to
            // 23.
            var x = 1 + (xPos * 22); // Scale to 1-23 range

            // Map gain to y position (-12 to +12 dB range scaled to 22 to 2, inverted so positive is up)
            var gainRange = 24.0; // -12 to +12 = 24 dB range
            var yNormalized = (band.Gain + 12.0) / gainRange; // 0 to 1
            // Gain 0 gives 0.5 and y = 12 (the midline); +12 dB gives y = 2, −12 dB gives y = 22.
            var y = 22 - (yNormalized * 20); // Scale to 2-22 range

            // Clamp values
            x = Math.Max(1, Math.Min(23, x));
            // Gains beyond ±12 dB are pinned to the edge, for example +18 dB would give y = −3 and
            // is clamped to 2.
            y = Math.Max(2, Math.Min(22, y));

            // Points stay in the list's own order; despite the name, nothing here sorts them by
            // frequency.
            sortedBands.Add((x, y));
        }

        // Generate curve using quadratic Bezier for smoother transitions
        if (sortedBands.Count > 0)
        {
            // A straight line from the left anchor to the first band point. Invariant culture with
            // F1 keeps a dot as decimal separator and one decimal, such as "12.8", as SVG path
            // data requires.
            curvePath.AppendFormat(CultureInfo.InvariantCulture, "L{0:F1} {1:F1}", sortedBands[0].x, sortedBands[0].y);

            for (int i = 1; i < sortedBands.Count; i++)
            {
                var current = sortedBands[i];
                var previous = sortedBands[i - 1];

                // The final segment uses the midpoint of the last two x values at the previous
                // height as control point and ends exactly on the last band point.
                if (i == sortedBands.Count - 1)
                {
                    // Last point - end the curve on the last band
                    curvePath.AppendFormat(CultureInfo.InvariantCulture, " Q{0:F1} {1:F1} {2:F1} {3:F1}",
                        (previous.x + current.x) / 2, previous.y, current.x, current.y);
                }
                else
                {
                    // Middle points - use control points for smoothness
                    var next = sortedBands[i + 1];
                    // Each middle band acts as the control point and the curve ends halfway to the
                    // next band, so consecutive segments meet smoothly at those midpoints rather
                    // than passing through the band points.
                    var cp1x = current.x;
                    var cp1y = current.y;
                    var cp2x = (current.x + next.x) / 2;
                    var cp2y = (current.y + next.y) / 2;

                    curvePath.AppendFormat(CultureInfo.InvariantCulture, " Q{0:F1} {1:F1} {2:F1} {3:F1}",
                        cp1x, cp1y, cp2x, cp2y);
                }
            }
        }

        // Close the path to the right edge at middle height
        curvePath.Append("L23 12");

        // Build complete SVG with proper structure and styling
        var svgBuilder = new System.Text.StringBuilder();
        // The icon is built in drawing order: later elements paint over earlier ones, so the curve
        // sits above the background and below the border.
        svgBuilder.AppendLine($"<svg width=\"{width}\" height=\"{height}\" viewBox=\"0 0 {width} {height}\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">");

        // Add clipPath definition to clip to circle
        svgBuilder.AppendLine($"    <defs>");
        svgBuilder.AppendLine($"        <clipPath id=\"circleClip\">");
        // Circle of radius 11 centred at (12, 12); the curve uses it as a clip so segments pinned
        // to the corners cannot spill outside the round icon.
        svgBuilder.AppendLine($"            <circle cx=\"{width / 2}\" cy=\"{height / 2}\" r=\"{width / 2 - 1}\" />");
        svgBuilder.AppendLine($"        </clipPath>");
        svgBuilder.AppendLine($"    </defs>");

        // Background circle (always full circle)
        svgBuilder.AppendLine($"    <rect class=\"filled\" width=\"{width}\" height=\"{height}\" rx=\"{width / 2}\" />");
        // Both inner rectangles are inset by 1 with corner radius 11 (half of 22), so they render
        // as circles matching the clip.
        svgBuilder.AppendLine($"    <rect class=\"shaded\" x=\"1\" y=\"1\" width=\"{width - 2}\" height=\"{height - 2}\" rx=\"{(width - 2) / 2}\" />");

        // Equalizer curve path (clipped to circle)
        svgBuilder.AppendLine($"    <path class=\"outlined\" d=\"{curvePath}\" stroke-width=\"2\" stroke-linecap=\"round\" clip-path=\"url(#circleClip)\"/>");

        // Shadow border (always full circle)
        svgBuilder.AppendLine($"    <rect class=\"shadowed\" x=\"1\" y=\"1\" width=\"{width - 2}\" height=\"{height - 2}\" rx=\"{(width - 2) / 2}\" />");

        svgBuilder.AppendLine("</svg>");

        // Setting Svg raises the change notification that lets observers pick up the new icon.
        Svg = svgBuilder.ToString();
    }

    /// <summary>
    /// Builds new EqualizerBand instances on each call, so editing the returned bands never changes
    /// DEFAULT_10_BANDS_EQUALIZER_BANDS or another preset's bands.
    /// </summary>
    public static ObservableCollection<EqualizerBand> GetDefault10BandsEqualizerCollection()
    {
        return
        [
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[0].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[0].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[0].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[0].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[1].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[1].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[1].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[1].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[2].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[2].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[2].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[2].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[3].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[3].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[3].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[3].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[4].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[4].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[4].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[4].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[5].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[5].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[5].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[5].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[6].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[6].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[6].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[6].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[7].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[7].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[7].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[7].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[8].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[8].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[8].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[8].BandType,
            },
            new() {
                Gain = DEFAULT_10_BANDS_EQUALIZER_BANDS[9].Gain,
                Frequency = DEFAULT_10_BANDS_EQUALIZER_BANDS[9].Frequency,
                QFactor = DEFAULT_10_BANDS_EQUALIZER_BANDS[9].QFactor,
                BandType = DEFAULT_10_BANDS_EQUALIZER_BANDS[9].BandType,
            }
        ];
    }

    /// <summary>
    /// Same as the 10-band factory but copies the five 5-band default entries into new band
    /// objects.
    /// </summary>
    public static ObservableCollection<EqualizerBand> GetDefault5BandsEqualizerPreset()
    {
        return
        [
            new() {
                Gain = DEFAULT_5_BANDS_EQUALIZER_BANDS[0].Gain,
                Frequency = DEFAULT_5_BANDS_EQUALIZER_BANDS[0].Frequency,
                QFactor = DEFAULT_5_BANDS_EQUALIZER_BANDS[0].QFactor,
                BandType = DEFAULT_5_BANDS_EQUALIZER_BANDS[0].BandType,
            },
            new() {
                Gain = DEFAULT_5_BANDS_EQUALIZER_BANDS[1].Gain,
                Frequency = DEFAULT_5_BANDS_EQUALIZER_BANDS[1].Frequency,
                QFactor = DEFAULT_5_BANDS_EQUALIZER_BANDS[1].QFactor,
                BandType = DEFAULT_5_BANDS_EQUALIZER_BANDS[1].BandType,
            },
            new() {
                Gain = DEFAULT_5_BANDS_EQUALIZER_BANDS[2].Gain,
                Frequency = DEFAULT_5_BANDS_EQUALIZER_BANDS[2].Frequency,
                QFactor = DEFAULT_5_BANDS_EQUALIZER_BANDS[2].QFactor,
                BandType = DEFAULT_5_BANDS_EQUALIZER_BANDS[2].BandType,
            },
            new() {
                Gain = DEFAULT_5_BANDS_EQUALIZER_BANDS[3].Gain,
                Frequency = DEFAULT_5_BANDS_EQUALIZER_BANDS[3].Frequency,
                QFactor = DEFAULT_5_BANDS_EQUALIZER_BANDS[3].QFactor,
                BandType = DEFAULT_5_BANDS_EQUALIZER_BANDS[3].BandType,
            },
            new() {
                Gain = DEFAULT_5_BANDS_EQUALIZER_BANDS[4].Gain,
                Frequency = DEFAULT_5_BANDS_EQUALIZER_BANDS[4].Frequency,
                QFactor = DEFAULT_5_BANDS_EQUALIZER_BANDS[4].QFactor,
                BandType = DEFAULT_5_BANDS_EQUALIZER_BANDS[4].BandType,
            },
        ];
    }

    /// <summary>
    /// Switching lists changes which bands the icon shows, so it is rebuilt; the handler wiring
    /// already covers every list and needs no change.
    /// </summary>
    partial void OnSelectedBandCollectionIndexChanged(int value)
    {
        GenerateSvg();
    }

    /// <summary>
    /// Called by the generated BandsCollection setter with both the old and new collections, so
    /// subscriptions can be moved in one place and a replaced collection no longer redraws this
    /// preset.
    /// </summary>
    partial void OnBandsCollectionChanged(ObservableCollection<ObservableCollection<EqualizerBand>>? oldValue, ObservableCollection<ObservableCollection<EqualizerBand>> newValue)
    {
        // Unhooks all three levels of the old collection, outer, inner lists and bands, mirroring
        // the hookup below.
        if (oldValue != null)
        {
            oldValue.CollectionChanged -= BandsCollection_CollectionChanged;
            foreach (var col in oldValue)
            {
                col.CollectionChanged -= Band_CollectionChanged;
                foreach (var band in col)
                {
                    band.PropertyChanged -= EqualizerBand_PropertyChanged;
                }
            }
        }

        // Wires the outer collection for list changes, each inner list for band changes and each
        // band for Gain and Frequency edits.
        if (newValue != null)
        {
            newValue.CollectionChanged += BandsCollection_CollectionChanged;
            foreach (var col in newValue)
            {
                col.CollectionChanged += Band_CollectionChanged;
                foreach (var band in col)
                {
                    band.PropertyChanged += EqualizerBand_PropertyChanged;
                }
            }
        }

        GenerateSvg();
    }

    /// <summary>
    /// GenerateSvg is virtual; the base version here does not read this index, but the icon is
    /// still rebuilt whenever it changes.
    /// </summary>
    partial void OnUniversalOnboardEqIndexChanged(byte? value)
    {
        GenerateSvg();
    }
}
