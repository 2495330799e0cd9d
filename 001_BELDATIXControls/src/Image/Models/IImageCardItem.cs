/*
 * Exposes a read-only Avalonia bitmap for an image card, which may be null.
 */
using Avalonia.Media.Imaging;

namespace BELDATIX.Controls.Image.Models;

public interface IImageCardItem
{
    Bitmap? SourceBitmap { get; }
}
