/*
 * Opens the sensor and calibration tabs of simulated devices in a plain Window hosting a
 * DeviceContentView, or builds the calibration view models alone. The tests edit these as a user
 * would, then check the stored presets and what the hub returns. Open waits until DeviceCenter
 * lists the product with a content view model, shows it and selects the tab. Settle waits and
 * drains the UI dispatcher so that queued bindings and messages have run. HubGet reads the hub's
 * state by sending an AddCommand through the hub manager's private IPC client, and tests that
 * register messenger recipients or activate view models undo that in finally.
 */
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Calibration;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.ViewModels.Apps;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.ViewModels.Calibration.ClutchTachi;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.Models.Calibration;
using BELDATIX.Models.Storages.Sensor;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.Services.Launchers;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Calibration;
using BELDATIX.ViewModels.Sensors;
using BELDATIX.Views;
using BELDATIX.Views.Calibration.Gamepad;
using BELDATIX.Views.Sensors;
using CommunicationHub;
using Google.FlatBuffers;
using Splat;
using Xunit;
using Action = CommunicationHub.Action;
using GamepadControl = BELDATIX.ViewModels.Calibration.Gamepad.CalibrationControlViewModel;
using GamepadEdit = BELDATIX.ViewModels.Calibration.Gamepad.CalibrationEditViewModel;
using ThumbsticksViewModel = BELDATIX.ViewModels.Calibration.Gamepad.ThumbsticksViewModel;
using TriggersViewModel = BELDATIX.ViewModels.Calibration.Gamepad.TriggersViewModel;

namespace BELDATIX.Tests;

