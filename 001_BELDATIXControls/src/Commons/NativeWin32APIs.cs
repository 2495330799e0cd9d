/*
 * Declares native calls, the structs they fill and one piece of state, the GDI+ startup token.
 * Screen pixels can be read by taking a device context with GetDC, making a compatible memory DC
 * and bitmap, selecting the bitmap in, copying with BitBlt and reading rows out with GetDIBits,
 * then deleting the objects and releasing the DC. PrivateExtractIcons loads icons, and GetIconInfo
 * exposes their colour and mask bitmaps. The GDI+ functions need InitializeGdiPlus first; they
 * turn an HBITMAP, an HICON or raw pixel memory into GDI+ bitmaps that can be drawn, locked for
 * reading and disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// The Win32 GDI, User32 and GDI+ calls used for screen capture and program icons.
    /// </summary>
    internal static class NativeWin32APIs
    {
        public enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// The raster operation that copies source pixels unchanged, for BitBlt.
            /// </summary>
            SRCCOPY = 0x00CC0020,
        }

        /// <summary>
        /// Must match the native header byte for byte; a negative biHeight asks GetDIBits for
        /// top-down rows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
        }

        /// <summary>
        /// The header followed by room for one colour table entry; passed by ref so GetDIBits can
        /// also fill in the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;
            public uint bmiColors;
        }

        /// <summary>
        /// Filled by GetObject; bmBits is pointer-sized, so the struct size depends on process
        /// bitness.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAP
        {
            public int bmType;
            public int bmWidth;
            public int bmHeight;
            public int bmWidthBytes;
            public ushort bmPlanes;
            public ushort bmBitsPixel;
            public IntPtr bmBits;
        }

        /// <summary>
        /// fIcon uses the default bool marshalling, the 4-byte Win32 BOOL. GetIconInfo creates
        /// hbmMask and hbmColor, which the caller frees with DeleteObject.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ICONINFO
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// GDI+ BitmapData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BitmapData
        {
            public int Width;
            public int Height;
            /// <summary>
            /// The byte distance from one row to the next; it can exceed Width times the pixel size
            /// and is negative for bottom-up data.
            /// </summary>
            public int Stride;
            public int PixelFormat;
            /// <summary>
            /// Valid only until GdipBitmapUnlockBits.
            /// </summary>
            public IntPtr Scan0;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GdiplusStartupInput
        {
            /// <summary>
            /// Only the version is set; the zeroed fields mean no debug callback and GDI+ keeps its
            /// own background thread.
            /// </summary>
            public uint GdiplusVersion;
            public IntPtr DebugEventCallback;
            public int SuppressBackgroundThread;
            public int SuppressExternalCodecs;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint PrivateExtractIcons(string szFileName, int nIconIndex, int cxIcon, int cyIcon,
            IntPtr[] phicon, uint[] piconid, uint nIcons, uint flags);

        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1,
            TernaryRasterOperations rop);

        [DllImport("gdi32.dll")]
        public static extern int GetDIBits(IntPtr hdc, IntPtr hbm, uint start, uint cLines, IntPtr lpvBits,
            ref BITMAPINFO lpbmi, uint usage);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr ho);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool GetObject(IntPtr h, int c, ref BITMAP pv);

        [DllImport("gdiplus.dll")]
        private static extern int GdiplusStartup(out IntPtr token, ref GdiplusStartupInput input, IntPtr output);

        /// <summary>
        /// Zero until GdiplusStartup has filled it; a non-zero token tells InitializeGdiPlus that
        /// GDI+ is already running.
        /// </summary>
        private static IntPtr _gdiPlusToken;

        /// <summary>
        /// Starts GDI+ once per process; later calls do nothing.
        /// </summary>
        public static void InitializeGdiPlus()
        {
            if (_gdiPlusToken != IntPtr.Zero)
                return;
            var input = new GdiplusStartupInput { GdiplusVersion = 1 };
            GdiplusStartup(out _gdiPlusToken, ref input, IntPtr.Zero);
        }

        /// <summary>
        /// Each Gdip call returns a GDI+ Status, where 0 means success; bitmaps created here are
        /// freed with GdipDisposeImage.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipCreateBitmapFromHBITMAP(IntPtr hbm, IntPtr hpal, out IntPtr bitmap);

        [DllImport("gdiplus.dll")]
        public static extern int GdipCreateBitmapFromHICON(IntPtr hicon, out IntPtr bitmap);

        [DllImport("gdiplus.dll")]
        public static extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, IntPtr scan0,
            out IntPtr bitmap);

        /// <summary>
        /// Each successful lock is paired with GdipBitmapUnlockBits on the same bitmap with the
        /// same BitmapData.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipBitmapLockBits(IntPtr bitmap, ref RECT rect, int flags, int format,
            out BitmapData lockedBitmapData);

        [DllImport("gdiplus.dll")]
        public static extern int GdipBitmapUnlockBits(IntPtr bitmap, ref BitmapData lockedBitmapData);

        [DllImport("gdiplus.dll")]
        public static extern int GdipDisposeImage(IntPtr image);

        /// <summary>
        /// The Graphics draws into the image and is freed with GdipDeleteGraphics.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipGetImageGraphicsContext(IntPtr image, out IntPtr graphics);

        [DllImport("gdiplus.dll")]
        public static extern int GdipDrawImageRectI(IntPtr graphics, IntPtr image, int x, int y, int width, int height);

        [DllImport("gdiplus.dll")]
        public static extern int GdipDeleteGraphics(IntPtr graphics);

        [DllImport("gdiplus.dll")]
        public static extern int GdipGraphicsClear(IntPtr graphics, int color);

        [DllImport("gdiplus.dll")]
        public static extern int GdipCreateImageAttributes(out IntPtr imageattr);

        /// <summary>
        /// Draws that use these attributes make pixels with colours between colorLow and colorHigh
        /// transparent.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipSetImageAttributesColorKeys(IntPtr imageattr, int type, int enableFlag,
            uint colorLow, uint colorHigh);

        /// <summary>
        /// Scales a source rectangle into a destination rectangle; srcUnit is the source
        /// rectangle's unit and imageAttributes can carry the colour key.
        /// </summary>
        [DllImport("gdiplus.dll")]
        public static extern int GdipDrawImageRectRectI(IntPtr graphics, IntPtr image,
            int dstx, int dsty, int dstwidth, int dstheight,
            int srcx, int srcy, int srcwidth, int srcheight,
            int srcUnit, IntPtr imageAttributes, IntPtr callback, IntPtr callbackData);

        [DllImport("gdiplus.dll")]
        public static extern int GdipDisposeImageAttributes(IntPtr imageattr);
    }
}
