/*
 * Shows one image from a list of frames, picked by a progress Value between 0 and 1, with a
 * bundled 41-frame sequence as the fallback. Changes to Value or ImageUris arrive through
 * OnPropertyChanged, and each one calls UpdateImage. UpdateImage clamps the value, maps it to a
 * frame index with ComputeIndex and sets that frame on the PART_Image element. Loaded frames are
 * kept in a per-instance cache keyed by index. Replacing the list clears that cache and resets the
 * remembered index, so frames from the old list are never reused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using BELDATIX.Controls.Commons;
using Avalonia.Controls.Primitives;
using BELDATIX.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Svg.Skia;
using System.Buffers.Text;
using System.Linq;
using System.Reflection;

namespace BELDATIX.Controls.Composed.General
{
    // 0% → Frame 1
    // 100% → Frame 41

    public partial class ProgressImage : UserControl
    {
        /// <summary>
        /// Out-of-range and NaN values are accepted here and only clamped when the frame is chosen.
        /// </summary>
        public double Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        /// <summary>
        /// When the list is empty, UpdateImage swaps in the bundled defaults, which fires another
        /// change notification.
        /// </summary>
        public List<Uri> ImageUris
        {
            get => GetValue(ImageUrisProperty);
            set => SetValue(ImageUrisProperty, value);
        }
        public static readonly StyledProperty<double> ValueProperty =
            AvaloniaProperty.Register<ProgressImage, double>(nameof(Value));

        /// <summary>
        /// The registered default is an empty list, so a control with no list set falls through to
        /// _defaultUris on its first update.
        /// </summary>
        public static readonly StyledProperty<List<Uri>> ImageUrisProperty =
            AvaloniaProperty.Register<ProgressImage, List<Uri>>(nameof(ImageUris), new());

        /// <summary>
        /// Holds 41 frame URIs resolved as avares resources against the name of the assembly that
        /// contains this control.
        /// </summary>
        private readonly List<Uri> _defaultUris =
        [
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_01.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_02.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_03.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_04.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_05.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_06.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_07.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_08.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_09.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_10.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_11.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_12.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_13.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_14.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_15.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_16.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_17.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_18.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_19.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_20.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_21.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_22.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_23.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_24.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_25.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_26.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_27.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_28.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_29.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_30.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_31.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_32.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_33.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_34.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_35.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_36.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_37.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_38.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_39.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_40.png"),
            new Uri($"avares://{Assembly.GetAssembly(typeof(ProgressImage)).GetName().Name}/Assets/Images/Switch/black_41.png"),
        ];

        /// <summary>
        /// Only frames that loaded are stored here, so a frame that returned null is tried again on
        /// the next update that selects it.
        /// </summary>
        private readonly Dictionary<int, IImage> _bitmapCache = new();
        private readonly Avalonia.Controls.Image _image;
        /// <summary>
        /// Starts at -1 so that the first computed index never matches and always triggers a load.
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>
        /// Property changes raised while InitializeComponent runs reach UpdateImage before _image
        /// is assigned and return at its null guard. The explicit call at the end of the
        /// constructor then draws the first frame.
        /// </summary>
        public ProgressImage()
        {
            InitializeComponent();
            _image = this.FindControl<Avalonia.Controls.Image>("PART_Image")!;

            UpdateImage();
        }
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // A Value change only selects a new frame, so the cache stays valid.
            if (change.Property == ValueProperty)
            {
                UpdateImage();
                return;
            }

            // Cached bitmaps are keyed by position, so they belong to the old list and must be
            // dropped with it.
            if (change.Property == ImageUrisProperty)
            {
                _selectedIndex = -1;
                _bitmapCache.Clear();
                UpdateImage();
            }
        }

        private void UpdateImage()
        {
            // Covers calls that arrive before the constructor has looked up PART_Image.
            if (_image == null)
            {
                _selectedIndex = 0;
                if (_image != null)
                    _image.Source = null;
                return;
            }
            // Assigning the defaults re-enters UpdateImage through OnPropertyChanged, which does
            // the actual drawing, so this call simply returns.
            if (ImageUris.Count == 0)
            {
                ImageUris = _defaultUris;
                return;
            }
            var v01 = Clamp01(Value);
            var count = ImageUris.Count;
            var index = ComputeIndex(v01, count);

            // Skips work when the frame has not changed, but still reloads if the previous load
            // left Source null.
            if (index == _selectedIndex && _image.Source != null)
                return;

            _selectedIndex = index;

            // A cache hit avoids decoding the resource again, for example when a value moves back
            // and forth between the same few frames.
            if (_bitmapCache.TryGetValue(index, out var cached))
            {
                _image.Source = cached;
                return;
            }

            // A null result clears the image rather than leaving the previous frame visible.
            var bmp = Extension.GetBitmap(ImageUris[index]);
            if (bmp != null)
            {
                _bitmapCache[index] = bmp;
                _image.Source = bmp;
            }
            else
            {
                _image.Source = null;
            }
        }
        /// <summary>
        /// With the default exclusive mapping, the index is (int)(v * count), and a value of 1 or
        /// more is pinned to the last frame. For count 41 and v 0.5, 20.5 truncates to 20, so
        /// black_21 is shown. In inclusive mode the index is ceil(v * count) - 1, so v 0.01 gives
        /// ceil(0.41) - 1 = 0, and v 0.5 gives 21 - 1 = 20. A count of zero or less returns 0.
        /// </summary>
        private static int ComputeIndex(double value, int count, bool inclusiveUpper = false)
        {
            if (count <= 0)
                return 0;

            // Repeats the clamping here so the method is correct for any caller, and NaN is
            // treated as 0.
            var v = double.IsNaN(value) ? 0.0 : Math.Min(Math.Max(value, 0.0), 1.0);

            if (inclusiveUpper)
            {
                if (v <= 0) return 0;
                if (v >= 1) return count - 1;
                return Math.Clamp((int)Math.Ceiling(v * count) - 1, 0, count - 1);
            }
            else
            {
                // Without this check, v = 1 would give an index equal to count, and the clamp
                // below would hide that one-past-the-end value.
                if (v >= 1) return count - 1;
                return Math.Clamp((int)(v * count), 0, count - 1);
            }
        }

        /// <summary>
        /// NaN and negative values map to 0, and anything above 1 maps to 1.
        /// </summary>
        private static double Clamp01(double v)
        {
            if (double.IsNaN(v) || v < 0) return 0;
            if (v > 1) return 1;
            return v;
        }
    }
}
