/*
 * Shows library controls in headless Avalonia windows and checks template application, layout,
 * logged errors and a few interactions. Most tests make a control a window's content, show the
 * window, drain the dispatcher and force layout before asserting. They close the window in
 * finally, so later tests start with no window left open. The template theory swaps the global
 * Logger.Sink for a collector and restores the previous sink afterwards. Two context-menu tests
 * read a private _contextMenu field by reflection, so renaming that field breaks them at run time.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Logging;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Composed;
using BELDATIX.Controls.Composed.GameProfile;
using BELDATIX.Controls.Previews;
using BELDATIX.Controls.Previews.Models;
using CommunityToolkit.Mvvm.Input;
using ColorSlider = BELDATIX.Controls.Sliders.ColorSlider;
using Slider = BELDATIX.Controls.Sliders.Slider;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The templated controls of part 001 that the views of part 002 use, shown in a window under the
/// App's styles: each gets its template (or its own content) without a resource or XAML error.
/// </summary>
public class ControlTests
{
    /// <summary>
    /// Records each message it receives as text, naming the area and the source's type, so a test
    /// can assert that nothing failed while templates and resources were resolved.
    /// </summary>
    private sealed class ErrorSink : ILogSink
    {
        public readonly List<string> Errors = [];
        /// <summary>
        /// Only Error and Fatal levels are admitted; warnings and lower never reach the list.
        /// </summary>
        public bool IsEnabled(LogEventLevel level, string area) => level >= LogEventLevel.Error;
        public void Log(LogEventLevel level, string area, object? source, string messageTemplate) =>
            Errors.Add($"{area} {source?.GetType().Name}: {messageTemplate}");
        public void Log(LogEventLevel level, string area, object? source, string messageTemplate, params object?[] propertyValues) =>
            Errors.Add($"{area} {source?.GetType().Name}: {messageTemplate} {string.Join(", ", propertyValues)}");
    }

    /// <summary>
    /// Names rather than control instances are the theory data, so each case builds a fresh
    /// control; each name must match an arm in Create.
    /// </summary>
    public static TheoryData<string> Controls => ["Slider", "ColorSlider", "Navigation", "LightsPreviewControl", "KeysPreviewControl", "CalibrationPreviewControl"];

    /// <summary>
    /// Any name not listed, CalibrationPreviewControl included, falls to the default arm, so a new
    /// entry in Controls needs its own arm here.
    /// </summary>
    private static Control Create(string name) => name switch
    {
        "Slider" => new Slider { Minimum = 0, Maximum = 100, Value = 40 },
        "ColorSlider" => new ColorSlider { Minimum = 0, Maximum = 360, Value = 120 },
        "Navigation" => new Navigation(),
        "LightsPreviewControl" => new BELDATIX.Controls.Previews.ClutchTachi.LightsPreviewControl(),
        "KeysPreviewControl" => new KeysPreviewControl(),
        _ => new CalibrationPreviewControl(),
    };

    [AvaloniaTheory]
    [MemberData(nameof(Controls))]
    public void Control_AppliesItsTemplateInAWindow_WithoutAnError(string name)
    {
        var sink = new ErrorSink();
        // The sink is global, so the previous one is kept and put back in finally, even when an
        // assertion fails.
        var previous = Logger.Sink;
        Logger.Sink = sink;
        var control = Create(name);
        TemplateAppliedEventArgs? applied = null;
        // The handler is attached before the window is shown, so it is in place when the template
        // is applied during the first layout.
        if (control is TemplatedControl templated)
            templated.TemplateApplied += (_, e) => applied = e;
        var window = new Window { Width = 800, Height = 600, Content = control };
        try
        {
            window.Show();
            // RunJobs drains the queued dispatcher work, and UpdateLayout then runs measure and
            // arrange synchronously, so the checks see a finished layout.
            Dispatcher.UIThread.RunJobs();
            window.UpdateLayout();

            // Range controls must have a Track named PART_Track in their template, while other
            // templated controls only need to have applied one. A UserControl has no template and
            // is checked only through its visual children below.
            if (control is RangeBase)
                Assert.NotNull(applied?.NameScope.Find<Track>("PART_Track"));
            else if (control is TemplatedControl)
                Assert.NotNull(applied);
            Assert.True(control.IsMeasureValid);
            if (control is UserControl or TemplatedControl)
                Assert.NotEmpty(control.GetVisualChildren());
            // Any error logged during show or layout, such as a missing resource, fails the test,
            // and the collected messages show which one.
            Assert.Empty(sink.Errors);
        }
        finally
        {
            window.Close();
            Logger.Sink = previous;
        }
    }

    [AvaloniaFact]
    public void WallPaperPanel_LaidOutSmallerThanItsMargins_IsShownWithoutAnError()
    {
        // The panel gets a size below what its margins take and must still be shown without an
        // error at exactly the requested width.
        var panel = new WallPaperPanel { Width = 10, Height = 10 };
        var window = new Window { Width = 800, Height = 600, Content = panel };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            window.UpdateLayout();

            Assert.Equal(10, panel.Bounds.Width);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void ColorPicker_AfterAHexCodeWithATypo_StillTakesANewColor()
    {
        var picker = new ColorPicker();

        // G is not a hex digit, so this code cannot be parsed; setting a colour afterwards must
        // still update HexColor.
        picker.HexColor = "FF80G0";
        picker.Color = new ColorItem(Color.FromRgb(255, 128, 0));

        // 255, 128 and 0 give FF, 80 and 00, written in uppercase with no hash and no alpha.
        Assert.Equal("FF8000", picker.HexColor);
    }

    [AvaloniaFact]
    public void GameLinkPanel_ShownAgain_StillReportsALinkedGame()
    {
        var links = new ObservableCollection<GameLinkItem>();
        int reported = 0;
        // The command counts how often the panel reports a change to its links.
        var panel = new GameLinkPanel { GameLinks = links, GameLinksChangedCommand = new RelayCommand<object?>(_ => reported++) };
        var window = new Window { Width = 800, Height = 600, Content = panel };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            // Clearing and restoring the content detaches the panel from the visual tree and
            // attaches it again; the panel must still follow changes to the collection afterwards.
            window.Content = null;
            Dispatcher.UIThread.RunJobs();
            window.Content = panel;
            Dispatcher.UIThread.RunJobs();

            links.Add(new GameLinkItem { Name = "Game", Path = "/games/game" });

            // Exactly one report: zero means the handler was lost on detach, and two means it was
            // attached twice.
            Assert.Equal(1, reported);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void GameLinkPanel_RightClickOnAGame_OpensAMenuWhoseIconsTakeTheThemeCss()
    {
        var item = new GameLinkItem { Name = "Game", Path = "/games/game" };
        var panel = new GameLinkPanel { GameLinks = new ObservableCollection<GameLinkItem> { item } };
        var window = new Window { Width = 800, Height = 600, Content = panel };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            // The first visible, laid-out Grid bound to the item is taken as the game's row;
            // hidden or zero-width copies are skipped.
            var game = panel.GetVisualDescendants().OfType<Grid>().First(g => g.DataContext == item && g.IsVisible && g.Bounds.Width > 0);
            // The centre of the grid is converted to window coordinates, which the headless mouse
            // methods expect.
            var centre = game.TranslatePoint(new Point(game.Bounds.Width / 2, game.Bounds.Height / 2), window)!.Value;
            window.MouseDown(centre, MouseButton.Right);
            window.MouseUp(centre, MouseButton.Right);
            Dispatcher.UIThread.RunJobs();

            // If the field is renamed, GetField returns null and the test throws before any
            // assertion.
            var menu = (ContextMenu)typeof(GameLinkPanel).GetField("_contextMenu", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(panel)!;
            Assert.True(menu.IsOpen);
            // The first item's icon must be an Svg whose Css equals the theme's
            // IconCssThemeDefault resource for the panel's current theme variant.
            var icon = (Avalonia.Svg.Svg)menu.Items.OfType<MenuItem>().First().Icon!;
            Assert.True(panel.TryFindResource("IconCssThemeDefault", panel.ActualThemeVariant, out var css));
            Assert.Equal(css, icon.GetValue(Avalonia.Svg.Svg.CssProperty));
            menu.Close();
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void HeaderedOverlay_HeaderEditedThenEscaped_KeepsTheHeaderItHadBefore()
    {
        var overlay = new BELDATIX.Controls.Containers.HeaderedOverlay { Header = "Preset 1" };
        var window = new Window { Width = 800, Height = 600, Content = overlay };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            var label = overlay.GetVisualDescendants().OfType<StackPanel>().Single(p => p.Name == "PART_HeaderLabel");
            // A double tap on the header label opens the text editor, which is then looked up by
            // name.
            label.RaiseEvent(new TappedEventArgs(InputElement.DoubleTappedEvent, null!));
            var editor = overlay.GetVisualDescendants().OfType<TextBox>().Single(t => t.Name == "PART_HeaderText");
            Dispatcher.UIThread.RunJobs();
            editor.Focus();
            editor.SelectAll();
            // The typed text replaces the selection, so the header would read Renamed if the edit
            // were committed.
            window.KeyTextInput("Renamed");
            // Escape must cancel the edit: the editor hides and Header keeps its value from before
            // the edit.
            window.KeyReleaseQwerty(PhysicalKey.Escape, RawInputModifiers.None);

            Assert.False(editor.IsVisible);
            Assert.Equal("Preset 1", overlay.Header);
        }
        finally
        {
            window.Close();
        }
    }

    /// <summary>
    /// Gives the preview a blank 200 by 100 bitmap holding the one given key and shows it as the
    /// window's content; the caller closes the window.
    /// </summary>
    private static KeysPreviewControl ShowKeysPreview(Window window, KeyElement key)
    {
        var config = new KeysPreviewConfig { Image = new WriteableBitmap(new PixelSize(200, 100), new Vector(96, 96), PixelFormat.Bgra8888, AlphaFormat.Premul) };
        config.KeyLayouts.Add(key);
        var control = new KeysPreviewControl { Config = config };
        window.Content = control;
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return control;
    }

    [AvaloniaFact]
    public void KeysPreview_AKeyWithNeitherIconNorName_IsDrawn()
    {
        var window = new Window { Width = 800, Height = 600 };
        try
        {
            // DisplayName is forced to null even though it is not nullable, and drawing must still
            // complete.
            ShowKeysPreview(window, new KeyElement { StartPosition = new Point(10, 10), Size = new Size(40, 30), DisplayName = null! });
            // Capturing the frame renders the window, so an exception while drawing the key fails
            // the test here.
            Assert.NotNull(window.CaptureRenderedFrame());
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void KeysPreview_RightClickOnAKey_OpensAMenuWhoseIconsTakeTheThemeCss()
    {
        var window = new Window { Width = 800, Height = 600 };
        try
        {
            // The key covers the whole image, which is centred in the control.
            var control = ShowKeysPreview(window, new KeyElement { Size = new Size(200, 100), DisplayName = "A" });
            // 400, 300 is the centre of the 800 by 600 window, which lies inside the centred image
            // and so on the key.
            window.MouseDown(new Point(400, 300), MouseButton.Right);
            window.MouseUp(new Point(400, 300), MouseButton.Right);
            Dispatcher.UIThread.RunJobs();

            var menu = (ContextMenu)typeof(KeysPreviewControl).GetField("_contextMenu", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(control)!;
            Assert.True(menu.IsOpen);
            // The second item is chosen by index, so reordering the menu changes which icon is
            // checked.
            var icon = (Avalonia.Svg.Svg)menu.Items.OfType<MenuItem>().ElementAt(1).Icon!;
            Assert.True(control.TryFindResource("IconCssThemeDefault", control.ActualThemeVariant, out var css));
            Assert.Equal(css, icon.GetValue(Avalonia.Svg.Svg.CssProperty));
            menu.Close();
        }
        finally
        {
            window.Close();
        }
    }
}
