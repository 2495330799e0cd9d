using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Audios;
using BELDATIX.Views;
using BELDATIX.Views.Audios;
using BELDATIX.Views.Audios.Controls;
using BELDATIX.Views.Audios.Controls.Devices;
using Splat;
using Xunit;
using ListView = BELDATIX.Controls.Collection.ListView;

namespace BELDATIX.Tests;

/// <summary>
/// The audio pages of the hub stand-in's simulated Cloud III (1003) and QuadCast 2 S (1004), opened
/// from the pane of the real MainWindow; the controls are set as a user sets them.
/// </summary>
public class AudioTests
{
    private const ulong CloudIII = 1003, QuadCast2S = 1004;

    private static CommunicationHubManager Hub => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

    private static async Task<(MainWindow Window, DeviceContentViewModel Content)> OpenPage(ulong baseId, ConfigFeature feature)
    {
        var main = new MainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
        // The hub stand-in may be restarting (its launcher starts it anew): the page is opened once it answers.
        Assert.True(await TestEnvironment.Until(() => Hub.IsConnected && Hub.GetDeviceInformation(baseId) != null));
        Assert.True(await TestEnvironment.Until(() => shell.NavigationDevices.OfType<DeviceNavigationItem>().Any(i => i.BaseId == baseId)),
            "the device is not in the pane; logged:\n" + TestEnvironment.ErrorsLogged);
        // A hub restart makes the device anew; the page is opened again until its tab is shown.
        DeviceContentViewModel? content = null;
        for (var attempt = 0; attempt < 3; attempt++)
        {
            shell.SelectedItem = null!;
            shell.SelectedItem = shell.NavigationDevices.OfType<DeviceNavigationItem>().First(i => i.BaseId == baseId);
            content = Assert.IsType<DeviceContentViewModel>(shell.ContentViewModel);
            content.CurrentTab = content.TabItems.First(t => t.FeatureType == feature);
            var page = content.CurrentTab.Content;
            if (await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<Control>().Any(c => c.DataContext == page && c.GetType().Name.EndsWith("View")), 5000))
                break;
        }
        return (window, content!);
    }

    private static async Task<T> Find<T>(Visual root, Func<T, bool>? match = null) where T : Visual
    {
        T? found = null;
        Assert.True(await TestEnvironment.Until(() => (found = root.GetVisualDescendants().OfType<T>().FirstOrDefault(match ?? (_ => true))) != null, 10000),
            $"no {typeof(T).Name} shown; logged:\n" + TestEnvironment.ErrorsLogged);
        return found!;
    }

    private static void Click(Button button) => button.Command!.Execute(button.CommandParameter);

    [AvaloniaFact]
    public async Task CloudIIIPage_SidetoneSwitch_ReachesTheHub()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var view = await Find<Cloud3AudioView>(window);
            var sidetone = await Find<ToggleSwitch>(view, t => t.Content as string == "Sidetone");
            var wanted = Hub.GetAudioInputMonitoringStatus(CloudIII) != true;
            sidetone.IsChecked = wanted;
            Assert.Equal(wanted, Hub.GetAudioInputMonitoringStatus(CloudIII));
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task SoundMenu_ShowsItsHeaders_AndListsTheMicrophoneAsInputOnly()
    {
        var main = new MainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        try
        {
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            Assert.True(await TestEnvironment.Until(() => shell.InputSoundDevices.OfType<SoundDeviceItem>().Any(i => i.BaseId == QuadCast2S)),
                "the microphone is not in the input list; logged:\n" + TestEnvironment.ErrorsLogged);
            var sound = await Find<Button>(window, b => b.Flyout is Flyout { Content: Control c } && c.GetLogicalDescendants().OfType<ListView>().Count() == 2);
            sound.Flyout!.ShowAt(sound);
            var menu = (Control)((Flyout)sound.Flyout).Content!;
            var texts = menu.GetLogicalDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
            Assert.Contains("OUTPUT", texts);
            Assert.Contains("INPUT", texts);
            var lists = menu.GetLogicalDescendants().OfType<ListView>().ToList();
            Assert.DoesNotContain(lists[0].Items.OfType<SoundDeviceItem>(), i => i.BaseId == QuadCast2S);
            Assert.Contains(lists[1].Items.OfType<SoundDeviceItem>(), i => i.BaseId == QuadCast2S);
            sound.Flyout.Hide();
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task QuadCast2SPage_PolarPatternAndBalance_ReachTheHub()
    {
        var (window, _) = await OpenPage(QuadCast2S, ConfigFeature.Audios);
        try
        {
            var view = await Find<QuadCast2SAudioView>(window);
            var patterns = await Find<ListBox>(view);
            patterns.SelectedIndex = patterns.SelectedIndex == 2 ? 3 : 2;
            Assert.Equal(patterns.SelectedIndex == 2 ? CommunicationHub.PolarPattern.Stereo : CommunicationHub.PolarPattern.Bidirectional,
                Hub.GetAudioInputPolarPattern(QuadCast2S));

            var balance = await Find<Slider>(view, s => s.Minimum < 0);
            balance.Value = balance.Minimum;
            Assert.True(await TestEnvironment.Until(() => Hub.GetAudioInputMonitoringBalanceLevel(QuadCast2S) == 0, 3000));
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task CloudIIISpatialPanel_FirstDistanceMove_IsKept()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.AudioEngineSpatialSound);
        try
        {
            var spatial = await Find<AudioEngineSpatialControlView>(window);
            var distance = spatial.GetVisualDescendants().OfType<Slider>().ElementAt(1);
            var storage = StorageCenter.Instance.GetDeviceStorage(CloudIII)!.AllStorages.OfType<AudioEngineSpatialStorageData>().Single();
            var wanted = storage.SpatialDistance == 0.75f ? 0.25f : 0.75f;
            distance.Value = wanted;
            Assert.True(await TestEnvironment.Until(() => storage.SpatialDistance == wanted, 3000), $"distance stored: {storage.SpatialDistance}");
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task CloudIIIPage_TellsThatTheAudioDriverIsMissing()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var toast = await Find<BELDATIX.Controls.Status.ToastStatus>(window, t => t.IsVisible);
            Assert.Equal(BELDATIX.Assets.Languages.Resources.DriverInstallToast, toast.Message);
            Assert.Equal(BELDATIX.Assets.Languages.Resources.InstallDrivers, toast.ButtonText);
        }
        finally
        {
            window.Close();
        }
    }
}
