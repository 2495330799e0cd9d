/*
 * Fits the window's client size to the screen it is on, and refits when the window moves to
 * another screen or the set of screens changes. PositionChanged and Screens.Changed both lead to
 * scaleWindowFromScreen; _initScaling and _lastScreen make moves within one screen skip the refit.
 * Closing hides the window instead, except while devices are updating. The first Show is skipped
 * when the process was started with "-b".
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Rendering.Composition.Animations;
using Avalonia.Threading;
using BELDATIX.Services;
using System;
using System.Numerics;

namespace BELDATIX.Views;

public partial class MainWindow : Window
{
    private Rect _previousBounds;
    private bool _isMaximized;
    const double MIN_SCALE = 0.75;
    private bool _inited = false;
    private bool _initScaling = false;
    private Screen _lastScreen;

    const double DEFAULT_WINDOW_WIDTH = 1600.0d;
    const double DEFAULT_WINDOW_HEIGHT = 900.0d;
    const double DEFAULT_WINDOW_MINWIDTH = 1280.0d;
    const double DEFAULT_WINDOW_MINHEIGHT = 720.0d;

    public MainWindow()
    {
        InitializeComponent();
        Screens.Changed += OnScreenChanged;
        PositionChanged += OnPositionChanged;
    }

    private void scaleWindowFromScreen(Screen screen)
    {
        // Defaults are restored on every call, so moving back to a larger screen gets the full
        // size again.
        Width = DEFAULT_WINDOW_WIDTH;
        Height = DEFAULT_WINDOW_HEIGHT;
        MinWidth = DEFAULT_WINDOW_MINWIDTH;
        MinHeight = DEFAULT_WINDOW_MINHEIGHT;
        
        if ((WindowState == WindowState.Normal) && screen != null)
        {
            // Sizes are divided by the screen's Scaling, e.g. at 1.5 the default 1600 x 900
            // becomes 1067 x 600, set as ClientSize unless the working area forces a smaller
            // value.
            var w = Math.Ceiling(this.Width / screen.Scaling);
            var h = Math.Ceiling(this.Height / screen.Scaling);
            
            var w2 = Math.Ceiling((double)screen.WorkingArea.Width / screen.Scaling);
            var h2 = Math.Ceiling((double)screen.WorkingArea.Height / screen.Scaling);

            // If the scaled width reaches the working width, it is capped at 1366 or 1280; below
            // 916 no branch applies and w stays as computed.
            if (w >= w2)
            {
                if (w2 > 1366.0d)
                {
                    w = 1366.0d;
                }
                else if (w2 >= 1280.0d)
                {
                    w = 1280.0d;
                }
                else if (w2 >= 916.0d)
                {
                    MinWidth = w2;
                    w = MinWidth;
                }
            }
            else if (MinWidth > w2)
            {
                if (w2 >= 916.0d)
                {
                    MinWidth = w2;
                    w = MinWidth;
                }
            }

            if (h >= h2)
            {
                if (h2 >= 768.0d)
                {
                    h = 768.0d;
                }
                else if (h2 >= 720.0d)
                {
                    h = 720.0d;
                }
                else
                {
                    // One unit under the working height, so the window fits even on very short
                    // screens.
                    MinHeight = h2 - 1.0d;
                    h = MinHeight;
                }

            }
            else if (MinHeight > h2)
            {
                MinHeight = h2;
                h = MinHeight;
            }

            this.ClientSize = new Size(w, h);
        }
    }
    private void OnPositionChanged(object? sender, EventArgs e)
    {
        Screen wsc = Screens.ScreenFromVisual(this);

        // After the first fit, later moves on the same screen do nothing.
        if (_initScaling && (wsc == _lastScreen))
        {
            return;
        }

        scaleWindowFromScreen(wsc);

        _initScaling = true;
        _lastScreen = wsc;
    }

    private void OnScreenChanged(object? sender, EventArgs e)
    {
        Screen wsc = Screens.ScreenFromVisual(this);
        scaleWindowFromScreen(wsc);
    }

    public override void Show()
    {
        if (!_inited)
        {
            _inited = true;

            var args = Environment.GetCommandLineArgs();

            // "-b" may appear anywhere in the arguments.
            var startMinimized = Array.IndexOf(args, "-b") > -1;

            // Only the first Show is suppressed; later calls display the window.
            if (startMinimized) return;
        }

        base.Show();
    }
    protected override void OnClosing(WindowClosingEventArgs e)
    {
        IAppState appState;
        try
        {
            appState = Splat.AppLocator.Current.GetService<IAppState>();
        }
        catch (Exception)
        {
            // If the lookup throws, the close is not cancelled and the window closes.
            return;
        }

        // From here the window never closes: it hides, or stays open while any device is updating.
        e.Cancel = true;
        if (appState != null)
        {
            // Check if any device is updating
            if (appState.UpdatingDevices.Count > 0)
            {
                return;
            }
        }

        this.Hide();
    }

    protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);

        var gip = Splat.AppLocator.Current.GetService<Platform.Services.Gamepad.IGIPService>();

        // Runs on every Loaded event; skipped when no service is registered.
        gip?.Start();
    }
}
