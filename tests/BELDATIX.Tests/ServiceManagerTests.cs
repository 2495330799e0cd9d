/*
 * Checks the App's IPC managers against the service processes its launchers started. Each test
 * takes a launcher or manager from AppLocator, waits with TestEnvironment.Until for it to connect,
 * sends a request and checks the reply. The hub test writes a microphone's input level and reads
 * it back. The light tests start an engine and inspect the frame it pushes, and build a start
 * message to inspect its key entries. The audio test sets the driver's private status so the
 * manager will start, and collects the gain reply from WeakReferenceMessenger. The light and audio
 * engines are stopped in finally blocks, so a failed assertion still stops them.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using Avalonia;
using Avalonia.Headless.XUnit;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Services.Drivers;
using BELDATIX.Services.Launchers;
using Common;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The managers and launchers are those that the App registered and started (App.StartServices calls
/// each launcher's StartAsync and each manager's StartAsync), talking to the stand-ins that the
/// launchers started from Assets/Services.
/// </summary>
public class ServiceManagerTests
{
    [AvaloniaFact]
    public async Task CommunicationHubManager_ListsTheHubsDevices_AndReadsBackASettingItSent()
    {
        var launcher = AppLocator.Current.GetRequiredService<ILauncherService, CommunicationHubLauncherService>();
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // The failure message includes the launcher's status, which shows whether the service
        // process came up at all.
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected), $"not connected; launcher {launcher.ServiceStatus}");

        var ids = hub.GetDeviceList();
        Assert.NotNull(ids);
        Assert.NotEmpty(ids);
        // First throws if no listed device reports the Microphone category; ids with no device
        // information give null and are skipped.
        var microphone = ids.First(id => hub.GetDeviceInformation(id)?.Category == ProductCategory.Microphone);

        // The new level always differs from the current one, so the read-back proves the write: a
        // current 73 gives 74, and anything else gives 73.
        var level = (byte)(hub.GetAudioInputLevel(microphone) == 73 ? 74 : 73);
        hub.SetAudioInputLevel(microphone, level);
        Assert.Equal(level, hub.GetAudioInputLevel(microphone));
    }

    [AvaloniaFact]
    public async Task LightEngineManager_StartsAnEngine_AndItsHandlerGetsTheEnginesFrames()
    {
        // StartLightEngine, RegisterFrameHandler and StopLightEngine all take this id, and the
        // frame's BaseId must carry it back.
        const ulong baseId = 0x5EED;
        var lights = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        Assert.True(await TestEnvironment.Until(() => lights.IsConnected));
        // Three elements, but only two carry a LightKeyCode, so the frame should hold two
        // positions.
        var keys = new ObservableCollection<LightElement>
        {
            new() { Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(0, 0)) },
            new(), // a layout element that is not a key
            new() { Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(2, 0)) },
        };
        // BlockingCollection lets the test wait for a frame that the handler adds from whichever
        // thread delivers it.
        var frames = new BlockingCollection<byte[]>();

        // The engine starts before the handler is registered, and the finally stops it even if an
        // assertion fails.
        Assert.True(lights.StartLightEngine(baseId, 3, 1, keys));
        try
        {
            lights.RegisterFrameHandler(baseId, frames.Add);
            byte[]? bytes = null;
            // TryTake blocks for up to five seconds, so it runs on a pool thread and the test's
            // own thread is not held while it waits.
            Assert.True(await Task.Run(() => frames.TryTake(out bytes, TimeSpan.FromSeconds(5))));
            // The bytes are parsed as a FlatBuffers LightEngine Message; bytes is set here because
            // TryTake returned true.
            var frame = LightEngine.Message.GetRootAsMessage(new ByteBuffer(bytes));
            Assert.Equal(baseId, frame.BaseId);
            Assert.Equal(LightEngine.Action.FramesData, frame.ActionType);
            // There is one position-colour entry per key element and none for the element without
            // a context: 2.
            Assert.Equal(2, frame.ActionAsFramesData().PositionColorLength);
        }
        finally
        {
            lights.StopLightEngine(baseId);
        }
    }

    [AvaloniaFact]
    public void LightEngineStart_CarriesOneKeyCodeEntryPerKey_AndNoneForAnElementThatIsNotAKey()
    {
        var keys = new ObservableCollection<LightElement>
        {
            new() { Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(0, 0)) },
            new(), // a layout element that is not a key
            new() { Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(2, 0)) },
        };

        // Builds the start message directly, with no manager or service, so only the encoding is
        // tested; 1024 is the builder's starting size, and FlatBufferBuilder grows past it when
        // needed.
        var bytes = LightMessageBuilder.CreateStartEngineBuffers(new FlatBufferBuilder(1024), 0x5EED, 3, 1, keys);

        var start = LightEngine.Message.GetRootAsMessage(new ByteBuffer(bytes)).ActionAsStartEngine();
        // PositionKeyCodes(i) returns a nullable struct; the ! expects an entry at every index
        // below the length.
        var entries = Enumerable.Range(0, start.PositionKeyCodesLength).Select(i => start.PositionKeyCodes(i)!.Value).ToList();
        Assert.Equal([LedKeyCode.LeftCtrl, LedKeyCode.LeftAlt], entries.Select(e => e.KeyCode));
        // X values 0 and 2 come from the two keys' points, in order, and the middle element leaves
        // no entry between them.
        Assert.Equal([(ushort)0, (ushort)2], entries.Select(e => e.Position!.Value.X));
    }

    [AvaloniaFact]
    public async Task AudioEngineManager_ReadsBackTheMicGainItSet()
    {
        // The audio engine runs behind a Windows driver: its launcher and manager start only when
        // the driver is found, so the test plays the driver's part and starts the stand-in itself.
        var launcher = AppLocator.Current.GetRequiredService<ILauncherService, AudioEngineLauncherService>();
        var driver = AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
        var audio = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        // The driver's private _status field is set through reflection below and is reset in
        // finally.
        var status = typeof(AudioEngineDriverService).GetField("_status", BindingFlags.Instance | BindingFlags.NonPublic)!;
        // The executable takes the launcher's name, with .exe added only on Windows.
        var executable = Path.Combine(AppContext.BaseDirectory, "Assets", "Services", launcher.ServiceName,
                                      OperatingSystem.IsWindows() ? launcher.ServiceName + ".exe" : launcher.ServiceName);
        // The two server ports, then the two publisher ports, are passed as four space-separated
        // arguments.
        using var service = Process.Start(new ProcessStartInfo(executable,
            $"{launcher.ServiceServerPorts.Item1} {launcher.ServiceServerPorts.Item2} {launcher.ServicePublisherPorts.Item1} {launcher.ServicePublisherPorts.Item2}")
            { UseShellExecute = false })!;
        var gains = new ConcurrentQueue<float>();
        var recipient = new object();
        // Gains arrive as AudioEngineMicInputGainMessage; a fresh object serves as the recipient,
        // so UnregisterAll in finally removes only this handler.
        WeakReferenceMessenger.Default.Register<AudioEngineMicInputGainMessage>(recipient, (_, m) => gains.Enqueue(m.Value));
        status.SetValue(driver, DriverStatus.Installed);
        try
        {
            // A true result only shows that the start went ahead, so the connection is awaited
            // separately.
            Assert.True(await audio.StartAsync());
            Assert.True(await TestEnvironment.Until(() => audio.IsConnected));

            await audio.SetMicInputGainAsync(7.5f);
            // The value checked is the one that comes back through the messenger, so the assertion
            // waits on the queue and not on this call.
            await audio.GetMicInputGainAsync();

            // Contains is used instead of equality because the queue may also hold gains reported
            // before the set.
            Assert.True(await TestEnvironment.Until(() => gains.Contains(7.5f)), $"gains read: {string.Join(", ", gains)}");
        }
        finally
        {
            WeakReferenceMessenger.Default.UnregisterAll(recipient);
            await audio.StopAsync();
            status.SetValue(driver, DriverStatus.NotInstalled);
            // Kill ends the process this test started; the using then disposes the Process handle.
            service.Kill();
        }
    }
}
