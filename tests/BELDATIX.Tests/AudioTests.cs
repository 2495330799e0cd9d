/*
 * Drives the audio pages of simulated devices through a real MainWindow on Avalonia's headless
 * platform, changes their controls as a user would, and checks that the changes reach the
 * CommunicationHubManager or the device's stored audio data. OpenPage builds the window and waits
 * for the hub to connect and for the device to appear in the navigation pane. It then selects the
 * device and the wanted tab and returns the page's DeviceContentViewModel. Find polls the visual
 * tree for a control, and each window test closes its window in finally. A few tests build view
 * models directly, or hand a hub notification to a panel by reflection.
 */
using System.Reflection;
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
using BELDATIX.ViewModels.Audios.Controls.Devices;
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
    /// <summary>
    /// Base ids of the simulated devices; the hub queries and storage lookups below are keyed by
    /// these values.
    /// </summary>
    private const ulong CloudIII = 1003, QuadCast2S = 1004, SoloCast2Pro = 1006;

    /// <summary>
    /// Resolved on each access rather than cached, so every read goes to whichever manager the
    /// app's locator holds at that moment.
    /// </summary>
    private static CommunicationHubManager Hub => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

    /// <summary>
    /// The caller owns the returned window and must close it. The assertions fail if the hub never
    /// answers for the device, the device never appears in the pane, or the page never becomes
    /// active.
    /// </summary>
    private static async Task<(MainWindow Window, DeviceContentViewModel Content)> OpenPage(ulong baseId, ConfigFeature feature)
    {
        // Each call makes a fresh main view model and window, so tests do not share navigation
        // state.
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
        // The hub stand-in may be restarting (its launcher starts it anew): the page is opened once it answers.
        Assert.True(await TestEnvironment.Until(() => Hub.IsConnected && Hub.GetDeviceInformation(baseId) != null));
        Assert.True(await TestEnvironment.Until(() => shell.NavigationDevices.OfType<DeviceNavigationItem>().Any(i => i.BaseId == baseId)),
            "the device is not in the pane; logged:\n" + TestEnvironment.ErrorsLogged);
        // A hub restart makes the device anew; the page is opened again until its tab is shown.
        DeviceContentViewModel? content = null;
        // Up to three tries. Each reselects the device and waits, with a 5000 timeout passed to
        // Until, for a control whose DataContext is the tab's page and whose type name ends in
        // View. If no try succeeds, the loop ends with content from the last try.
        for (var attempt = 0; attempt < 3; attempt++)
        {
            // Clearing the selection first makes the next assignment a real change even when the
            // same device was already selected, so the shell builds the content again.
            shell.SelectedItem = null!;
            shell.SelectedItem = shell.NavigationDevices.OfType<DeviceNavigationItem>().First(i => i.BaseId == baseId);
            content = Assert.IsType<DeviceContentViewModel>(shell.ContentViewModel);
            // First throws if the device has no tab with the requested FeatureType.
            content.CurrentTab = content.TabItems.First(t => t.FeatureType == feature);
            var page = content.CurrentTab.Content;
            if (await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<Control>().Any(c => c.DataContext == page && c.GetType().Name.EndsWith("View")), 5000))
                break;
        }
        // The page takes messages (an overlay to open) once its view is loaded, as it is before a user clicks.
        Assert.True(await TestEnvironment.Until(() => content!.IsActive), "the page is not active");
        // content is non-null here because the loop body runs at least once.
        return (window, content!);
    }

    /// <summary>
    /// The closure keeps the last match, so the value the wait stopped on is the one returned. With
    /// no predicate, any descendant of type T matches. On timeout the assertion fails and prints
    /// the errors logged so far.
    /// </summary>
    private static async Task<T> Find<T>(Visual root, Func<T, bool>? match = null) where T : Visual
    {
        T? found = null;
        Assert.True(await TestEnvironment.Until(() => (found = root.GetVisualDescendants().OfType<T>().FirstOrDefault(match ?? (_ => true))) != null),
            $"no {typeof(T).Name} shown; logged:\n" + TestEnvironment.ErrorsLogged);
        return found!;
    }

    /// <summary>
    /// Runs the button's bound command with its parameter directly and skips pointer input; a
    /// button without a Command throws here.
    /// </summary>
    private static void Click(Button button) => button.Command!.Execute(button.CommandParameter);

    [AvaloniaFact]
    public async Task CloudIIIPage_SidetoneSwitch_ReachesTheHub()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var view = await Find<Cloud3AudioView>(window);
            var sidetone = await Find<ToggleSwitch>(view, t => t.Content as string == "Sidetone");
            // Asks for the opposite of the hub's current state so the toggle always changes. A
            // null status gives null != true, so the switch is set to true.
            var wanted = Hub.GetAudioInputMonitoringStatus(CloudIII) != true;
            sidetone.IsChecked = wanted;
            // Read back with no wait, so the switch must reach the hub synchronously.
            Assert.Equal(wanted, Hub.GetAudioInputMonitoringStatus(CloudIII));
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaTheory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task CloudIIIPage_NewEqualizer_IsMadeEditedSavedAndPicked(bool parametric)
    {
        var (window, content) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            var view = await Find<Cloud3AudioView>(window);
            Click(await Find<Button>(view, b => b.Content as string == "New equalizer"));
            // The chooser offers cards named PART_Simple and PART_Advance. The test waits until
            // the card's width is above zero because TranslatePoint needs laid-out bounds, then
            // clicks its centre with real mouse events.
            var card = await Find<Border>(window, b => b.Name == (parametric ? "PART_Advance" : "PART_Simple"));
            Assert.True(await TestEnvironment.Until(() => card.Bounds.Width > 0));
            var point = card.TranslatePoint(new Point(card.Bounds.Width / 2, card.Bounds.Height / 2), window)!.Value;
            window.MouseDown(point, MouseButton.Left);
            window.MouseUp(point, MouseButton.Left);

            Assert.True(await TestEnvironment.Until(() => content.OverlayContentViewModel != null), "no editor opened");
            IEqualizerPreset preset;
            if (parametric)
            {
                var editor = Assert.IsType<AudioParametricEqualizerEditViewModel>(content.OverlayContentViewModel);
                var panel = await Find<AdvancedEqualizerPanel>(window);
                // The parametric panel starts with 10 bands. Band index 2 is selected so that its
                // gain appears in the gain box.
                Assert.Equal(10, panel.EqualizerBands.Count);
                preset = editor.SelectedEqPreset!;
                panel.SelectedBand = panel.EqualizerBands[2];
                // The selected band's gain shows in its box; a gain typed there is taken on Enter.
                var gain = await Find<TextBox>(panel.GetVisualDescendants().OfType<NumericUpDown>().ElementAt(1), t => t.Bounds.Height > 0);
                Assert.Equal(panel.EqualizerBands[2].Gain.ToString("F1"), gain.Text);
                gain.Focus();
                gain.SelectAll();
                // Typing -3 over the selected text and pressing Enter commits it. After Close,
                // band 2 of the first band set must read -3.
                window.KeyTextInput("-3");
                window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
                Click(await Find<Button>(window.GetVisualDescendants().OfType<AudioParametricEqualizerEditView>().Single(), b => b.Content as string == "Close"));
                Assert.Equal(-3, preset.BandsCollection[0][2].Gain);
            }
            else
            {
                var editor = Assert.IsType<AudioSimpleEqualizerEditViewModel>(content.OverlayContentViewModel);
                var panel = await Find<SimpleEqualizerPanel>(window);
                // Waits until all ten band sliders exist. The fourth slider (index 3) is set to 4
                // through MediumValue, so band 3 of the first band set must hold gain 4 after
                // Close.
                Assert.True(await TestEnvironment.Until(() => panel.GetVisualDescendants().OfType<BELDATIX.Controls.Sliders.BalanceSlider>().Count() == 10));
                preset = editor.SelectedEqPreset;
                panel.GetVisualDescendants().OfType<BELDATIX.Controls.Sliders.BalanceSlider>().ElementAt(3).MediumValue = 4;
                Click(await Find<Button>(window.GetVisualDescendants().OfType<AudioSimpleEqualizerEditView>().Single(), b => b.Content as string == "Close"));
                Assert.Equal(4, preset.BandsCollection[0][3].Gain);
            }

            // Close must also dismiss the overlay before the storage is checked.
            Assert.Null(content.OverlayContentViewModel);
            // Single throws unless the CloudIII storage holds exactly one AudioStorageData.
            var storage = StorageCenter.Instance.GetDeviceStorage(CloudIII)!.AllStorages.OfType<AudioStorageData>().Single();
            // The new preset must become the selected output equalizer, be part of the stored
            // presets, and carry the output type of the card clicked. It must also end up selected
            // in a ListView inside the audio view.
            Assert.True(await TestEnvironment.Until(() => storage.AudioEngineCommonPreset.SelectedOutputEqualizerPresetGuid == preset.Guid));
            Assert.Contains(preset, storage.EqualizerPresets);
            Assert.Equal(parametric ? EqualizerType.OutputParametric : EqualizerType.OutputSimple, preset.EqualizerType);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<Cloud3AudioView>()
                .SelectMany(v => v.GetVisualDescendants().OfType<ListView>()).Any(l => l.SelectedItem == preset)), "the preset is not picked in the list");
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task SoundMenu_ShowsItsHeaders_AndListsTheMicrophoneAsInputOnly()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        try
        {
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            // Waits until QuadCast2S appears among the shell's input sound devices before the menu
            // is inspected.
            Assert.True(await TestEnvironment.Until(() => shell.InputSoundDevices.OfType<SoundDeviceItem>().Any(i => i.BaseId == QuadCast2S)),
                "the microphone is not in the input list; logged:\n" + TestEnvironment.ErrorsLogged);
            // The sound button is recognised by flyout content that holds exactly two ListViews.
            // The first is read as the output list and the second as the input list.
            var sound = await Find<Button>(window, b => b.Flyout is Flyout { Content: Control c } && c.GetLogicalDescendants().OfType<ListView>().Count() == 2);
            // ShowAt opens the flyout so its content is shown before the headers are read; the
            // flyout is hidden again at the end.
            sound.Flyout!.ShowAt(sound);
            var menu = (Control)((Flyout)sound.Flyout).Content!;
            var texts = menu.GetLogicalDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
            Assert.Contains("OUTPUT", texts);
            Assert.Contains("INPUT", texts);
            var lists = menu.GetLogicalDescendants().OfType<ListView>().ToList();
            // The microphone must be absent from the output list and present in the input list.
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
            // Alternates between indexes 2 and 3 so the selection always changes. Index 2 is
            // expected as Stereo and 3 as Bidirectional; for example, a previous index of 2
            // becomes 3 and expects Bidirectional.
            patterns.SelectedIndex = patterns.SelectedIndex == 2 ? 3 : 2;
            Assert.Equal(patterns.SelectedIndex == 2 ? CommunicationHub.PolarPattern.Stereo : CommunicationHub.PolarPattern.Bidirectional,
                Hub.GetAudioInputPolarPattern(QuadCast2S));

            // The balance slider is the one with a negative Minimum. Moving it to that minimum
            // must reach the hub as a balance level of 0, which is awaited rather than read at
            // once.
            var balance = await Find<Slider>(view, s => s.Minimum < 0);
            balance.Value = balance.Minimum;
            Assert.True(await TestEnvironment.Until(() => Hub.GetAudioInputMonitoringBalanceLevel(QuadCast2S) == 0));
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task CloudIIIChannelMix_ShowsThirteenFaders_SavesAnEdit_AndCloses()
    {
        // Opens the spatial sound tab instead of the audio tab.
        var (window, content) = await OpenPage(CloudIII, ConfigFeature.AudioEngineSpatialSound);
        try
        {
            var spatial = await Find<AudioEngineSpatialControlView>(window);
            // The Advanced button opens the per-channel view as an overlay.
            Click(await Find<Button>(spatial, b => b.Content as string == "Advanced"));
            var view = await Find<AudioAdvancedSpatialView>(window);
            // Awaited only so the view's text boxes exist; all of them are then collected in one
            // pass.
            await Find<TextBox>(view);
            var faders = view.GetVisualDescendants().OfType<TextBox>().ToList();
            // The view must show 13 fader boxes, and each must hold text.
            Assert.Equal(13, faders.Count);
            Assert.All(faders, f => Assert.False(string.IsNullOrEmpty(f.Text)));

            // The text is set while the first box has focus, and moving focus to the second box
            // commits it. Stored fader 0 must then read -6.5.
            faders[0].Focus();
            faders[0].Text = "-6.5";
            faders[1].Focus();
            var storage = StorageCenter.Instance.GetDeviceStorage(CloudIII)!.AllStorages.OfType<AudioEngineSpatialStorageData>().Single();
            Assert.Equal(-6.5f, storage.PerChannelFaders[0]);

            // The first button found in the view is clicked, and it must close the overlay.
            Click(await Find<Button>(view));
            Assert.Null(content.OverlayContentViewModel);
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
            // The second slider in the spatial panel is taken as the distance.
            var distance = spatial.GetVisualDescendants().OfType<Slider>().ElementAt(1);
            var storage = StorageCenter.Instance.GetDeviceStorage(CloudIII)!.AllStorages.OfType<AudioEngineSpatialStorageData>().Single();
            // Alternates between 0.75 and 0.25 so the value always changes. The stored distance is
            // awaited until it matches, and the failure message shows what was stored.
            var wanted = storage.SpatialDistance == 0.75f ? 0.25f : 0.75f;
            distance.Value = wanted;
            Assert.True(await TestEnvironment.Until(() => storage.SpatialDistance == wanted), $"distance stored: {storage.SpatialDistance}");
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void EqualizerReset_OfAFiveBandPreset_RestoresTheFiveBandDefaults()
    {
        // The first of the five default bands is changed to 120 and gain 6. Reset must then
        // restore 100, 250, 1000, 4000 and 8000 with gain 0 on the same band objects.
        var bands = GeneralEqualizerPreset.GetDefault5BandsEqualizerPreset();
        bands[0].Frequency = 120;
        bands[0].Gain = 6;
        var preset = new GeneralEqualizerPreset { EqualizerType = EqualizerType.OutputSimple, BandsCollection = [bands] };

        preset.Reset();

        Assert.Equal([100, 250, 1000, 4000, 8000], bands.Select(b => b.Frequency));
        Assert.All(bands, b => Assert.Equal(0, b.Gain));
    }

    [AvaloniaFact]
    public async Task CloudIIIPage_TellsThatTheAudioDriverIsMissing()
    {
        var (window, _) = await OpenPage(CloudIII, ConfigFeature.Audios);
        try
        {
            // On CloudIII a visible toast must ask for the audio driver; its message and button
            // text are compared with the localized resources.
            var toast = await Find<BELDATIX.Controls.Status.ToastStatus>(window, t => t.IsVisible);
            Assert.Equal(BELDATIX.Assets.Languages.Resources.DriverInstallToast, toast.Message);
            Assert.Equal(BELDATIX.Assets.Languages.Resources.InstallDrivers, toast.ButtonText);
        }
        finally
        {
            window.Close();
        }
    }

    /// <summary>A headset's sidetone notification from the hub, as the hub manager hands it on.</summary>
    private static void NotifySidetone(object panel, ulong baseId, bool isOn)
    {
        // 64 is only the starting capacity, because FlatBufferBuilder grows as needed. The
        // notification table is built, wrapped in an IncomingNotification, and set as the action
        // of a Message carrying the base id.
        var builder = new Google.FlatBuffers.FlatBufferBuilder(64);
        var sidetone = CommunicationHub.SidetoneMuteStateChangedNotification.CreateSidetoneMuteStateChangedNotification(builder, isOn);
        var notification = CommunicationHub.IncomingNotification.CreateIncomingNotification(builder, CommunicationHub.Notification.SidetoneMuteStateChangedNotification, sidetone.Value);
        // The inner tables are finished before StartMessage, because a FlatBufferBuilder cannot
        // nest an open table inside another.
        CommunicationHub.Message.StartMessage(builder);
        CommunicationHub.Message.AddBaseId(builder, baseId);
        CommunicationHub.Message.AddAction(builder, notification.Value);
        CommunicationHub.Message.AddActionType(builder, CommunicationHub.Action.IncomingNotification);
        CommunicationHub.Message.FinishMessageBuffer(builder, CommunicationHub.Message.EndMessage(builder));
        // The finished bytes and the notification type go to the panel's private handler. If the
        // panel type has no such private instance method, GetMethod returns null and the call
        // throws.
        panel.GetType().GetMethod("OnReceivedDeviceNotificationMessage", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(panel, [CommunicationHub.Notification.SidetoneMuteStateChangedNotification, builder.SizedByteArray()]);
    }

    [AvaloniaFact]
    public void SidetoneNotification_IsOn_ShowsSidetoneOnForEveryHeadset()
    {
        // Two headset view models that expose sidetone differently: one as SidetoneMuted and the
        // other as SidetoneEnabled.
        var instantPair = new Cloud3SWirelessAudioViewModel { BaseId = 1, IsInstantPair = true };
        var wireless = Cloud3WirelessAudioViewModel.Create(new BELDATIX.Common.Device.DeviceInformation(2, 0, 0, CommunicationHub.ProductCategory.Headset,
            CommunicationHub.Products.CloudIIIWireless, CommunicationHub.CountryCode.Unknown, CommunicationHub.SKUColor.BlackBlack, [ConfigFeature.Audios]), new AudioStorageData());
        // Each state is sent to both view models. On must show as SidetoneMuted false and
        // SidetoneEnabled true, and off shows the reverse.
        foreach (var isOn in new[] { true, false })
        {
            NotifySidetone(instantPair, 1, isOn);
            NotifySidetone(wireless, 2, isOn);
            Assert.Equal(!isOn, instantPair.SidetoneMuted);
            Assert.Equal(isOn, wireless.SidetoneEnabled);
        }
    }

    [AvaloniaFact]
    public async Task FlipCastBalance_WrittenBySlider_IsReadBackTheSame()
    {
        // The hub stand-in's SoloCast 2 Pro answers the generic audio settings that a FlipCast reads and writes.
        var device = new BELDATIX.Common.Device.DeviceInformation(SoloCast2Pro, 0, 0, CommunicationHub.ProductCategory.Microphone,
            CommunicationHub.Products.FlipCast, CommunicationHub.CountryCode.Unknown, CommunicationHub.SKUColor.BlackBlack, [ConfigFeature.Audios]);
        Assert.True(await TestEnvironment.Until(() => Hub.IsConnected));
        // A first view model sets the balance to 4, and the hub must hold 4 for SoloCast2Pro right
        // afterwards.
        FlipCastAudioViewModel.Create(device, new AudioStorageData()).BalanceVolume = 4;
        Assert.Equal(4, Hub.GetGenericAudioSettingsConfiguration(SoloCast2Pro)!.Value.BalanceLevel);

        // A second view model starts with fresh storage and, once active, reads the balance back
        // from the hub.
        var reopened = FlipCastAudioViewModel.Create(device, new AudioStorageData());
        reopened.IsActive = true;
        try
        {
            // The wait treats 6 as the value before the read, so the balance must move off 6
            // before it is compared with 4.
            Assert.True(await TestEnvironment.Until(() => reopened.BalanceVolume != 6), "the balance was not read");
            Assert.Equal(4, reopened.BalanceVolume);
        }
        finally
        {
            reopened.IsActive = false;
        }
    }
}
