/*
 * Declares native entry points as thin P/Invoke signatures over fixed framework paths, with no
 * managed logic except the CGRect constructor. Objective-C calls first get class and selector
 * handles through cls and sel (objc_getClass and sel_registerName), then send the message through
 * whichever objc_msgSend import fits its argument and return types. A Core Graphics image can be
 * read either through its data provider, copied into a CFData whose byte pointer is read, or by
 * drawing it into a bitmap context over a caller's buffer. Objects from Create and Copy calls
 * belong to the caller and are freed with the matching Release call.
 */
using System;
using System.Runtime.InteropServices;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// The Objective-C runtime, CoreGraphics and CoreFoundation calls used for screen capture,
    /// window level and application icons on macOS.
    /// </summary>
    internal static class NativeMacOSAPIs
    {
        private const string ObjC = "/usr/lib/libobjc.dylib";
        private const string CoreGraphics = "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";
        private const string CoreFoundation = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

        /// <summary>
        /// Two sequential doubles match CGSize, since CGFloat is a double on 64-bit macOS.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CGSize
        {
            public double Width;
            public double Height;
        }

        /// <summary>
        /// The X, Y, Width, Height order matches the native origin-then-size layout, so the struct
        /// can be passed by value to CGContextDrawImage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CGRect
        {
            public double X;
            public double Y;
            public double Width;
            public double Height;

            public CGRect(double x, double y, double width, double height)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }
        }

        [DllImport(ObjC, EntryPoint = "objc_getClass")]
        public static extern IntPtr cls(string name);

        [DllImport(ObjC, EntryPoint = "sel_registerName")]
        public static extern IntPtr sel(string name);

        /// <summary>
        /// objc_msgSend has no fixed signature; each import with this entry point gives it one
        /// concrete shape, which must match what the sent message takes and returns.
        /// </summary>
        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern void objc_msgSend(IntPtr receiver, IntPtr selector);

        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern void Void_objc_msgSend_Int(IntPtr receiver, IntPtr selector, int arg);

        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector);

        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern IntPtr IntPtr_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg);

        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr(IntPtr receiver, IntPtr selector,
            IntPtr arg1, IntPtr arg2, IntPtr arg3);

        [DllImport(ObjC, EntryPoint = "objc_msgSend")]
        public static extern CGSize CGSize_objc_msgSend(IntPtr receiver, IntPtr selector);

        [DllImport(CoreGraphics)]
        public static extern IntPtr CGDisplayCreateImage(IntPtr displayId);

        [DllImport(CoreGraphics)]
        public static extern int CGGetLastError();

        [DllImport(CoreGraphics)]
        public static extern nuint CGImageGetWidth(IntPtr image);

        [DllImport(CoreGraphics)]
        public static extern nuint CGImageGetHeight(IntPtr image);

        [DllImport(CoreGraphics)]
        public static extern nuint CGImageGetBytesPerRow(IntPtr image);

        [DllImport(CoreGraphics)]
        public static extern IntPtr CGImageGetDataProvider(IntPtr image);

        /// <summary>
        /// The CFData is a copy owned by the caller and released with CFRelease; the pointer from
        /// CFDataGetBytePtr is valid only while that CFData lives.
        /// </summary>
        [DllImport(CoreGraphics)]
        public static extern IntPtr CGDataProviderCopyData(IntPtr provider);

        [DllImport(CoreGraphics)]
        public static extern void CGImageRelease(IntPtr image);

        [DllImport(CoreGraphics)]
        public static extern IntPtr CGColorSpaceCreateDeviceRGB();

        [DllImport(CoreGraphics)]
        public static extern void CGColorSpaceRelease(IntPtr space);

        /// <summary>
        /// The buffer's pixel layout is set by bytesPerRow and bitmapInfo, and CGContextDrawImage
        /// converts the image into that layout.
        /// </summary>
        [DllImport(CoreGraphics)]
        public static extern IntPtr CGBitmapContextCreate(IntPtr data, nint width, nint height, nint bitsPerComponent,
            nint bytesPerRow, IntPtr space, uint bitmapInfo);

        [DllImport(CoreGraphics)]
        public static extern void CGContextDrawImage(IntPtr context, CGRect rect, IntPtr image);

        [DllImport(CoreGraphics)]
        public static extern void CGContextRelease(IntPtr context);

        [DllImport(CoreFoundation)]
        public static extern IntPtr CFDataGetBytePtr(IntPtr data);

        [DllImport(CoreFoundation)]
        public static extern void CFRelease(IntPtr cf);
    }
}
