using System;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace BELDATIX.Controls.Commons
{
    /// <summary>
    /// Shared helpers for loading resources.
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Loads the bitmap at an avares:// (or other asset) URI; null when it cannot be loaded.
        /// </summary>
        public static Bitmap? GetBitmap(Uri uri)
        {
            try
            {
                using var stream = AssetLoader.Open(uri);
                return new Bitmap(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The extension form of <see cref="Extension.GetBitmap"/>, for callers that write uri.GetBitmap().
    /// </summary>
    public static class UriExtension
    {
        public static Bitmap? GetBitmap(this Uri uri) => Extension.GetBitmap(uri);
    }
}
