/*
 * Turns a file path into a 48×48 PNG thumbnail, returned as a Base64 string or, through
 * GetBitmapFromPath, as an Avalonia bitmap. GetThumbnail picks the route from the path: macOS .app
 * bundles, Windows .exe files, .icns images, and any other file as a plain image. The native
 * routes fill an SKBitmap from the operating system's pixels and then call CreateResizedThumbnail,
 * which does the shared resizing and PNG encoding. No state is kept between calls, and every
 * failure ends in a null result rather than an exception reaching the caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace BELDATIX.Controls.Composed.GameProfile {
    /// <summary>
    /// Stateless helper; all members are static and take everything they need as parameters.
    /// </summary>
    public static class GameLinkThumbnailHelper
    {
        /// <summary>
        /// Returns null for a null or empty path, for a path that doesn't exist, for a directory
        /// that isn't a macOS .app, and whenever a conversion step fails or throws.
        /// </summary>
        public static string GetThumbnail(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            try
            {
                // The extension is lowercased so that "Foo.EXE" and "foo.exe" both reach
                // GetExecutableIcon.
                string ext = Path.GetExtension(path).ToLower();
                // Directories are checked first because a macOS application is a folder; a file
                // that happens to end in .app falls through to the image branch.
                if (Directory.Exists(path))
                {
                    if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX) && ext == ".app")
                    {
                        return GetMacAppIcon(path);
                    }
                    return null; // Not an app, or not on Mac
                }
                else if (File.Exists(path))
                {
                    // Any extension other than .exe or .icns is tried as an image, so an
                    // undecodable file (a text file, say) yields null from SKBitmap.Decode rather
                    // than an error.
                    return ext switch
                    {
                        ".exe" => GetExecutableIcon(path),
                        ".icns" => GetIcnsIcon(path),
                        _ => GetImageIcon(path),
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch, including the native ones, are logged and swallowed,
                // so the method falls through to return null.
                Console.WriteLine($"Error generating thumbnail for {path}: {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// Decodes the file with Skia and hands the pixels to CreateResizedThumbnail; the decoded
        /// bitmap is disposed once the Base64 string exists.
        /// </summary>
        public static string GetImageIcon(string path)
        {
            using var original = SKBitmap.Decode(path);
            if (original == null)
            {
                return null;
            }
            return CreateResizedThumbnail(original);
        }

        /// <summary>
        /// Produces a Base64 PNG of exactly 48×48 pixels; the caller keeps ownership of original
        /// and must dispose it.
        /// </summary>
        public static string CreateResizedThumbnail(SKBitmap original)
        {
            try
            {
                byte[] data = null;

                // If already 48x48, encode directly without resizing
                if (original.Width == 48 && original.Height == 48)
                {
                    // A bitmap that is already 48×48 is encoded as it is, which skips a resampling
                    // pass that could only blur it.
                    using var image = SKImage.FromBitmap(original);
                    using var encodedData = image.Encode(SKEncodedImageFormat.Png, 100);
                    if (encodedData == null)
                        return null;
                    data = encodedData.ToArray();
                }
                else
                {
                    var imageInfo = new SKImageInfo(48, 48);
                    // The target is a fixed 48×48 with no aspect-ratio handling, so a 256×128
                    // source is squashed to 48×48 rather than letterboxed.
                    using var resized = original.Resize(imageInfo, new SKSamplingOptions(SKCubicResampler.Mitchell));
                    if (resized == null)
                        return null;
                    using var resizedImage = SKImage.FromBitmap(resized);
                    using var encoded = resizedImage.Encode(SKEncodedImageFormat.Png, 100);
                    if (encoded == null)
                        return null;
                    data = encoded.ToArray();
                }

                // Base64 lets the PNG bytes be stored or passed around as ordinary text; an
                // encoder failure returns null before this step.
                return Convert.ToBase64String(data);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Like GetImageIcon, but the 48×48 PNG is wrapped in an Avalonia bitmap for direct display
        /// instead of being turned into text.
        /// </summary>
        public static Avalonia.Media.Imaging.Bitmap GetBitmapFromPath(string path)
        {
            try
            {
                using var original = SKBitmap.Decode(path);
                if (original == null) return null;

                // Unlike CreateResizedThumbnail there is no 48×48 shortcut, so even an image of
                // that size is resampled.
                var imageInfo = new SKImageInfo(48, 48);
                using var resized = original.Resize(imageInfo, new SKSamplingOptions(SKCubicResampler.Mitchell));
                if (resized == null) return null;

                using var image = SKImage.FromBitmap(resized);
                using var data = image.Encode(SKEncodedImageFormat.Png, 100);
                if (data == null) return null;

                return new Avalonia.Media.Imaging.Bitmap(data.AsStream());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Windows-only branch: extracts the first icon from the executable at 48×48 and converts
        /// it to a thumbnail, returning null on other systems.
        /// </summary>
        private static string GetExecutableIcon(string path)
        {
            // Check if running on Windows, return null if not
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return null;
            }

            var iconArray = new IntPtr[1];
            var iconIdArray = new uint[1];

            // Asks for one icon, starting at index 0, at 48×48; the handle lands in iconArray[0]
            // and the count comes back in result.
            uint result = Commons.NativeWin32APIs.PrivateExtractIcons(
                path,
                0,
                48,
                48,
                iconArray,
                iconIdArray,
                1,
                0);

            // A zero count or a null handle both mean the file carries no usable icon.
            if (result == 0 || iconArray[0] == IntPtr.Zero)
            {
                return null; // No icons extracted
            }

            SKBitmap bitmap = null;
            try
            {
                bitmap = BitmapToSKBitmap(iconArray[0]);
                if (bitmap != null)
                {
                    return CreateResizedThumbnail(bitmap);
                }
            }
            finally
            {
                // The SKBitmap is disposed whether or not encoding succeeds;
                // CreateResizedThumbnail has already copied out what it needs.
                bitmap?.Dispose();
            }

            return null;
        }
        /// <summary>
        /// Reports whether any pixel in the locked bits has a non-zero alpha byte, returning on the
        /// first one found.
        /// </summary>
        private static unsafe bool BitmapHasAlpha(Commons.NativeWin32APIs.BitmapData bmpData)
        {
            bool hasAlpha = false;

            for (int y = 0; y < bmpData.Height; ++y)
            {
                // Scan0 plus y times Stride gives the start of row y; with a negative stride the
                // rows are walked backwards from Scan0.
                var pixels = (byte*)bmpData.Scan0.ToPointer() + (y * bmpData.Stride);
                // Reads bytes 3, 7, 11, …, the fourth byte of each 4-byte pixel; for a 48-pixel
                // row with stride 192 that is 48 alpha bytes per row.
                for (int x = 3; x < Math.Abs(bmpData.Stride); x += 4)
                {
                    if (*(pixels + x) != 0)
                        return true;
                }
            }

            // Reached only when every alpha byte is zero, so the result here is always false.
            return hasAlpha;
        }

        /// <summary>
        /// Copies locked GDI+ pixel rows into a new Bgra8888 premultiplied SKBitmap; the caller
        /// owns the result and must keep the bits locked until this returns.
        /// </summary>
        private static unsafe SKBitmap BitmapDataToSKBitmap(Commons.NativeWin32APIs.BitmapData data)
        {
            // Math.Abs guards the size against negative values; the row direction still follows
            // the signed stride below.
            int width = Math.Abs(data.Width);
            int height = Math.Abs(data.Height);

            // Create SKBitmap with correct dimensions and color type
            var skBitmap = new SKBitmap(width, height, SKColorType.Bgra8888, SKAlphaType.Premul);

            // The two strides can differ because each side may pad its rows, so the offsets
            // advance separately instead of using one flat copy.
            int sourceStride = data.Stride;
            int destinationStride = skBitmap.RowBytes; // Row bytes for destination
            int sourcePixelOffset = 0; // Offset in source pixel data
            int destinationPixelOffset = 0; // Offset in destination pixel data

            var scan0 = data.Scan0; // Pointer to source pixel data
            var pixels = skBitmap.GetPixels(); // Pointer to destination pixel data

            // Copy row by row to handle stride differences
            for (int y = 0; y < height; y++)
            {
                // Calculate the source and destination addresses
                IntPtr sourceRow, destinationRow;
                // The pointer arithmetic goes through Int32 or Int64 to match the platform pointer
                // size.
                if (IntPtr.Size == 4)
                {
                    // 32-bit platform
                    sourceRow = new IntPtr(scan0.ToInt32() + sourcePixelOffset);
                    destinationRow = new IntPtr(pixels.ToInt32() + destinationPixelOffset);
                }
                else
                {
                    // 64-bit platform
                    sourceRow = new IntPtr(scan0.ToInt64() + sourcePixelOffset);
                    // Each pass copies RowBytes bytes, which is one full destination row, from the
                    // current source row.
                    destinationRow = new IntPtr(pixels.ToInt64() + destinationPixelOffset);
                }

                // Copy the row
                Buffer.MemoryCopy(sourceRow.ToPointer(), destinationRow.ToPointer(), skBitmap.RowBytes, skBitmap.RowBytes);

                // Update offsets for next row
                sourcePixelOffset += sourceStride;
                // For a 48-pixel-wide icon with a 192-byte source stride, rows start at source
                // offsets 0, 192, 384 and so on.
                destinationPixelOffset += destinationStride;
            }

            return skBitmap; // Return the created SKBitmap
        }

        /// <summary>
        /// Converts an icon handle into an SKBitmap, copying the colour pixels directly if they
        /// carry real alpha and otherwise re-rendering the icon through GDI+ so its mask turns into
        /// transparency.
        /// </summary>
        private static SKBitmap BitmapToSKBitmap(IntPtr hIcon)
        {
            // These handles are declared before the try so that the finally block can release
            // whatever was created before an early return.
            IntPtr bitmap = IntPtr.Zero;
            IntPtr originalGraphics = IntPtr.Zero;
            IntPtr iAttributes = IntPtr.Zero;
            Commons.NativeWin32APIs.BitmapData bits;

            // Get icon info
            if (!Commons.NativeWin32APIs.GetIconInfo(hIcon, out var iconInfo))
            {
                return null; // Failed to get icon info
            }

            // Select appropriate bitmap handle
            IntPtr bitmapHandle = iconInfo.hbmColor != IntPtr.Zero ? iconInfo.hbmColor : iconInfo.hbmMask;

            // Every exit path, whether null or a bitmap, passes through the finally that deletes
            // the icon's colour and mask bitmaps.
            try
            {
                // GDI+ has to be started before any of the Gdip calls below.
                Commons.NativeWin32APIs.InitializeGdiPlus();
                // Get bitmap info
                var bmp = new Commons.NativeWin32APIs.BITMAP();
                // The BITMAP structure supplies the width and height used for every rectangle and
                // buffer that follows.
                if (!Commons.NativeWin32APIs.GetObject(bitmapHandle, Marshal.SizeOf<Commons.NativeWin32APIs.BITMAP>(), ref bmp))
                {
                    return null; // Failed to get bitmap info
                }

                // Convert bitmap handle to bitmap object
                if (Commons.NativeWin32APIs.GdipCreateBitmapFromHBITMAP(bitmapHandle, IntPtr.Zero, out bitmap) != 0)
                {
                    return null; // Failed to create GDI+ bitmap
                }

                // Covers the whole icon bitmap, for example 0,0 to 48,48 for an icon extracted at
                // 48×48.
                var rect = new Commons.NativeWin32APIs.RECT { Left = 0, Top = 0, Right = bmp.bmWidth, Bottom = bmp.bmHeight };

                Commons.NativeWin32APIs.GdipBitmapLockBits(bitmap, ref rect, 1, 0x00022009, out bits);

                // If any alpha byte is non-zero, the colour bitmap already carries transparency
                // and its pixels can be copied as they are.
                if (BitmapHasAlpha(bits))
                {
                    try
                    {
                        return BitmapDataToSKBitmap(bits);
                    }
                    finally
                    {
                        Commons.NativeWin32APIs.GdipBitmapUnlockBits(bitmap, ref bits);
                    }
                }

                // Otherwise the alpha-less lock is undone and the GDI+ bitmap released before the
                // icon is rebuilt from the handle itself.
                if (bitmap != IntPtr.Zero)
                {
                    Commons.NativeWin32APIs.GdipBitmapUnlockBits(bitmap, ref bits);
                    Commons.NativeWin32APIs.GdipDisposeImage(bitmap);
                    bitmap = IntPtr.Zero;
                }

                // This GDI+ bitmap is built from the icon handle, so it includes the icon's mask
                // and not just its colour bitmap.
                if (Commons.NativeWin32APIs.GdipCreateBitmapFromHICON(hIcon, out bitmap) != 0)
                {
                    return null; // Failed to create GDI+ bitmap from HICON
                }

                // The icon is first drawn at full size onto an intermediate surface of the same
                // dimensions.
                Commons.NativeWin32APIs.GdipCreateBitmapFromScan0(bmp.bmWidth, bmp.bmHeight, 0, 0x00026200A, IntPtr.Zero, out var dummyBitmap);
                Commons.NativeWin32APIs.GdipGetImageGraphicsContext(dummyBitmap, out originalGraphics);
                Commons.NativeWin32APIs.GdipDrawImageRectI(originalGraphics, bitmap, 0, 0, bmp.bmWidth, bmp.bmHeight);
                Commons.NativeWin32APIs.GdipDeleteGraphics(originalGraphics);
                originalGraphics = IntPtr.Zero;

                // The key and value are the same colour, so the colour key matches exactly that
                // one colour.
                uint transparentKey = 0xff0d0b0c, transparentValue = 0xff0d0b0c;
                Commons.NativeWin32APIs.GdipCreateBitmapFromScan0(bmp.bmWidth, bmp.bmHeight, 0, 0x00026200A, IntPtr.Zero, out var tempBitmap);
                Commons.NativeWin32APIs.GdipGetImageGraphicsContext(tempBitmap, out originalGraphics);
                // The target surface is cleared to zero so that pixels skipped by the colour key
                // stay transparent.
                Commons.NativeWin32APIs.GdipGraphicsClear(originalGraphics, 0);
                Commons.NativeWin32APIs.GdipCreateImageAttributes(out iAttributes);
                // With these attributes, pixels of exactly the key colour are left undrawn when
                // the intermediate image is copied.
                Commons.NativeWin32APIs.GdipSetImageAttributesColorKeys(iAttributes, 0, 1, transparentKey, transparentValue);
                // Copies the intermediate image onto the cleared surface pixel for pixel, applying
                // the colour key.
                Commons.NativeWin32APIs.GdipDrawImageRectRectI(
                    originalGraphics, dummyBitmap,
                    0, 0, bmp.bmWidth, bmp.bmHeight,
                    0, 0, bmp.bmWidth, bmp.bmHeight,
                    2, iAttributes,
                    IntPtr.Zero, IntPtr.Zero);
                Commons.NativeWin32APIs.GdipDisposeImageAttributes(iAttributes);
                Commons.NativeWin32APIs.GdipDeleteGraphics(originalGraphics);
                Commons.NativeWin32APIs.GdipDisposeImage(dummyBitmap);
                // The final surface is locked in the same format it was created with, copied into
                // Skia, and unlocked even if the copy throws.
                try
                {
                    bits = new Commons.NativeWin32APIs.BitmapData();

                    Commons.NativeWin32APIs.GdipBitmapLockBits(tempBitmap, ref rect, 1, 0x00026200A, out bits);
                    return BitmapDataToSKBitmap(bits);
                }
                finally
                {
                    Commons.NativeWin32APIs.GdipBitmapUnlockBits(tempBitmap, ref bits);
                }
            }
            finally
            {
                // Cleanup resources
                if (bitmap != IntPtr.Zero)
                {
                    Commons.NativeWin32APIs.GdipDisposeImage(bitmap);
                }

                // GetIconInfo hands over new colour and mask bitmaps that the caller must delete;
                // this runs on every exit after that call succeeds.
                if (iconInfo.hbmColor != IntPtr.Zero)
                {
                    Commons.NativeWin32APIs.DeleteObject(iconInfo.hbmColor);
                    iconInfo.hbmColor = IntPtr.Zero;
                }

                if (iconInfo.hbmMask != IntPtr.Zero)
                {
                    Commons.NativeWin32APIs.DeleteObject(iconInfo.hbmMask);
                    iconInfo.hbmMask = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// macOS-only: asks the shared workspace for the bundle's icon, draws it into an RGBA
        /// buffer and reduces it to a 48×48 thumbnail.
        /// </summary>
        private static string GetMacAppIcon(string appPath)
        {
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
                return null;
            // Get NSWorkspace
            var nsWorkspaceClass = Commons.NativeMacOSAPIs.cls("NSWorkspace");
            var sharedWorkspaceSel = Commons.NativeMacOSAPIs.sel("sharedWorkspace");
            var workspace = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend(nsWorkspaceClass, sharedWorkspaceSel);
            
            // Create NSURL from path
            var nsUrl = ToNSURL(appPath);
            var pathSel = Commons.NativeMacOSAPIs.sel("path");
            // The path is routed through an NSURL and read back with path, so iconForFile:
            // receives an NSString.
            var nsPath = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend(nsUrl, pathSel);
            
            // Get icon
            var iconForFileSel = Commons.NativeMacOSAPIs.sel("iconForFile:");
            // A null icon object stops the method before any native buffer is allocated.
            var icon = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr(workspace, iconForFileSel, nsPath);
            if (icon == IntPtr.Zero) return null;
            
            // Get size
            var sizeSel = Commons.NativeMacOSAPIs.sel("size");
            var size = Commons.NativeMacOSAPIs.CGSize_objc_msgSend(icon, sizeSel);
            // The icon size is truncated to whole pixels, and a zero or negative size means there
            // is nothing to draw.
            int w = (int)size.Width;
            int h = (int)size.Height;
            if (w <= 0 || h <= 0) return null;
            
            // Create bitmap context
            int bytesPerRow = w * 4;
            // Four bytes per pixel; a 128×128 icon needs 512 bytes per row and 65,536 bytes in
            // all.
            IntPtr buffer = Marshal.AllocHGlobal(bytesPerRow * h);
            IntPtr colorSpace = Commons.NativeMacOSAPIs.CGColorSpaceCreateDeviceRGB();
            // The context draws straight into buffer, so after CGContextDrawImage the buffer holds
            // the icon's pixels.
            var context = Commons.NativeMacOSAPIs.CGBitmapContextCreate(
                buffer, w, h, 8, bytesPerRow, colorSpace,
                3073u
            );
            
            // Get CGImage
            var cgImageSel = Commons.NativeMacOSAPIs.sel("CGImageForProposedRect:context:hints:");
            // Null rect, context and hints let the icon choose its own representation for the
            // CGImage.
            var cgImage = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr(icon, cgImageSel, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (cgImage != IntPtr.Zero)
            {
                Commons.NativeMacOSAPIs.CGContextDrawImage(context, new Commons.NativeMacOSAPIs.CGRect(0, 0, w, h), cgImage);
            }
            
            // Create SKBitmap from buffer
            var skBitmap = new SKBitmap(new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Premul));
            // The SKBitmap reads straight from buffer, so the buffer must stay allocated until the
            // bitmap is disposed.
            skBitmap.SetPixels(buffer);
            
            // Cleanup
            Commons.NativeMacOSAPIs.CGContextRelease(context);
            Commons.NativeMacOSAPIs.CGColorSpaceRelease(colorSpace);
            
            // Resize and encode
            var result = CreateResizedThumbnail(skBitmap);
            // The order matters: encode first, then dispose the bitmap, then free the buffer it
            // points into.
            skBitmap.Dispose();
            Marshal.FreeHGlobal(buffer);
            return result;
        }
        /// <summary>
        /// Turns a filesystem path into an NSURL via fileURLWithPath:, first passing through an
        /// NSString.
        /// </summary>
        private static IntPtr ToNSURL(string path)
        {
            var nsString = ToNSString(path);
            var NSURL = Commons.NativeMacOSAPIs.cls("NSURL");
            var fileURLWithPath = Commons.NativeMacOSAPIs.sel("fileURLWithPath:");
            var url = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr(NSURL, fileURLWithPath, nsString);
            return url;
        }
        /// <summary>
        /// Copies the managed string into unmanaged memory, builds an NSString with
        /// stringWithUTF8String:, then frees the unmanaged copy.
        /// </summary>
        private static IntPtr ToNSString(string s)
        {
            var utf8 = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(s);
            var NSString = Commons.NativeMacOSAPIs.cls("NSString");
            var stringWithUTF8String = Commons.NativeMacOSAPIs.sel("stringWithUTF8String:");
            var result = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr(NSString, stringWithUTF8String, utf8);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(utf8);
            return result;
        }
        /// <summary>
        /// Loads an .icns file as an NSImage and follows the same draw, wrap and resize steps as
        /// GetMacAppIcon.
        /// </summary>
        private static string GetIcnsIcon(string path)
        {
            // Create NSImage
            var nsImageClass = Commons.NativeMacOSAPIs.cls("NSImage");
            var allocSel = Commons.NativeMacOSAPIs.sel("alloc");
            // alloc followed by initWithContentsOfFile: yields an image this method owns, which is
            // why it sends release at the end.
            var image = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend(nsImageClass, allocSel);
            var initWithContentsOfFileSel = Commons.NativeMacOSAPIs.sel("initWithContentsOfFile:");
            var nsPath = ToNSString(path);
            image = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr(image, initWithContentsOfFileSel, nsPath);
            // A zero result from the initialiser means the file could not be loaded as an image.
            if (image == IntPtr.Zero) return null;
            
            // Get size
            var sizeSel = Commons.NativeMacOSAPIs.sel("size");
            var size = Commons.NativeMacOSAPIs.CGSize_objc_msgSend(image, sizeSel);
            int w = (int)size.Width;
            int h = (int)size.Height;
            if (w <= 0 || h <= 0) return null;
            
            // Create bitmap context
            int bytesPerRow = w * 4;
            // Buffer size follows the same rule as in GetMacAppIcon: width × 4 bytes per row,
            // times the height.
            IntPtr buffer = Marshal.AllocHGlobal(bytesPerRow * h);
            IntPtr colorSpace = Commons.NativeMacOSAPIs.CGColorSpaceCreateDeviceRGB();
            var context = Commons.NativeMacOSAPIs.CGBitmapContextCreate(
                buffer, w, h, 8, bytesPerRow, colorSpace,
                3073u
            );
            
            // Get CGImage
            var cgImageSel = Commons.NativeMacOSAPIs.sel("CGImageForProposedRect:context:hints:");
            var cgImage = Commons.NativeMacOSAPIs.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr(image, cgImageSel, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            Commons.NativeMacOSAPIs.CGContextDrawImage(context, new Commons.NativeMacOSAPIs.CGRect(0, 0, w, h), cgImage);
            // This bitmap reads from buffer without copying, so the buffer must outlive it.
            SKBitmap @as = new SKBitmap(new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Premul));
            @as.SetPixels(buffer);
            
            // Cleanup
            Commons.NativeMacOSAPIs.CGContextRelease(context);
            Commons.NativeMacOSAPIs.CGColorSpaceRelease(colorSpace);
            // Releases the NSImage created by alloc and init; the Skia bitmap no longer depends on
            // it once the pixels are drawn.
            Commons.NativeMacOSAPIs.objc_msgSend(image, Commons.NativeMacOSAPIs.sel("release"));
            
            // Resize and encode
            var result = CreateResizedThumbnail(@as);
            // Disposes the bitmap before freeing the buffer it reads from, just as GetMacAppIcon
            // does.
            @as.Dispose();
            Marshal.FreeHGlobal(buffer);
            return result;
        }

        /// <summary>
        /// Encodes a bitmap to a Base64 PNG at its existing size, with no resizing, and returns
        /// null on any failure.
        /// </summary>
        private static string BitmapToBase64(SKBitmap bitmap)
        {
            try
            {
                using var image = SKImage.FromBitmap(bitmap);
                using var data = image.Encode(SKEncodedImageFormat.Png, 100);
                if (data == null) return null;
                return Convert.ToBase64String(data.ToArray());
            }
            catch
            {
                return null;
            }
        }
    }
}
