/*
 * Image card item that carries a settable Avalonia bitmap as its source.
 */
using BELDATIX.Controls.Image.Models;
using Avalonia.Media.Imaging;

namespace BELDATIX.ViewModels.Effects.Software;
public class AIImageCardItem : IImageCardItem
{
   public Bitmap SourceBitmap { get; set; }
}
