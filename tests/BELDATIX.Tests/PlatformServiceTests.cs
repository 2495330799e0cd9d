/*
 * Runs platform services directly, outside the App. GIPServiceImpl is driven with an unknown id
 * and with its built-in virtual gamepad id, and the tests check what Start, Stop, ApplyEffects,
 * StartLightEngine and the frame handler return or produce. Frames arrive on the service's own
 * thread and are collected in a BlockingCollection, then decoded from FlatBuffers. The audio,
 * mouse and auto-launch services are checked only off Windows, where their values fall back to -1,
 * null, false or empty.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.Platform.Services.General;
using BELDATIX.Platform.Services.Mouse;
using Common;
using Google.FlatBuffers;
using Xunit;

namespace BELDATIX.Tests;

public class GipServiceTests
{
    /// <summary>
    /// An id no gamepad has; every per-device call below must refuse it.
    /// </summary>
    private const ulong UnknownDevice = 0x42;
    /// <summary>
    /// A plain effect used only to probe whether ApplyEffects accepts anything.
    /// </summary>
    private static readonly GIPLightEffect Solid = new() { Mode = GIPLightEffectMode.Solid, ColorType = GIPLightColorType.Color1 };

    [Fact]
    public void WithNoGamepad_UnknownIdsAreRefused_AndEffectsAreTakenOnlyWhileRunning_AlsoAfterARestart()
    {
        IGIPService gip = new GIPServiceImpl();
        gip.Start();
        try
        {
            // Each call for the unknown id reports failure, by false or by a null profile, rather
            // than throwing.
            Assert.False(gip.SwitchProfile(UnknownDevice, 1));
            Assert.False(gip.StartLightEngine(UnknownDevice, []));
            Assert.False(gip.StopLightEngine(UnknownDevice));
            Assert.Null(gip.GetCurrentDeviceProfile(UnknownDevice));
            // The virtual id accepts effects while the service is started.
            Assert.True(gip.ApplyEffects(IGIPService.GIP_VIRTUAL_DEVICE, Solid));

            gip.Stop();
            // After Stop the same call is refused, and after a new Start it is accepted again.
            Assert.False(gip.ApplyEffects(IGIPService.GIP_VIRTUAL_DEVICE, Solid));

            gip.Start();
            Assert.True(gip.ApplyEffects(IGIPService.GIP_VIRTUAL_DEVICE, Solid));
        }
        finally
        {
            gip.Stop();
        }
    }

    [Fact]
    public void VirtualGamepad_HasItsProfile_AndItsLightEngineSendsWaveFramesToTheHandler()
    {
        IGIPService gip = new GIPServiceImpl();
        // Read without calling Start: the virtual gamepad's profile exists before the service
        // runs, and its light effect mode is Wave.
        var profile = gip.GetCurrentDeviceProfile(IGIPService.GIP_VIRTUAL_DEVICE);
        Assert.NotNull(profile);
        Assert.Equal(GIPLightEffectMode.Wave, profile.LightEffect.Mode);

        var keys = new ObservableCollection<LightElement>
        {
            new() { Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(0, 0)) },
            new() { Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(3, 1)) },
        };
        var frames = new BlockingCollection<byte[]>();
        // The light engine also starts without Start having been called.
        Assert.True(gip.StartLightEngine(IGIPService.GIP_VIRTUAL_DEVICE, keys));
        try
        {
            // The first frame must arrive within 5 seconds of registering the handler.
            Assert.True(gip.RegisterFrameHandler(IGIPService.GIP_VIRTUAL_DEVICE, frames.Add));
            Assert.True(frames.TryTake(out var frame, TimeSpan.FromSeconds(5)));

            var message = LightEngine.Message.GetRootAsMessage(new ByteBuffer(frame));
            Assert.Equal(IGIPService.GIP_VIRTUAL_DEVICE, message.BaseId);
            Assert.Equal(LightEngine.Action.FramesData, message.ActionType);
            var data = message.ActionAsFramesData();
            Assert.Equal(keys.Count, data.PositionColorLength);
            var second = data.PositionColor(1)!.Value;
            // The frame keeps the order of the keys given, and the second key's grid position (3,
            // 1) comes back as its X and Y.
            Assert.Equal((3, 1), ((int)second.Position!.Value.X, (int)second.Position!.Value.Y));
        }
        finally
        {
            Assert.True(gip.StopLightEngine(IGIPService.GIP_VIRTUAL_DEVICE));
        }
        // Once the engine is stopped, registering a handler for the id fails.
        Assert.False(gip.RegisterFrameHandler(IGIPService.GIP_VIRTUAL_DEVICE, frames.Add));
    }

    [Fact]
    public void VirtualGamepad_AWaveApplied_ShowsItsKeyInTheWavesRedToOrangeStretch()
    {
        IGIPService gip = new GIPServiceImpl();
        var keys = new ObservableCollection<LightElement>
        {
            new() { Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(0, 0)) },
        };
        var frames = new BlockingCollection<byte[]>();
        gip.Start();
        try
        {
            // The slowest wave (30 s a cycle) puts a lone key just past the orange stop, red 255, blue 0.
            Assert.True(gip.StartLightEngine(IGIPService.GIP_VIRTUAL_DEVICE, keys));
            // The speed value is taken as it stands, and the expected colour depends on it; the
            // effect is applied before the handler is registered.
            Assert.True(gip.ApplyEffects(IGIPService.GIP_VIRTUAL_DEVICE, new GIPLightEffect { Mode = GIPLightEffectMode.Wave, Speed = 124 }));
            Assert.True(gip.RegisterFrameHandler(IGIPService.GIP_VIRTUAL_DEVICE, frames.Add));
            Assert.True(frames.TryTake(out var frame, TimeSpan.FromSeconds(5)));

            var color = LightEngine.Message.GetRootAsMessage(new ByteBuffer(frame)).ActionAsFramesData().PositionColor(0)!.Value.Color!.Value;
            // The ranges allow for the wave moving a little between engine start and the frame
            // being taken.
            Assert.InRange(color.R, 250, 255);
            Assert.InRange(color.B, 0, 5);
        }
        finally
        {
            gip.StopLightEngine(IGIPService.GIP_VIRTUAL_DEVICE);
            gip.Stop();
        }
    }

    [Fact]
    public void VirtualGamepad_LightEngineStartedAgainAfterAServiceRestart_SendsFrames()
    {
        IGIPService gip = new GIPServiceImpl();
        var keys = new ObservableCollection<LightElement>
        {
            new() { Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(0, 0)) },
        };
        var frames = new BlockingCollection<byte[]>();
        gip.Start();
        Assert.True(gip.StartLightEngine(IGIPService.GIP_VIRTUAL_DEVICE, keys));
        // A reconnect stops and starts the service; the device then starts its light engine again.
        gip.Stop();
        gip.Start();
        try
        {
            Assert.True(gip.StartLightEngine(IGIPService.GIP_VIRTUAL_DEVICE, keys));
            Assert.True(gip.RegisterFrameHandler(IGIPService.GIP_VIRTUAL_DEVICE, frames.Add));
            Assert.True(frames.TryTake(out _, TimeSpan.FromSeconds(5)));
        }
        finally
        {
            gip.StopLightEngine(IGIPService.GIP_VIRTUAL_DEVICE);
            gip.Stop();
        }
    }
}

public class WindowsOnlyServiceTests
{
    [Fact]
    public void AudioMouseAndAutoLaunchServices_FailSoftlyWhereTheirWindowsApisAreMissing()
    {
        // Skipped on Windows, where these services would reach the real system.
        Assert.SkipWhen(OperatingSystem.IsWindows(), "Checks the soft failure where Core Audio, the registry and user32 are absent.");

        // The audio service is disposable, so it is disposed when the block ends.
        using (IAudioService audio = new AudioService())
        {
            Assert.Empty(audio.GetAudioEndpoints());
            // -1 and null are how these services report a value that could not be read.
            Assert.Equal(-1, audio.GetVolume("missing"));
            Assert.False(audio.SetVolume("missing", 10));
            Assert.Null(audio.GetMuteState("missing"));
        }

        IMousePropertiesService mouse = new MousePropertiesServiceImpl();
        Assert.Equal(-1, mouse.GetMouseSensitivity());
        Assert.Equal(-1, mouse.GetMouseDoubleClickSpeed());
        Assert.Null(mouse.GetEnhancedMousePrecision());
        Assert.False(mouse.SetMouseSensitivity(10));

        IAutoLaunchService autoLaunch = new AutoLaunchServiceImpl();
        // Enabling auto-launch does not stick here: the query right after still reports false.
        autoLaunch.SetAutoLaunch(true);
        Assert.False(autoLaunch.IsAutoLaunchEnabled());
        // Monitoring must start and stop without throwing.
        autoLaunch.StartMonitoring();
        autoLaunch.StopMonitoring();
    }
}
