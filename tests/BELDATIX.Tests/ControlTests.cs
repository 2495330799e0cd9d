using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless.XUnit;
using Avalonia.Logging;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Composed;
using BELDATIX.Controls.Composed.GameProfile;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Controls.Previews;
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
    private sealed class ErrorSink : ILogSink
    {
        public readonly List<string> Errors = [];
        public bool IsEnabled(LogEventLevel level, string area) => level >= LogEventLevel.Error;
        public void Log(LogEventLevel level, string area, object? source, string messageTemplate) =>
            Errors.Add($"{area} {source?.GetType().Name}: {messageTemplate}");
        public void Log(LogEventLevel level, string area, object? source, string messageTemplate, params object?[] propertyValues) =>
            Errors.Add($"{area} {source?.GetType().Name}: {messageTemplate} {string.Join(", ", propertyValues)}");
    }

    public static TheoryData<string> Controls => ["Slider", "ColorSlider", "Navigation", "LightsPreviewControl", "KeysPreviewControl", "CalibrationPreviewControl"];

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
        var previous = Logger.Sink;
        Logger.Sink = sink;
        var control = Create(name);
        TemplateAppliedEventArgs? applied = null;
        if (control is TemplatedControl templated)
            templated.TemplateApplied += (_, e) => applied = e;
        var window = new Window { Width = 800, Height = 600, Content = control };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            window.UpdateLayout();

            if (control is RangeBase)
                Assert.NotNull(applied?.NameScope.Find<Track>("PART_Track"));
            else if (control is TemplatedControl)
                Assert.NotNull(applied);
            Assert.True(control.IsMeasureValid);
            if (control is UserControl or TemplatedControl)
                Assert.NotEmpty(control.GetVisualChildren());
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

        picker.HexColor = "FF80G0";
        picker.Color = new ColorItem(Color.FromRgb(255, 128, 0));

        Assert.Equal("FF8000", picker.HexColor);
    }

    [AvaloniaFact]
    public void GameLinkPanel_ShownAgain_StillReportsALinkedGame()
    {
        var links = new ObservableCollection<GameLinkItem>();
        int reported = 0;
        var panel = new GameLinkPanel { GameLinks = links, GameLinksChangedCommand = new RelayCommand<object?>(_ => reported++) };
        var window = new Window { Width = 800, Height = 600, Content = panel };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            window.Content = null;
            Dispatcher.UIThread.RunJobs();
            window.Content = panel;
            Dispatcher.UIThread.RunJobs();

            links.Add(new GameLinkItem { Name = "Game", Path = "/games/game" });

            Assert.Equal(1, reported);
        }
        finally
        {
            window.Close();
        }
    }
}
