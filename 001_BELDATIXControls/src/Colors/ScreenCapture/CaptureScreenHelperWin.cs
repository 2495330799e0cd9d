using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using BELDATIX.Controls.Commons;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace BELDATIX.Controls.Colors.ScreenCapture
{
    /// <summary>
    /// Captures the screen under a window with GDI calls, and takes the scaling from Avalonia's
    /// screen information.
    /// </summary>
    public class CaptureScreenHelperWin : ICaptureScreenHelper
    {
        private double _screenScaling = 1.0;
        public double ScreenScaling => _screenScaling;
        // bitmap returned by this function supports transparency by storing alpha information in the pixel data, not on file format (that is why we need PNG not bmp and jpg)
        // We don't use Avalonia capture screen because of major lags at saving bitmap to memory
        public Bitmap CaptureScreen(Window window)
        {
            try
            {
                var screen = window.Screens.ScreenFromWindow(window);
                PixelRect bounds = screen.Bounds;
                // Bounds are used as the pixel size of the capture, so the scaling is stored for
                // callers converting to or from logical units.
                _screenScaling = screen.Scaling;

                var screenDc = NativeWin32APIs.GetDC(IntPtr.Zero);
                var memoryDc = NativeWin32APIs.CreateCompatibleDC(screenDc);

                // Create the bitmap info header
                var bmpInfo = new NativeWin32APIs.BITMAPINFO();
                bmpInfo.bmiHeader.biSize = (uint)Marshal.SizeOf(typeof(NativeWin32APIs.BITMAPINFOHEADER));
                bmpInfo.bmiHeader.biWidth = bounds.Width;
                // A negative height asks GetDIBits for rows ordered top to bottom, which matches
                // the bitmap's layout.
                bmpInfo.bmiHeader.biHeight = -bounds.Height; // this is used instead of flipping it later by the ".Saturate().Flip()" method after capturing the screen
                bmpInfo.bmiHeader.biPlanes = 1;
                bmpInfo.bmiHeader.biBitCount = 32;
                bmpInfo.bmiHeader.biCompression = 0; // BI_RGB

                // Create compatible bitmap
                IntPtr bits = IntPtr.Zero;
                // The bitmap must be compatible with the screen DC so BitBlt can copy the screen
                // pixels into it.
                var hBitmap = NativeWin32APIs.CreateCompatibleBitmap(screenDc, bounds.Width, bounds.Height);
                var oldBitmap = NativeWin32APIs.SelectObject(memoryDc, hBitmap);

                // Copy the screen
                NativeWin32APIs.BitBlt(memoryDc, 0, 0, bounds.Width, bounds.Height, screenDc, bounds.X, bounds.Y, NativeWin32APIs.TernaryRasterOperations.SRCCOPY);

                // Allocate memory for the bitmap data
                int stride = bounds.Width * 4; // 4 bytes per pixel (BGRA)
                // The buffer holds width times 4 bytes per row for every row; a 1920x1080 screen
                // needs 8,294,400 bytes.
                bits = Marshal.AllocHGlobal(stride * bounds.Height);

                // Get the bitmap data
                NativeWin32APIs.GetDIBits(memoryDc, hBitmap, 0, (uint)bounds.Height, bits, ref bmpInfo, 0);
                
                // Create Avalonia Bitmap from the data
                var bitmap = new Bitmap(PixelFormat.Bgra8888, AlphaFormat.Premul, bits, bounds.Size, new Vector(96d, 96d), stride);
               
                // Clean up
                Marshal.FreeHGlobal(bits);                
                // The original bitmap is put back into the memory DC before the captured one is
                // deleted.
                NativeWin32APIs.SelectObject(memoryDc, oldBitmap);
                NativeWin32APIs.DeleteObject(hBitmap);
                NativeWin32APIs.DeleteDC(memoryDc);
                NativeWin32APIs.ReleaseDC(IntPtr.Zero, screenDc);
                return bitmap;

            }
            catch
            {
                // Any failure during capture returns null, so callers must handle a missing
                // bitmap.
                return null;
            }
        }
    }
}