/// <summary>
/// The sensor and calibration pages of the simulated devices, shown through their real views and
/// view models; what they send is read back from the hub stand-in.
/// </summary>
public class CalibrationTests
{
    /// <summary>
    /// Fails with the errors logged if the product never appears with content. The returned page is
    /// the chosen tab's Content.
    /// </summary>
    private static async Task<(Window Window, DeviceContentViewModel Content, object Page)> Open(Products product, ConfigFeature feature)
    {
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAvailableDevices().Any(d => d.DeviceInfo.DeviceModel == product && d.ContentViewModel != null)),
            $"{product} not connected; logged:\n" + TestEnvironment.ErrorsLogged);
        var content = DeviceCenter.Instance.GetAvailableDevices().First(d => d.DeviceInfo.DeviceModel == product).ContentViewModel;
        var window = new Window { Width = 1400, Height = 900, Content = new DeviceContentView { DataContext = content } };
        window.Show();
        // Single throws unless exactly one tab has the feature.
        content.CurrentTab = content.TabItems.Single(t => t.FeatureType == feature);
        await Settle();
        return (window, content, content.CurrentTab.Content!);
    }

    private static async Task Settle()
    {
        // A fixed 300 ms delay, after which RunJobs runs any UI work queued meanwhile before the
        // test checks results.
        await Task.Delay(300);
        Dispatcher.UIThread.RunJobs();
    }

    /// <summary>
    /// Returns the first match in visual tree order with no waiting, and throws when there is none.
    /// </summary>
    private static T Find<T>(Window window) where T : Visual => window.GetVisualDescendants().OfType<T>().First();

    /// <summary>A get sent to the hub stand-in as the app's managers send one.</summary>
    private static AddCommand HubGet(ulong baseId, CommandData type)
    {
        // The client the hub manager talks through, so that the get reaches the stand-in it set.
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // Reads the private _ipcClient field by reflection; the casts throw if the field is
        // missing or null.
        var client = (IpcClient)typeof(CommunicationHubManager).GetField("_ipcClient", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(hub)!;
        var builder = new FlatBufferBuilder(64);
        // An empty table serves as the command data, so the request carries only its CommandData
        // type.
        builder.StartTable(0);
        var table = builder.EndTable();
        AddCommand.StartAddCommand(builder);
        AddCommand.AddCommandDataType(builder, type);
        AddCommand.AddCommandData(builder, table);
        var command = AddCommand.EndAddCommand(builder);
        Message.StartMessage(builder);
        Message.AddBaseId(builder, baseId);
        Message.AddAction(builder, command.Value);
        Message.AddActionType(builder, Action.AddCommand);
        Message.FinishMessageBuffer(builder, Message.EndMessage(builder));
        // The reply bytes are parsed as a Message and read as an AddCommand. Callers then read the
        // response table that matches the type they asked for.
        return Message.GetRootAsMessage(new ByteBuffer(client.Send(builder.SizedByteArray()))).ActionAsAddCommand();
    }

    [AvaloniaFact]
    public async Task Sensor_ClickingAStageMakesItActive_ATypedValueAndTheSwitchesReachTheHub()
    {
        var (window, content, page) = await Open(Products.PulsefireHaste2, ConfigFeature.Sensor);
        try
        {
            var sensor = Assert.IsType<SensorControlViewModel>(page);
            // There is one radio button per DPI level; running the fourth button's command must
            // make level 3 the active level.
            var radios = window.GetVisualDescendants().OfType<RadioButton>().ToList();
            Assert.Equal(sensor.DpiLevelItems.Count, radios.Count);
            radios[3].Command!.Execute(radios[3].CommandParameter);
            Assert.Same(sensor.DpiLevelItems[3], sensor.DpiLevelItemActive);

            var box = window.GetVisualDescendants().OfType<TextBox>().First(t => t.Name == "DpiTextBox");
            box.Text = "1234";
            // Runs the box's single key binding to commit the typed 1234. The test expects 1250 to
            // be stored, and expects the hub to report that resolution for level 3 with 3 as the
            // current index.
            box.KeyBindings.Single().Command.Execute(box.Text);
            Assert.Equal(1250, sensor.DpiLevelItems[3].X);

            var dpi = HubGet(content.BaseId, CommandData.DPISettingsInformationResponse).CommandDataAsDPISettingsInformationResponse();
            Assert.Equal(3, dpi.CurrentDpiIndex);
            Assert.Equal(1250, dpi.DpiLevels(3)!.Value.Resolution);

            // Each switch, found by its label and clicked where it shows, turns and reaches the hub.
            foreach (var label in new[] { Resources.AngleSnappingTitle, Resources.MotionSyncTitle })
            {
                // Single throws if a label matches no switch or more than one.
                var toggle = window.GetVisualDescendants().OfType<ToggleSwitch>().Single(t => Equals(t.Content, label));
                var was = toggle.IsChecked;
                // The click lands on the centre of the track border named OuterBorder, so it goes
                // through real pointer handling.
                var track = toggle.GetVisualDescendants().OfType<Border>().Single(b => b.Name == "OuterBorder");
                var point = track.TranslatePoint(new Point(track.Bounds.Width / 2, track.Bounds.Height / 2), window)!.Value;
                window.MouseDown(point, MouseButton.Left);
                window.MouseUp(point, MouseButton.Left);
                Assert.NotEqual(was, toggle.IsChecked);
            }
            // After both switches have turned, the hub's angle snapping and motion sync must match
            // the view model.
            var extra = HubGet(content.BaseId, CommandData.SensorAdditionalCustomizationResponse).CommandDataAsSensorAdditionalCustomizationResponse();
            Assert.Equal(sensor.AngleSnapEnable, extra.AngleSnapEnable);
            Assert.Equal(sensor.MotionSyncEnable, extra.MotionSyncEnable);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task Sensor_AModelOnProfileOneWithAngleTune_SendsBothWhenItsPageIsBuilt()
    {
        // A mouse model whose settings live in profile 1 and that tunes the angle, on the hub's
        // simulated mouse 1012, with the stored angle at its default of 0.
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // Waits for the hub because the page's settings are expected to be sent while the view
        // model is being built.
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected));
        var info = new BELDATIX.Common.Device.DeviceInformation(1012, 0, 0, ProductCategory.Mouse, Products.PulsefireHaste3Wireless,
            CountryCode.Unknown, SKUColor.BlackBlack, [ConfigFeature.Sensor]);
        var storage = new SensorStorageData();
        storage.Init(info);
        // Only Create is called, and the hub is read straight afterwards. Both responses must then
        // carry profile 1, with angle tune on.
        SensorControlViewModel.Create(info, storage, new DeviceSettingsStorageData());

        Assert.Equal(1u, HubGet(1012, CommandData.DPISettingsInformationResponse).CommandDataAsDPISettingsInformationResponse().Profile);
        var extra = HubGet(1012, CommandData.SensorAdditionalCustomizationResponse).CommandDataAsSensorAdditionalCustomizationResponse();
        Assert.Equal(1u, extra.Profile);
        Assert.True(extra.AngleTuneEnable);
    }

    [AvaloniaFact]
    public async Task KeyboardCalibration_NewPresetWithActuationAndSOCDPair_IsSavedAndSentToTheHub()
    {
        var (window, content, page) = await Open(Products.Origins2Pro65, ConfigFeature.Calibration);
        try
        {
            var control = Assert.IsType<CalibrationControlViewModel>(page);
            var presets = control.Presets.Count;
            // The new preset opens an editor as the overlay, and its preview config holds the key
            // layouts.
            control.NewPresetCommand.Execute(null);
            await Settle();
            var edit = Assert.IsType<CalibrationEditViewModel>(content.OverlayContentViewModel);
            var config = edit.PreviewConfig;
            // The first three layouts with a UnifiedKey context: the first is used for actuation
            // and the other two for the SOCD pair.
            var keys = config.KeyLayouts.Where(k => k.Context is UnifiedKey).Take(3).ToList();
            // RaiseKeyPressed is private; invoking it selects a key as a press on the preview
            // would.
            var press = typeof(CalibrationPreviewConfig).GetMethod("RaiseKeyPressed", BindingFlags.NonPublic | BindingFlags.Instance)!;

            // Actuation point: a key, then the slider, which snaps to a tenth of a millimetre.
            press.Invoke(config, [KeyPressAction.Select, keys[0]]);
            var slider = Find<Slider>(window);
            // Clicks at 47% of the slider's width. The actuation must fall between 1.5 and 2.5 and
            // equal its own one-decimal rounding to six digits, which shows it snapped to a tenth.
            var point = slider.TranslatePoint(new Point(slider.Bounds.Width * 0.47, slider.Bounds.Height / 2), window)!.Value;
            window.MouseDown(point, MouseButton.Left);
            window.MouseUp(point, MouseButton.Left);
            var actuation = keys[0].ActuationPoint!.Value;
            Assert.InRange(actuation, 1.5, 2.5);
            Assert.Equal(Math.Round(actuation, 1), actuation, 6);

            // SOCD: a pair of two keys.
            edit.CurrentCalibrationItem = edit.CalibrationItems.Single(i => i.CalibrationType == BELDATIX.Models.Calibration.CalibrationType.SOCD);
            await Settle();
            var socd = Assert.IsType<SOCDViewModel>(edit.CurrentCalibrationView);
            // Starting a binding and then selecting two keys must leave one SOCD item that is no
            // longer marked new.
            socd.CreateBindingCommand.Execute(null);
            press.Invoke(config, [KeyPressAction.Select, keys[1]]);
            press.Invoke(config, [KeyPressAction.Select, keys[2]]);
            Assert.False(socd.SocdItems.Single().IsNew);

            // Going back with Primary closes the editor, clears the overlay and adds one preset.
            // The last stored preset must keep the actuation and a single SOCD item, and the hub
            // must report one SOCD definition.
            edit.PreviousViewCommand.Execute("Primary");
            await Settle();
            Assert.Null(content.OverlayContentViewModel);
            Assert.Equal(presets + 1, control.Presets.Count);
            var saved = control.StorageData!.StoragePresets.OfType<CalibrationStoragePreset>().Last();
            Assert.Contains(saved.StorageKeys, k => Math.Abs(k.ActuationPoint - actuation) < 1e-6);
            Assert.Single(saved.SocdItems);
            Assert.Equal(1, HubGet(content.BaseId, CommandData.SOCDSettingsInformationRequest).CommandDataAsSOCDSettingsInformationResponse().SocdDefinitionLength);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task KeyboardCalibration_APresetDeletedWhileAnotherIsCurrent_LeavesTheStorage()
    {
        var (window, _, page) = await Open(Products.Origins2Pro65, ConfigFeature.Calibration);
        try
        {
            var control = Assert.IsType<CalibrationControlViewModel>(page);
            // Both presets are added straight to the list rather than through the new-preset
            // command.
            var spare = new CalibrationStoragePreset { Name = "Spare" };
            var kept = new CalibrationStoragePreset { Name = "Kept" };
            control.Presets.Add(spare);
            control.Presets.Add(kept);
            // Each selection stores the list, so both are stored with Kept selected.
            control.CurrentPreset = spare;
            control.CurrentPreset = kept;

            // Deleting the preset that is not current must remove it from storage and leave
            // SelectedIndex at Kept's position. Kept is deleted afterwards as well.
            control.DeletePresetCommand.Execute(spare);
            Assert.DoesNotContain(spare, control.StorageData!.StoragePresets);
            Assert.Equal(control.Presets.IndexOf(kept), control.StorageData.SelectedIndex);
            control.DeletePresetCommand.Execute(kept);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void RapidTrigger_SwitchedOffAndUnsynced_SoAreTheSelectedKeys()
    {
        // The base id serves only as the messenger token that pairs the view model with the
        // responder registered below.
        const ulong baseId = 0x5EE30;
        var key = new CalibrationElement { Context = new UnifiedKey(GamePadDestinationKeyCode.A), IsSelected = true };
        var config = new CalibrationPreviewConfig { KeyLayouts = [key] };
        var preview = new object();
        // Answers the view model's preview-config request with this config on the baseId channel.
        // The recipient object is unregistered in finally.
        WeakReferenceMessenger.Default.Register<RequestMessage<CalibrationPreviewConfig>, ulong>(preview, baseId, (_, m) => m.Reply(config));
        var rapidTrigger = CalibrationRapidTriggerViewModel.Create(baseId);
        try
        {
            // Activation lets the view model receive messages. Switching rapid trigger off, and
            // then turning off the press-release sync, must apply to the selected key at once.
            rapidTrigger.IsActive = true;
            rapidTrigger.IsRapidTriggerEnabled = false;
            Assert.False(key.IsRapidTriggerEnabled);
            rapidTrigger.SyncReleasePress = false;
            Assert.False(key.SyncRapidTriggerPressRelease);
        }
        finally
        {
            rapidTrigger.IsActive = false;
            WeakReferenceMessenger.Default.UnregisterAll(preview);
        }
    }

    [AvaloniaFact]
    public void ClutchTachiCalibrationPages_OpenAndFollowTheSelection_WithNoPreviewToAnswer()
    {
        const ulong baseId = 0x5EE31;
        // No responder answers the preview-config request here. The pages must still open, and on
        // a Free selection sent on the baseId channel they must report their buttons as
        // unavailable.
        var actuation = CalibrationActuationPointViewModel.Create(baseId);
        var rapidTrigger = CalibrationRapidTriggerViewModel.Create(baseId);
        try
        {
            actuation.IsActive = true;
            rapidTrigger.IsActive = true;
            WeakReferenceMessenger.Default.Send(new ValueChangedMessage<CalibrationSelectionAction>(CalibrationSelectionAction.Free), baseId);
            Assert.False(actuation.IsButtonsAvailable);
            Assert.False(rapidTrigger.IsButtonsAvailable);
        }
        finally
        {
            actuation.IsActive = false;
            rapidTrigger.IsActive = false;
        }
    }

    [AvaloniaFact]
    public async Task GamepadCalibration_EditedCurveAndDeadZone_KeepThePresetsModeAndReachTheHubOnSave()
    {
        var headers = new List<object?>();
        var recipient = new object();
        // Records every shell header view model sent, so that the save command of the last one can
        // be run.
        WeakReferenceMessenger.Default.Register<NavigateShellHeaderMessage>(recipient, (_, m) => headers.Add(m.ViewModel));
        var (window, content, page) = await Open(Products.ClutchTalon, ConfigFeature.Calibration);
        try
        {
            var control = Assert.IsType<GamepadControl>(page);
            // Exactly one preset must use NonLinearFour on both sticks, and that preset is the one
            // edited.
            var preset = Assert.Single(control.Presets, p => p.Thumbstick.Left.Mode == ThumbstickMode.NonLinearFour && p.Thumbstick.Right.Mode == ThumbstickMode.NonLinearFour);
            control.EditPresetCommand.Execute(preset);
            await Settle();
            var edit = Assert.IsType<GamepadEdit>(content.OverlayContentViewModel);
            Assert.IsType<ThumbsticksViewModel>(edit.CurrentContentView);

            var panel = Find<SensitivityPanel>(window);
            Assert.Equal(SensitivityShape.Normal, panel.Shape);
            // Setting the panel's Minimum is the dead-zone edit. It must reach the left stick's
            // Deadzone as 12 and leave its mode at NonLinearFour.
            panel.Minimum = 12;
            Assert.Equal(12, edit.CurrentPreset!.Thumbstick.Left.Deadzone);
            Assert.Equal(ThumbstickMode.NonLinearFour, edit.CurrentPreset.Thumbstick.Left.Mode);

            // The header's save writes the edit to the device; the overlay's save keeps it.
            await Settle();
            // Order matters: the header's save writes to the device, then the editor's save closes
            // the overlay and keeps the edit. The hub's thumbstick status, queried with 1, must
            // then show NonLinearFour and 12.
            Assert.IsType<OnboardProfileSaveViewModel>(headers.Last()).SaveCommand.Execute(null);
            edit.SaveCommand.Execute(null);
            await Settle();
            Assert.Null(content.OverlayContentViewModel);
            Assert.Equal(12, control.CurrentPreset.Thumbstick.Left.Deadzone);
            var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
            var status = hub.GetThumbstickStatusResponse(content.BaseId, 1)!.Value;
            Assert.Equal(ThumbstickMode.NonLinearFour, status.LeftThumbstickMode);
            Assert.Equal(12, status.LeftThumbstickDeadzone);
        }
        finally
        {
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task GamepadPreset_WithoutCurvePointsOutsideCustomizeMode_StillSendsItsVibration()
    {
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAvailableDevices().Any(d => d.DeviceInfo.DeviceModel == Products.ClutchTalon)));
        var baseId = DeviceCenter.Instance.GetAvailableDevices().First(d => d.DeviceInfo.DeviceModel == Products.ClutchTalon).DeviceInfo.BaseId;
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // The current hardware preset is read first so it can be written back in finally.
        var manager = new CalibrationHardwareManager(baseId);
        manager.GetPresetFromHardware();
        var was = manager.CurrentState;
        // A stored preset that never had a custom curve has no curve points.
        var preset = new GamepadInputStoragePreset
        {
            Thumbstick = new ThumbstickPair
            {
                Left = new Thumbstick { Mode = ThumbstickMode.Normal, CustomizePoints = null! },
                Right = new Thumbstick { Mode = ThumbstickMode.Normal, CustomizePoints = null! },
            },
            VibrationMotors = new VibrationMotorLevels { LeftMain = (byte)(was.VibrationMotors.LeftMain == 40 ? 60 : 40) },
        };
        try
        {
            // LeftMain is set to 40 or 60, whichever differs from the current level, so reading
            // the level back proves the vibration was sent even though both sticks have null curve
            // points.
            manager.SetPresetToHardware(preset);
            Assert.Equal(preset.VibrationMotors.LeftMain, hub.GetVibrationLevelResponse(baseId, 1)!.Value.LeftMainMotorLevel);
        }
        finally
        {
            // Writes back the sticks, motors and trigger dead zones read earlier.
            manager.SetPresetToHardware(new GamepadInputStoragePreset { Thumbstick = was.Thumbstick, VibrationMotors = was.VibrationMotors, TriggerDeadzones = was.TriggerDeadzones });
        }
    }

    [AvaloniaFact]
    public void Thumbsticks_AModeWithNoShapeOfItsOwn_IsKeptWhenAnotherValueIsEdited()
    {
        // A new preset's mode (Normal) and a device's Unknown show as a curve the list offers.
        var preset = new GamepadInputStoragePreset { Thumbstick = new ThumbstickPair { Right = new Thumbstick { Mode = ThumbstickMode.Unknown } } };
        // Editing other values must not replace a Normal or Unknown mode with the shape shown for
        // it, while picking Smooth explicitly must set NonLinearTwo.
        var thumbsticks = ThumbsticksViewModel.Create(1, preset);
        thumbsticks.LeftMin = 12;
        thumbsticks.RightMax = 90;
        Assert.Equal(ThumbstickMode.Normal, preset.Thumbstick.Left.Mode);
        Assert.Equal(ThumbstickMode.Unknown, preset.Thumbstick.Right.Mode);

        // A shape picked in the list still sets its own mode.
        thumbsticks.LeftShape = SensitivityShape.Smooth;
        Assert.Equal(ThumbstickMode.NonLinearTwo, preset.Thumbstick.Left.Mode);
    }

    [AvaloniaFact]
    public void Triggers_AStartAboveTheEndIsNotTaken()
    {
        var preset = new GamepadInputStoragePreset();
        var triggers = TriggersViewModel.Create(1, preset);
        // The view is shown in its own window, and RunJobs drains layout and bindings before
        // controls are read.
        var window = new Window { Width = 1000, Height = 400, Content = new TriggersView { DataContext = triggers } };
        try
        {
            window.Show();
            Dispatcher.UIThread.RunJobs();
            var minimum = Find<SensitivityPanel>(window).FindControl<TextBox>("PART_Minimum")!;
            var panel = Find<SensitivityPanel>(window);
            // A start of 90, above the end, is not taken, so LeftMin stays 0. A start of 20 is
            // taken and must reach the preset's left trigger StartPoint.
            minimum.Text = "90";
            Dispatcher.UIThread.RunJobs();
            Assert.True(0 == triggers.LeftMin, $"min {panel.Minimum} max {panel.Maximum} vm {triggers.LeftMin}/{triggers.LeftMax}");
            minimum.Text = "20";
            Dispatcher.UIThread.RunJobs();
            Assert.True(20 == triggers.LeftMin, $"min {panel.Minimum} max {panel.Maximum} vm {triggers.LeftMin}/{triggers.LeftMax} text {minimum.Text}");
            Assert.Equal(20, preset.TriggerDeadzones.Left.StartPoint);
        }
        finally
        {
            window.Close();
        }
    }
}
