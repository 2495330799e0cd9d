/*
 * Drives lighting from view models down to the light engine and the communication hub, with
 * services reached through AppLocator.Current. Each async test first waits with
 * TestEnvironment.Until for the service it needs to report connected. It then acts on view models
 * or through headless mouse and keyboard input, and asserts on preview colours, decoded
 * FlatBuffers frames or the preset mode the hub holds. Windows, devices, frame handlers and light
 * engines are released in finally blocks, so a failed assertion still leaves nothing running for
 * the next test.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Devices;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.Effects;
using BELDATIX.ViewModels.Lights;
using BELDATIX.ViewModels.Lights.Controls;
using Common;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Google.FlatBuffers;
using Splat;
using Xunit;
using Color = Avalonia.Media.Color;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
using SW = BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Tests;

/// <summary>
/// Lighting as a user works it: software presets and effects on a keyboard's Lights tab, the
/// per-key selection of the preview, and a device's hardware effects, against the stand-ins; the
/// effect a gamepad reports, on its Lights tab.
/// </summary>
public class LightingTests
{
    /// <summary>
    /// Resolved again on every read rather than cached, so each use gets whatever manager the
    /// locator holds at that moment.
    /// </summary>
    private static LightEngineManager Lights => AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();

    [AvaloniaFact]
    public async Task Keyboard_NewPresetWithSolidAndWave_ReachesTheLightEngine_SavesCancelsAndDeletes()
    {
        // A keyboard whose lights offer Solid and Wave, as the virtual demo opens it.
        Assert.True(await TestEnvironment.Until(() => Lights.IsConnected));
        // A virtual keyboard whose only configured feature is Lights, so its content offers a
        // Lights tab for the lookup below.
        var device = new Device(new DeviceInformation(0x5EE15, 0, 0, ProductCategory.Keyboard, Products.Origins2_65,
            CountryCode.KEY_104_US, SKUColor.BlackBlack, [ConfigFeature.Lights], isVirtualDevice: true));
        // The device's content view model is shown directly as the window content, so its views
        // and the preview are laid out in the headless window.
        var window = new Window { Width = 1200, Height = 900, Content = device.ContentViewModel };
        window.Show();
        try
        {
            var content = device.ContentViewModel;
            // Single throws unless exactly one tab carries the Lights feature, which makes the
            // device setup part of the check.
            content.CurrentTab = content.TabItems.Single(t => t.FeatureType == ConfigFeature.Lights);
            var tab = Assert.IsType<LightsSWControlViewModel>(content.CurrentTab.Content);
            var preview = Assert.IsType<LightPreviewViewModel>(content.PreviewViewModel);
            // Both must be active before commands run; the preview assertions below read colours
            // that the active preview fills in.
            Assert.True(await TestEnvironment.Until(() => tab.IsActive && preview.IsActive));

            // New preset, then Solid and Wave from the effect library; a new effect goes on top.
            tab.NewPresetCommand.Execute(null);
            var edit = Assert.IsType<LightsEditViewModel>(content.OverlayContentViewModel);
            Assert.True(await TestEnvironment.Until(() => edit.IsActive));
            // AddEffect returns the new effect's content as object; the cast throws if the library
            // added a different view model type.
            var solid = (SW.SolidViewModel)AddEffect(edit, EffectType.Solid);
            // The seventh palette entry is chosen; the later check compares the preview against
            // this entry's SolidColor rather than a fixed value.
            solid.PaletteCurrentColor = solid.PaletteColors[6];
            var wave = (SW.WaveViewModel)AddEffect(edit, EffectType.Wave);
            wave.SpeedPercentage = 80;
            // Equal on object arrays compares the two contents by reference in order, so index 0
            // is the effect on top.
            Assert.Equal(new object[] { wave, solid }, edit.Preset.Effects.Select(e => e.Content));
            // The stand-in paints a wave with its first colour: red over the whole keyboard, and
            // the blue of the solid below once the wave is made transparent.
            Assert.True(await TestEnvironment.Until(() => PreviewShows(preview, Colors.Red)), "the wave is not on top");
            // With the top effect fully transparent, each key should show only the effect below
            // it.
            wave.Opacity = 0;
            Assert.True(await TestEnvironment.Until(() => PreviewShows(preview, solid.PaletteCurrentColor.SolidColor)), "the solid is not below");

            // Neon has no software screen: picking it in the library adds nothing to the preset.
            edit.EnableEffectLibraryCommand.Execute(null);
            var library = Assert.IsType<LightEffectLibViewModel>(edit.EffectLibraryView);
            library.CurrentEffect = library.Effects.Single(e => e.Name == "Neon");
            // Closing the library with "Primary" is the same step that adds a chosen effect in
            // AddEffect; here the count stays at two.
            library.DisableEffectLibraryCommand.Execute("Primary");
            Assert.Equal(2, edit.Preset.Effects.Count);

            // The edit panel's header names the preset: a double-click on it opens the name box.
            Dispatcher.UIThread.RunJobs();
            var label = window.GetVisualDescendants().OfType<StackPanel>().Single(p => p.Name == "PART_HeaderLabel");
            // The offset (10, 10) lands inside the header panel; the null-forgiving operator
            // relies on the label being in the window's visual tree.
            var point = label.TranslatePoint(new Point(10, 10), window)!.Value;
            // Two press and release pairs at the same point in quick succession make the
            // double-click that opens the name box.
            for (var i = 0; i < 2; i++)
            {
                window.MouseDown(point, MouseButton.Left);
                window.MouseUp(point, MouseButton.Left);
            }
            var nameBox = window.GetVisualDescendants().OfType<TextBox>().Single(t => t.Name == "PART_HeaderText");
            Assert.True(nameBox.IsVisible);
            nameBox.Focus();
            // Selecting all first makes the typed text replace the current name instead of being
            // inserted into it.
            nameBox.SelectAll();
            window.KeyTextInput("Two effects");
            // Enter commits the name and hides the box; RunJobs lets that visibility change happen
            // before it is asserted.
            window.KeyReleaseQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Dispatcher.UIThread.RunJobs();
            Assert.False(nameBox.IsVisible);
            // Leaving the edit with "Primary" keeps the preset: it is then found by its new name,
            // made current, and the overlay is cleared.
            edit.PreviousViewCommand.Execute("Primary");
            var saved = tab.Presets.Single(p => p.Name == "Two effects");
            Assert.Same(saved, tab.CurrentPreset);
            Assert.Null(content.OverlayContentViewModel);

            // An edit that is cancelled leaves the preset as it was; a deleted preset is gone.
            tab.EditPresetCommand.Execute(saved);
            var cancelled = Assert.IsType<LightsEditViewModel>(content.OverlayContentViewModel);
            Assert.True(await TestEnvironment.Until(() => cancelled.IsActive));
            // Removes the top effect only inside this edit session.
            cancelled.DeleteEffectCommand.Execute(cancelled.Preset.Effects[0]);
            // Leaving with "Secondary" discards the session, so the saved preset still has both
            // effects.
            cancelled.PreviousViewCommand.Execute("Secondary");
            Assert.Equal(2, saved.Effects.Count);
            tab.DeletePresetCommand.Execute(saved);
            Assert.DoesNotContain(saved, tab.Presets);
        }
        finally
        {
            // Runs even when an assertion fails, so neither the window nor the virtual device
            // outlives this test.
            window.Close();
            device.Dispose();
        }
    }

    /// <summary>
    /// Opens the effect library and picks the first software effect whose EffectType matches;
    /// entries whose content is not a SWEffectViewModelBase yield null and never match. Closing
    /// with "Primary" adds the pick to the preset, the library view must then be gone, and the
    /// edit's CurrentEffect is taken as the effect just added.
    /// </summary>
    private static object AddEffect(LightsEditViewModel edit, EffectType type)
    {
        edit.EnableEffectLibraryCommand.Execute(null);
        var library = Assert.IsType<LightEffectLibViewModel>(edit.EffectLibraryView);
        library.CurrentEffect = library.Effects.Single(e => (e.Content as SW.SWEffectViewModelBase)?.EffectType == type);
        library.DisableEffectLibraryCommand.Execute("Primary");
        Assert.Null(edit.EffectLibraryView);
        return edit.CurrentEffect!.Content!;
    }

    /// <summary>
    /// Only elements whose Context is a LightKeyCode are checked, and alpha is ignored. All returns
    /// true on an empty layout, so a preview without key elements would pass.
    /// </summary>
    private static bool PreviewShows(LightPreviewViewModel preview, Color color) =>
        preview.PreviewConfig.KeyLayouts.Where(k => k.Context is LightKeyCode)
            .All(k => k.FillColor.R == color.R && k.FillColor.G == color.G && k.FillColor.B == color.B);

    [AvaloniaFact]
    public async Task DraggingOverTheFirstKey_NarrowsTheCurrentEffectToIt_AndTheLightEngineLightsItAlone()
    {
        // One id ties together the engine, the frame handler, the effect and the edit view model.
        const ulong baseId = 0x5EE14;
        Assert.True(await TestEnvironment.Until(() => Lights.IsConnected));
        // Three 80 by 80 keys at x = 10, 110 and 210 with y = 10, given key codes 100 to 102 and
        // grid positions (0,0), (1,0) and (2,0).
        var keys = new ObservableCollection<LightElement>(Enumerable.Range(0, 3).Select(i => new LightElement
        {
            StartPosition = new Point(10 + 100 * i, 10), Size = new Size(80, 80),
            Context = new LightKeyCode((LedKeyCode)(100 + i), new Point(i, 0)),
        }));
        // A 300 by 100 image, the same size as the window below, so pointer coordinates fall on
        // the key rectangles as laid out.
        var config = new LightsPreviewConfig { Image = new WriteableBitmap(new PixelSize(300, 100), new Vector(96, 96), PixelFormat.Bgra8888), KeyLayouts = keys };
        // Every key starts selected, so a change in both the selection and the lit keys is
        // observable.
        var solid = new SW.SolidViewModel { BaseId = baseId, SelectedKeys = keys.ToDictionary(k => (LightKeyCode)k.Context!, _ => true) };
        // The engine calls the handler from its own thread; BlockingCollection lets the test wait
        // for a frame with a timeout.
        var frames = new BlockingCollection<byte[]>();
        Assert.True(Lights.StartLightEngine(baseId, 3, 1, keys));
        Lights.RegisterFrameHandler(baseId, frames.Add);
        // The engine starts out with only this solid effect, and it covers all three keys.
        Lights.ReplaceAllEffectsToService(baseId, [solid]);
        var edit = new LightsEditViewModel { BaseId = baseId, PreviewConfig = config };
        edit.Preset.Effects.Add(new ListItemInfo { Content = solid });
        // Makes this solid the effect the preview selection edits.
        edit.CurrentEffect = edit.Preset.Effects[0];
        var window = new Window { Width = 300, Height = 100, Content = new LightsPreviewControl { Config = config } };
        window.Show();
        try
        {
            // Set through the edit view model taking this config, before any input is sent.
            Assert.True(config.EditedMode);
            // The drag rectangle from (2,2) to (95,95) encloses the first key (x 10 to 90) and
            // stops short of the second, which starts at x 110.
            window.MouseDown(new Point(2, 2), MouseButton.Left);
            window.MouseMove(new Point(95, 95));
            window.MouseUp(new Point(95, 95), MouseButton.Left);
            Dispatcher.UIThread.RunJobs();

            // The narrowed selection appears both in the effect's SelectedKeys and in each preview
            // element's IsActive flag.
            Assert.Equal([true, false, false], solid.SelectedKeys.Values);
            Assert.Equal([true, false, false], keys.Select(k => k.IsActive));
            // Drains frames produced before the change, so the frame taken next reflects the
            // narrowed selection.
            while (frames.TryTake(out _)) { }
            // Runs on a pool thread to wait up to 5 seconds without blocking the UI thread,
            // decodes the FlatBuffers message, and requires exactly one position with a red
            // channel above zero.
            Assert.True(await Task.Run(() => frames.TryTake(out var bytes, TimeSpan.FromSeconds(5))
                && LightEngine.Message.GetRootAsMessage(new ByteBuffer(bytes)).ActionAsFramesData() is var data
                && Enumerable.Range(0, data.PositionColorLength).Count(i => data.PositionColor(i)!.Value.Color!.Value.R > 0) == 1));
        }
        finally
        {
            window.Close();
            // Unregisters the handler and stops the engine for this id, so no later test receives
            // frames from it.
            Lights.UnregisterFrameHandler(baseId, frames.Add);
            Lights.StopLightEngine(baseId);
        }
    }

    [AvaloniaFact]
    public void GamepadLightsTab_OpenedBeforeItsDeviceIsKnown_ShowsTheEffectTheDeviceThenReports()
    {
        // A gamepad device information for a lights-only tab, with no device behind it when the
        // tab is created.
        const ulong baseId = 0x5EE16;
        var info = new DeviceInformation(baseId, 0, 0, ProductCategory.Gamepad, Products.ClutchTachi, CountryCode.Unknown, SKUColor.BlackBlack, [ConfigFeature.Lights]);
        var tab = BELDATIX.ViewModels.Lights.ClutchTachi.LightsControlViewModel.Create(info);
        // Activated before the message is sent, so the tab is listening when the profile arrives.
        tab.IsActive = true;
        try
        {
            // Until a profile is reported, no effect is current.
            Assert.Null(tab.CurrentEffect);
            // IsLightEffectUpdated is set along with the Breathe mode.
            var profile = new GIPDeviceProfile { LightEffect = { Mode = GIPLightEffectMode.Breathe }, IsLightEffectUpdated = true };
            // The device id is the messenger token, so only recipients registered for this id
            // receive the profile.
            WeakReferenceMessenger.Default.Send(new ValueChangedMessage<GIPDeviceProfile>(profile), baseId);
            // A Breathe mode from the device shows up as the gamepad's own breathing effect view
            // model.
            Assert.IsType<BELDATIX.ViewModels.Effects.ClutchTachi.BreathingViewModel>(tab.CurrentEffect?.Content);
        }
        finally
        {
            // Deactivated in finally so the tab stops listening even when an assertion fails.
            tab.IsActive = false;
        }
    }

    [AvaloniaFact]
    public async Task HardwareEffects_PickedAndLightsOffAndOn_ReachTheHub()
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected));
        // Takes the first id the hub lists; the null-forgiving operator and First throw if the hub
        // reports none.
        var baseId = hub.GetDeviceList()!.First();
        var info = new DeviceInformation(baseId, 0, 0, ProductCategory.Headset, Products.CloudFlight2PCPS, CountryCode.Unknown, SKUColor.BlackBlack, [ConfigFeature.Lights]);
        var tab = LightsHWControlViewModel.Create(info, new LightStorageData());
        // Reads the first item of the preset mode info the hub holds for this device with argument
        // 1.
        LightingPresetMode Sent() => hub.GetLightingEffectControlPresetModeInfo(baseId, 1).Item1;

        // Picking an effect on the tab is enough to send it; the loop polls the hub until the mode
        // matches.
        tab.CurrentEffect = tab.Effects.Single(e => e.Name == "Cycle");
        Assert.True(await TestEnvironment.Until(() => Sent() == LightingPresetMode.ColorCycle));
        tab.CurrentEffect = tab.Effects.Single(e => e.Content is BELDATIX.ViewModels.Effects.Hardware.BreathingViewModel);
        Assert.True(await TestEnvironment.Until(() => Sent() == LightingPresetMode.Breath));

        // Turning the lights off is read back at once, without waiting.
        tab.IsLightsOn = false;
        var (mode, config, _, _) = hub.GetLightingEffectControlPresetModeInfo(baseId, 1);
        Assert.Equal(LightingPresetMode.Solid, mode);
        // Lights off is sent as the Solid mode with a single black colour.
        Assert.Equal([Color.FromRgb(0, 0, 0)], config.Colors);
        tab.IsLightsOn = true;
        // Turning the lights back on sends the Breath effect that was current before they went
        // off.
        Assert.True(await TestEnvironment.Until(() => Sent() == LightingPresetMode.Breath));
    }
}
