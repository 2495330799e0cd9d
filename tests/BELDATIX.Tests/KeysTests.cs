/*
 * Drives key, button and macro assignment through the real view models and reads the results back
 * from the hub. Device waits for the shared hub manager to connect, then builds DeviceInformation
 * from what the hub reports. Press invokes the private RaiseKeyPressed of a preview config to act
 * as a click on a key, and ReadFromHub asks a fresh KeyAssignedHardwareManager for one profile's
 * base-layer states. Assignments travel as WeakReferenceMessenger messages whose token is the
 * device's base id. Tests set IsActive on the previews to receive these messages and clear it in
 * finally.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Buttons;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.ViewModels.Apps;
using BELDATIX.ViewModels.Buttons;
using BELDATIX.ViewModels.Keys;
using BELDATIX.Views.Keys;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using NetMQ;
using NetMQ.Sockets;
using Splat;
using Xunit;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Tests;

/// <summary>
/// Key, button and macro assignment through the real view models and managers, against the hub
/// stand-in's simulated keyboard (1001) and gamepad (1005).
/// </summary>
public class KeysTests
{
    /// <summary>
    /// Base ids of the simulated keyboard and gamepad; messages to a device are sent with its base
    /// id as the token.
    /// </summary>
    private const ulong Keyboard = 1001, Gamepad = 1005;

    private static async Task<(CommunicationHubManager Hub, DeviceInformation Info)> Device(ulong baseId)
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected));
        // The ! assumes the hub knows this id; if it does not, the test throws here.
        return (hub, new DeviceInformation(baseId, hub.GetDeviceInformation(baseId)!.Value));
    }

    /// <summary>
    /// Raises the private key press for the layout entry whose KeyAssignment has key as its
    /// original target. First throws if no entry has that key, and the call fails if the method is
    /// renamed.
    /// </summary>
    private static void Press(KeysPreviewConfig config, KeyPressAction action, object key) =>
        typeof(KeysPreviewConfig).GetMethod("RaiseKeyPressed", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(config, [action, config.KeyLayouts.First(k => k.Context is KeyAssignment a && a.OriginalKey.Target.Equals(key))]);

    private static IReadOnlyList<HardwareState> ReadFromHub(ulong baseId, uint profile)
    {
        // Only the base layer is requested, so Fn-layer assignments never appear in the result.
        var manager = new KeyAssignedHardwareManager(baseId, [SwitchLayer.Base]);
        manager.GetAssignedKeyFromHardware(profile);
        return manager.CurrentStates;
    }

    [AvaloniaFact]
    public async Task AKeyPickedInTheKeysPanel_IsAssignedToTheSelectedKey_OnTheHub()
    {
        var (_, info) = await Device(Keyboard);
        var storage = new KeyStorageData();
        storage.Init(info);
        var controls = KeysControlViewModel.Create(info, storage);
        var preview = KeyPreviewViewModel.Create(info, storage);
        preview.IsActive = true;
        try
        {
            // The keyboard panel must offer exactly these two actions, in this order.
            Assert.Equal([Resources.KeysButtons, Resources.Macro], controls.AssignActions.Select(a => a.Name));
            // Selecting A in the preview opens the keyboard assignment content, where picking B
            // assigns B to A.
            Press(preview.PreviewConfig, KeyPressAction.Select, KeyboardKeyCode.A);
            Assert.IsType<AssignKeyboardViewModel>(controls.Content).KeyCodeSelected(new UnifiedKey(KeyboardKeyCode.B));

            // Profile 0 is read back from the hub, and it must map A to B on the base layer.
            Assert.Contains(new HardwareState(SwitchLayer.Base, KeyboardKeyCode.A, KeyboardKeyCode.B), ReadFromHub(Keyboard, 0));
        }
        finally
        {
            preview.IsActive = false;
        }
    }

    [AvaloniaFact]
    public async Task AMacroOnTheBaseLayer_IsNotSentUnderTheFnLayer()
    {
        var (_, info) = await Device(Keyboard);
        var storage = new KeyStorageData();
        storage.Init(info);
        var preview = KeyPreviewViewModel.Create(info, storage);

        // A manager of its own, on a hub that records what it is sent.
        using var server = new ResponseSocket();
        // The socket listens on a random local port; the loop below records each frame and echoes
        // it back, so every request the client sends gets an answer.
        var port = server.BindRandomPort("tcp://127.0.0.1");
        var received = new ConcurrentQueue<byte[]>();
        using var stop = new CancellationTokenSource();
        var serving = Task.Run(() =>
        {
            while (!stop.IsCancellationRequested)
                if (server.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(50), out var bytes))
                {
                    received.Enqueue(bytes);
                    server.SendFrame(bytes);
                }
        });
        var client = new IpcClient();
        var recording = new CommunicationHubManager();
        // The client gives a port 10 ms to answer, so a busy machine may need more than one try.
        Assert.Contains(true, Enumerable.Range(0, 500).Select(_ => client.Connect(port, port + 1, AppConstants.HX_ACK)));
        // Reflection puts the connected client into a new manager, marks that manager connected
        // and swaps it into the preview. From here on, everything the preview sends reaches the
        // recording socket.
        typeof(CommunicationHubManager).GetField("_ipcClient", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(recording, client);
        typeof(CommunicationHubManager).GetField("_isConnected", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(recording, true);
        typeof(KeyPreviewViewModel).GetField("_communicationHubManager", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(preview, recording);

        preview.IsActive = true;
        try
        {
            Press(preview.PreviewConfig, KeyPressAction.Select, KeyboardKeyCode.A);
            var macro = new MacroConfig { Id = Guid.NewGuid(), Name = "M", Actions = [new() { Key = new UnifiedKey(KeyboardKeyCode.C), PressAction = PressAction.Pressed }] };
            // The macro is assigned to the selected key A through a message addressed to the
            // keyboard's base id.
            WeakReferenceMessenger.Default.Send(new MacroAssignmentMessage(macro), Keyboard);
            // A key assigned afterwards sends every layer's keys and macros again.
            Press(preview.PreviewConfig, KeyPressAction.Select, KeyboardKeyCode.B);
            WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(new UnifiedKey(KeyboardKeyCode.D)), Keyboard);
        }
        finally
        {
            preview.IsActive = false;
            // Cancelling ends the loop within one 50 ms receive timeout, and awaiting it lets the
            // socket be disposed only after the loop stops.
            stop.Cancel();
            await serving;
        }

        // Acknowledgement frames are dropped and each remaining frame is parsed as a flatbuffer
        // Message. Only AddCommand messages that carry MacroSetup are kept, and the layer of each
        // one's first assignment is collected.
        var layers = received.Where(b => !b.SequenceEqual(AppConstants.HX_ACK)).Select(b => CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(b)))
            .Where(m => m.ActionType == CommunicationHub.Action.AddCommand && m.ActionAsAddCommand().CommandDataType == CommandData.MacroSetup)
            .Select(m => m.ActionAsAddCommand().CommandDataAsMacroSetup().Assignments(0)!.Value)
            .Select(a => a.SwitchLayer).ToList();
        Assert.Contains(SwitchLayer.Base, layers);
        // The macro was placed on the base layer, so a resend must never put it under Fn.
        Assert.DoesNotContain(SwitchLayer.Fn, layers);
    }

    [AvaloniaFact]
    public async Task GamepadRemapsSaved_ThenAResetSaved_LeaveTheHubWithNoRemap()
    {
        var (_, info) = await Device(Gamepad);
        OnboardProfileSaveViewModel? header = null;
        var recipient = new object();
        // The save header arrives as a NavigateShellHeaderMessage, and the ?? keeps the last save
        // view model when a later message carries another kind.
        WeakReferenceMessenger.Default.Register<NavigateShellHeaderMessage>(recipient, (_, m) => header = m.ViewModel as OnboardProfileSaveViewModel ?? header);
        var preview = GamePadPreviewViewModel.Create(info);
        // The first two assignable keys in the layout are the ones remapped below.
        var paddles = preview.Config.KeyLayouts.Select(k => k.Context).OfType<KeyAssignment>().Select(a => a.OriginalKey.Target).Take(2).ToList();
        preview.IsActive = true;
        try
        {
            // Waits until activation has announced the save header, whose SaveCommand writes the
            // remaps to the hub.
            Assert.True(await TestEnvironment.Until(() => header != null));
            Press(preview.Config, KeyPressAction.Select, paddles[0]);
            WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(new UnifiedKey(GamePadDestinationKeyCode.A)), Gamepad);
            Press(preview.Config, KeyPressAction.Select, paddles[1]);
            WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(new UnifiedKey(GamePadDestinationKeyCode.B)), Gamepad);
            header!.SaveCommand.Execute(null);
            // Two remaps were saved, so profile 1 on the hub holds exactly two states.
            Assert.Equal(2, ReadFromHub(Gamepad, 1).Count);

            // The reset clears both remaps, and saving again must leave profile 1 empty rather
            // than keep the earlier states.
            WeakReferenceMessenger.Default.Send(new ResetFunctionAssignmentMessage(), Gamepad);
            header.SaveCommand.Execute(null);
            Assert.Empty(ReadFromHub(Gamepad, 1));
        }
        finally
        {
            preview.IsActive = false;
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
        }
    }

    [AvaloniaFact]
    public void ClutchTachiButton_DisabledFromTheMenu_IsSavedAsDisabled()
    {
        // The device information is built by hand, so this test needs no hub; only the Buttons
        // feature is listed.
        var info = new DeviceInformation(0x7AC41, 1008, 2241, ProductCategory.Gamepad, Products.ClutchTachi, CountryCode.Unknown, SKUColor.BlackBlack,
            [BELDATIX.Common.Device.Enums.ConfigFeature.Buttons]);
        var preview = BELDATIX.ViewModels.Buttons.ClutchTachi.ButtonPreviewViewModel.Create(info);
        FunctionAssignmentSaveMessage? saved = null;
        var recipient = new object();
        // Only saves sent with this device's base id as the token are captured.
        WeakReferenceMessenger.Default.Register<FunctionAssignmentSaveMessage, ulong>(recipient, info.BaseId, (_, m) => saved = m);
        try
        {
            var button = preview.Config!.KeyLayouts.First(k => k.Context is KeyAssignment);
            // Disabling a button from the menu must mark its layout entry and send a save holding
            // exactly one assignment, which is itself disabled.
            Press(preview.Config, KeyPressAction.Disable, ((KeyAssignment)button.Context).OriginalKey.Target);

            Assert.True(button.IsDisable);
            Assert.True(Assert.Single(saved!.StorageAssignments).IsDisable);
        }
        finally
        {
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
        }
    }

    [AvaloniaFact]
    public async Task TheKeyboardsMacroPanel_RecordsKeyPresses_AndKeepsThemInTheMacro()
    {
        var (_, info) = await Device(Keyboard);
        var storage = new KeyStorageData();
        storage.Init(info);
        var controls = KeysControlViewModel.Create(info, storage);
        var window = new Window { Width = 1000, Height = 700, Content = new KeysControlView { DataContext = controls } };
        window.Show();
        try
        {
            Dispatcher.UIThread.RunJobs();
            // The keyboard assignment view is the panel's content before any action is chosen.
            Assert.Single(window.GetVisualDescendants().OfType<AssignKeyboardView>());

            controls.CurrentAction = controls.AssignActions.Single(a => a.Name == Resources.Macro);
            var macros = Assert.IsType<AssignMacroViewModel>(controls.Content);
            // A new preset is created first so that recording has a macro to write into.
            macros.NewPresetCommand.Execute(null);
            Dispatcher.UIThread.RunJobs();
            var record = window.GetVisualDescendants().OfType<ToggleButton>().Single(b => b.Name == "RecordButton");
            // Clicks the record toggle at its centre in window coordinates, then drains the
            // dispatcher so that IsRecording is updated before the next check.
            void Click()
            {
                var at = record.TranslatePoint(new(record.Bounds.Width / 2, record.Bounds.Height / 2), window)!.Value;
                window.MouseDown(at, MouseButton.Left);
                window.MouseUp(at, MouseButton.Left);
                Dispatcher.UIThread.RunJobs();
            }

            Click();
            Assert.True(macros.IsRecording);
            // Each key adds a press step and a release step, giving A, A, B, B in the macro.
            foreach (var key in new[] { PhysicalKey.A, PhysicalKey.B })
            {
                window.KeyPressQwerty(key, RawInputModifiers.None);
                window.KeyPressQwerty(key, RawInputModifiers.None); // held: the repeat is no step
                window.KeyReleaseQwerty(key, RawInputModifiers.None);
            }
            Click();

            Assert.False(macros.IsRecording);
            Assert.Equal([KeyboardKeyCode.A, KeyboardKeyCode.A, KeyboardKeyCode.B, KeyboardKeyCode.B],
                macros.CurrentPreset.Actions.Select(a => a.Key.Target));
            // The four steps must also be in the storage's single preset, so the recording is
            // stored and not only shown.
            Assert.Equal(4, storage.MacroStroagePresets.Single().Actions.Count);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public void AMacroEditedAfterAStoredOneFailedToLoad_IsSavedOverItsOwnEntry()
    {
        // The first stored macro names a key type this build does not know, so it is not shown.
        var unreadable = new MacroStorageConfig
        {
            Id = Guid.NewGuid(), Name = "Unreadable",
            Actions = [new() { Key = new KeyStorageUnifiedKey { TargetType = "No.Such.KeyType", Target = 1 } }],
        };
        var shown = new MacroStorageConfig { Id = Guid.NewGuid(), Name = "Shown" };
        var stored = new System.Collections.ObjectModel.ObservableCollection<MacroStorageConfig> { unreadable, shown };
        // Both stored entries are passed in, but only Shown can be read, so Presets holds a single
        // preset.
        var macros = new AssignMacroViewModel(Keyboard, stored);
        macros.CurrentPreset = Assert.Single(macros.Presets);

        macros.CurrentPreset.Name = "Renamed";
        // The rename must land on the entry with Shown's id at index 1, while the unreadable entry
        // stays first and unchanged.
        Assert.Equal([unreadable.Id, shown.Id], stored.Select(m => m.Id));
        Assert.Equal("Renamed", stored[1].Name);
    }

    [Fact]
    public void TheIsoBackslashKey_AndTheNonUsBackslashCode_MapToEachOther_AndYenIsNotTakenForIt()
    {
        // NonUsBackslash and IntlBackslash must convert in both directions, while IntlYen must map
        // to some other code.
        Assert.Equal(PhysicalKey.IntlBackslash, CommonUtils.ConvertKeyboardKeyCodeToPhysicalKey(KeyboardKeyCode.NonUsBackslash));
        Assert.Equal(KeyboardKeyCode.NonUsBackslash, CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(PhysicalKey.IntlBackslash));
        Assert.NotEqual(KeyboardKeyCode.NonUsBackslash, CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(PhysicalKey.IntlYen));
    }
}
