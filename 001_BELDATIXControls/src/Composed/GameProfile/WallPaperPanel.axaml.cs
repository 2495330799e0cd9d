/*
 * Lets the user choose a wallpaper image, either from the storage file picker (on a tap or through
 * OnReplaceImage) or by drag-and-drop, and exposes it as a Base64 JPEG string through the two-way
 * ImageBase64 property. Both input paths end in ProcessImage, which decodes the file with
 * SkiaSharp on a worker thread, shrinks anything larger than 3840x2160 while keeping its aspect
 * ratio, and assigns the result back on the UI thread. The _processing flag is shared by both
 * paths and ignores new requests while one image is being converted. The control also recomputes
 * its border segment counts from Bounds and switches a blur effect on PART_Wallpaper when IsBlur
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using BELDATIX.Controls.Localizable;
using SkiaSharp;

namespace BELDATIX.Controls.Composed.GameProfile
{
    public partial class WallPaperPanel : UserControl
    {
        /// <summary>
        /// The default of 14 items applies until the first nonzero Bounds change replaces it in
        /// UpdateBorderSegments.
        /// </summary>
        public static readonly StyledProperty<IEnumerable<int>> HorizontalSegmentsProperty = AvaloniaProperty.Register<WallPaperPanel, IEnumerable<int>>(
            nameof(HorizontalSegments), Enumerable.Range(0, 14));

        public static readonly StyledProperty<IEnumerable<int>> VerticalSegmentsProperty = AvaloniaProperty.Register<WallPaperPanel, IEnumerable<int>>(
            nameof(VerticalSegments), Enumerable.Range(0, 7));

        public static readonly StyledProperty<bool> IsBlurProperty = AvaloniaProperty.Register<WallPaperPanel, bool>(
            nameof(IsBlur));

        public static readonly StyledProperty<bool> IsDimProperty = AvaloniaProperty.Register<WallPaperPanel, bool>(
            nameof(IsDim));

        /// <summary>
        /// TwoWay by default, so values assigned by ProcessImage or OnDeleteImage flow back to a
        /// bound source.
        /// </summary>
        public static readonly StyledProperty<string> ImageBase64Property = AvaloniaProperty.Register<WallPaperPanel, string>(
            nameof(ImageBase64), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Set just before the worker task starts and cleared on each exit path of that task, so a
        /// failed conversion does not block later picks or drops.
        /// </summary>
        private bool _processing = false;

        private IEnumerable<int> HorizontalSegments
        {
            get => GetValue(HorizontalSegmentsProperty);
            set => SetValue(HorizontalSegmentsProperty, value);
        }

        private IEnumerable<int> VerticalSegments
        {
            get => GetValue(VerticalSegmentsProperty);
            set => SetValue(VerticalSegmentsProperty, value);
        }

        public bool IsBlur
        {
            get => GetValue(IsBlurProperty);
            set => SetValue(IsBlurProperty, value);
        }

        public bool IsDim
        {
            get => GetValue(IsDimProperty);
            set => SetValue(IsDimProperty, value);
        }

        public string ImageBase64
        {
            get => GetValue(ImageBase64Property);
            set => SetValue(ImageBase64Property, value);
        }

        public WallPaperPanel()
        {
            InitializeComponent(true);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == BoundsProperty)
            {
                UpdateBorderSegments();
            }

            if (change.Property == IsBlurProperty)
            {
                UpdateImageBlurEffect();
            }
        }

        private void UpdateBorderSegments()
        {
            // Bounds are zero before the first layout pass. Small nonzero sizes clamp the dash
            // count to zero below.
            if (Bounds.Width == 0 || Bounds.Height == 0)
            {
                return;
            }

            // Example: a width of 300 gives spaceX 284, and (284 - 12) / 16 truncates to 17
            // horizontal segments.
            var spaceX = Bounds.Width - 16;
            var spaceY = Bounds.Height - 16;

            var count = (int)((spaceX - 5 - 7) / 16);
            HorizontalSegments = Enumerable.Range(0, Math.Max(0, count));

            count = (int)((spaceY - 5 - 7) / 16);
            VerticalSegments = Enumerable.Range(0, Math.Max(0, count));
        }

        private void UpdateImageBlurEffect()
        {
            if (IsBlur)
            {
                // A new BlurEffect with radius 60 is created on each switch to true, and clearing
                // IsBlur removes the effect entirely.
                PART_Wallpaper.Effect = new BlurEffect { Radius = 60 };
            }
            else
            {
                PART_Wallpaper.Effect = null;
            }
        }

        private void OnReplaceImage(object sender, RoutedEventArgs e)
        {
            // Reuses the tap handler to open the file picker; OnTapped never reads its arguments,
            // so passing null is harmless.
            OnTapped(sender, null);
        }

        private void OnDeleteImage(object sender, RoutedEventArgs e)
        {
            // Null clears the image, and the two-way binding passes that null back to the source.
            ImageBase64 = null;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // Registered on load and removed on unload, so reloading the control does not attach
            // the handlers twice.
            AddHandler(DragDrop.DragOverEvent, OnDragOver, RoutingStrategies.Bubble | RoutingStrategies.Tunnel);
            AddHandler(DragDrop.DropEvent, OnDrop, RoutingStrategies.Bubble | RoutingStrategies.Tunnel);
            AddHandler(TappedEvent, OnTapped, RoutingStrategies.Bubble | RoutingStrategies.Tunnel);
        }

        protected override void OnUnloaded(RoutedEventArgs e)
        {
            base.OnUnloaded(e);
            RemoveHandler(DragDrop.DragOverEvent, OnDragOver);
            RemoveHandler(DragDrop.DropEvent, OnDrop);
            RemoveHandler(TappedEvent, OnTapped);
        }

        private void OnDragOver(object? sender, DragEventArgs e)
        {
            // Starts at None so that non-file data and unsupported extensions show that no drop is
            // possible.
            e.DragEffects = DragDropEffects.None;

            if (e.DataTransfer?.Contains(DataFormat.File) == true)
            {
                // The extension is the text after the last dot, lowercased: "Photo.PNG" gives
                // "png". A name with no dot yields the whole name, which matches none of the four
                // extensions.
                var extension = e
                                ?.DataTransfer?.TryGetFile()
                                ?.Name
                                ?.Split(".")
                                ?.LastOrDefault()
                                ?.ToLower();

                if (extension == "jpg" || extension == "jpeg" || extension == "bmp" || extension == "png")
                {
                    e.DragEffects = DragDropEffects.Copy;
                }
            }
        }

        private void OnDrop(object? sender, DragEventArgs e)
        {
            // The drop path does not check the extension again; ProcessImage rejects files that
            // SkiaSharp cannot decode.
            if (e.DataTransfer.Contains(DataFormat.File))
            {
                try
                {
                    // TryGetLocalPath can give null for a non-local item, and File.Exists returns
                    // false for null, so ProcessImage then does nothing.
                    var filename = e.DataTransfer?.TryGetFile()?.TryGetLocalPath();
                    ProcessImage(filename);
                }
                catch (Exception)
                {
                }
            }
        }

        private void ProcessImage(string filename)
        {
            // Rejects the request while another conversion is running or when the path does not
            // point to an existing file.
            if (_processing || !File.Exists(filename))
            {
                return;
            }

            _processing = true;

            Task.Run(() =>
            {
                try
                {
                    using var input = SKBitmap.Decode(filename);
                    string base64 = null;

                    // An undecodable or empty image clears the flag and leaves ImageBase64
                    // unchanged.
                    if (input == null || input.Width == 0 || input.Height == 0)
                    {
                        _processing = false;
                        return;
                    }

                    var maxWidth = 3840;
                    var maxHeight = 2160;

                    if (input.Width > maxWidth || input.Height > maxHeight)
                    {
                        // Scales by the smaller ratio so both limits hold. Example: 5000x2000
                        // gives ratioX 0.768 and ratioY 1.08, so the ratio is 0.768 and the result
                        // is 3840x1536.
                        var ratioX = (double)maxWidth / input.Width;
                        var ratioY = (double)maxHeight / input.Height;
                        var ratio = Math.Min(ratioX, ratioY);

                        var width = (int)(input.Width * ratio);
                        var height = (int)(input.Height * ratio);

                        using var resized = input.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKCubicResampler.Mitchell));

                        // Both branches encode JPEG at quality 80, so even images already within
                        // the limits are re-encoded and lose any alpha channel.
                        using var encoded = resized.Encode(SKEncodedImageFormat.Jpeg, 80);

                        base64 = Convert.ToBase64String(encoded.ToArray());
                    }
                    else
                    {
                        using var encoded = input.Encode(SKEncodedImageFormat.Jpeg, 80);

                        base64 = Convert.ToBase64String(encoded.ToArray());
                    }

                    // The property is set on the UI thread, and the flag is cleared only after the
                    // value is assigned, so no second request can start in between.
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        ImageBase64 = base64;
                        _processing = false;
                    });
                }
                catch (Exception)
                {
                    // Any decode, resize or encode failure lands here and releases the flag
                    // without changing the image.
                    _processing = false;
                }
            });
        }

        /// <summary>
        /// An async void event handler that swallows all exceptions. StorageProvider is null when
        /// the control has no top level, and in that case nothing happens.
        /// </summary>
        private async void OnTapped(object? sender, TappedEventArgs? e)
        {
            try
            {
                var storage = TopLevel.GetTopLevel(this)?.StorageProvider;

                if (storage != null)
                {
                    var result = await storage.OpenFilePickerAsync(new FilePickerOpenOptions
                    {
                        Title = Localizer.Get("WallPaper_ChooseImage"),
                        FileTypeFilter = [FilePickerFileTypes.ImageAll],
                        AllowMultiple = false
                    });

                    // Cancelling the picker gives no single result, so only one chosen file
                    // proceeds to conversion.
                    if (result != null && result.Count == 1)
                    {
                        var filename = result[0].TryGetLocalPath();
                        ProcessImage(filename);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
