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
}
