/*
 * Declares screen capture into a bitmap for a given window, plus the screen scaling.
 */
using Avalonia.Controls;
using Avalonia.Media.Imaging;

namespace BELDATIX.Controls.Colors.ScreenCapture
{
    public interface ICaptureScreenHelper
    {
        Bitmap CaptureScreen(Window window);

        double ScreenScaling { get; }
    }
}
