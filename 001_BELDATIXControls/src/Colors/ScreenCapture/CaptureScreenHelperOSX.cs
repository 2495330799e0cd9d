/*
 * Captures the macOS screen that holds a window as an Avalonia bitmap through CoreGraphics calls.
 * It records the ratio of captured pixels to screen bounds as ScreenScaling, which stays 1.0 until
 * a capture succeeds. SetWindowTopmost separately raises a window's level by sending an
 * Objective-C message.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using BELDATIX.Controls.Commons;
using System;
using static BELDATIX.Controls.Commons.NativeMacOSAPIs;



namespace BELDATIX.Controls.Colors.ScreenCapture
{
    public class CaptureScreenHelperOSX : ICaptureScreenHelper
    {
        public double ScreenScaling => _screenScaling;
        private double _screenScaling = 1.0;

        public static void SetWindowTopmost(Window window)
        {
            IntPtr setLevelSel = sel("setLevel:");
            // The level value 200 is sent as is to the window's native handle.
            Void_objc_msgSend_Int(window.TryGetPlatformHandle().Handle, setLevelSel, 200);
        }

        public Bitmap CaptureScreen(Window window)
        {
            try
            {
                var screen = window.Screens.ScreenFromWindow(window);
                PixelRect bounds = screen.Bounds;
                IntPtr imageRef = CGDisplayCreateImage(screen.TryGetPlatformHandle().Handle);
                if (imageRef == IntPtr.Zero)
                {
                    // A null image ends the capture with null; the error result is read and
                    // discarded.
                    CGGetLastError(); // access denied to al least record video 
                    return null;
                    
                }
                // Get image dimensions
                int width = (int)CGImageGetWidth(imageRef);
                int height = (int)CGImageGetHeight(imageRef);
                int bytesPerRow = (int)CGImageGetBytesPerRow(imageRef);
                // A 2880-pixel image over 1440-wide bounds gives a scaling of 2.0.
                this._screenScaling = width / (double)bounds.Width;
                // Get image data
                IntPtr dataProvider = CGImageGetDataProvider(imageRef);
                IntPtr dataRef = CGDataProviderCopyData(dataProvider);
                // Bytes point into dataRef's buffer, so the Bitmap is built before dataRef is
                // released.
                IntPtr bytes = CFDataGetBytePtr(dataRef);

                // Create Avalonia Bitmap
                var bitmap = new Bitmap(
                    PixelFormat.Bgra8888,
                    AlphaFormat.Premul,
                    bytes,
                    new PixelSize(width, height),
                    new Vector(96, 96),
                    bytesPerRow);

                // Cleanup
                CFRelease(dataRef);
                CFRelease(imageRef);
                return bitmap;
            }
            catch (Exception)
            {
                // Callers get null for any thrown failure, the same result as a denied capture.
                return null;
            }

        }

    }
}
