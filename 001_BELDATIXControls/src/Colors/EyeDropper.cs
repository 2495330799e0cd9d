using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using BELDATIX.Controls.Colors.ScreenCapture;

namespace BELDATIX.Controls.Colors;

/// <summary>
/// Picks a colour from the screen: the screen under the app window is captured and shown in a
/// full-screen window; a click takes the colour of the pixel under the pointer, Escape cancels.
/// </summary>
public class EyeDropper : Window
{
    private readonly TaskCompletionSource<Color?> _result = new();
    private readonly Avalonia.Controls.Image _image = new() { Stretch = Stretch.Fill };
    private Bitmap? _capture;

    public EyeDropper()
    {
        WindowDecorations = Avalonia.Controls.WindowDecorations.None;
        WindowState = WindowState.FullScreen;
        Topmost = true;
        ShowInTaskbar = false;
        Cursor = new Cursor(StandardCursorType.Cross);
        Content = _image;
    }

    /// <summary>
    /// The picked colour, or null when the pick is cancelled or the screen cannot be captured on
    /// this platform. root is the popup hosting the caller, if any; its owner window decides which
    /// screen is captured.
    /// </summary>
    public Task<Color?> PickColorAsync(PopupRoot? root)
    {
        var owner = root?.ParentTopLevel as Window
            ?? (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
        if (owner == null)
            return Task.FromResult<Color?>(null);

        ICaptureScreenHelper helper;
        try
        {
            helper = CaptureScreenHelper.CreateHelper();
        }
        catch (PlatformNotSupportedException)
        {
            return Task.FromResult<Color?>(null);
        }

        _capture = helper.CaptureScreen(owner);
        if (_capture == null)
            return Task.FromResult<Color?>(null);
        _image.Source = _capture;

        if (OperatingSystem.IsMacOS())
            Opened += (_, _) => CaptureScreenHelperOSX.SetWindowTopmost(this);
        Closed += (_, _) => _result.TrySetResult(null);
        Show();
        return _result.Task;
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        if (_capture == null)
            return;

        var position = e.GetPosition(_image);
        int x = (int)(position.X / Math.Max(_image.Bounds.Width, 1) * _capture.PixelSize.Width);
        int y = (int)(position.Y / Math.Max(_image.Bounds.Height, 1) * _capture.PixelSize.Height);
        x = Math.Clamp(x, 0, _capture.PixelSize.Width - 1);
        y = Math.Clamp(y, 0, _capture.PixelSize.Height - 1);

        // One BGRA pixel is copied out of the capture.
        var buffer = Marshal.AllocHGlobal(4);
        try
        {
            _capture.CopyPixels(new PixelRect(x, y, 1, 1), buffer, 4, 4);
            var bgra = new byte[4];
            Marshal.Copy(buffer, bgra, 0, 4);
            _result.TrySetResult(Color.FromArgb(255, bgra[2], bgra[1], bgra[0]));
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
        Close();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.Key == Key.Escape)
            Close();
    }
}
