/*
 * Keeps a connection to the `\\.\XboxGIP` driver path open, reading incoming GIP frames on one
 * long-running loop and writing queued commands on another. Devices are tracked in a dictionary
 * keyed by device id, filled and emptied by announce and notification frames. Read replies are
 * handed to the matching device object, which also builds the command payloads this service wraps
 * in an XGIP header and queues. Start opens the handles, waits for the first frame, issues a
 * status IOCTL and runs a watchdog that resends device-info requests until MarkHandshakeComplete
 * is called, reconnecting if it never is. Stop cancels the shared token, completes the queue,
 * closes the handles and drops every device and light engine; the next Start replaces the token
 * and queue.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using CommunicationHub;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Platform.Common;
using BELDATIX.Platform.Services.Gamepad.Effects;
using BELDATIX.Platform.Services.GIP;
using Microsoft.Win32.SafeHandles;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Runtime.InteropServices;
using static BELDATIX.Common.ClutchTachi.Constants;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
namespace BELDATIX.Platform.Services.Gamepad;

public class GIPServiceImpl : IGIPService
{
    /// <summary>
    /// Size of the single receive buffer that ReadLoop reuses for every ReadFile call.
    /// </summary>
    private const int XGIP_BUFFERS_SIZE = 2080;

    /// <summary>
    /// Pause between failed attempts to open the driver handles.
    /// </summary>
    private const int GIP_CONNECTION_TIMEOUT = 250;
    /// <summary>
    /// If the first frame arrives later than this after the loops start, Start restarts the whole
    /// connection.
    /// </summary>
    private const int DEVICE_READY_TIMEOUT = 300;
    /// <summary>
    /// Pause between Stop and Start inside ReconnectService.
    /// </summary>
    private const int RECONNECT_TIMEOUT = 3000;
    /// <summary>
    /// Gap WriteLoop waits after each buffer it writes, or drops while the handle is invalid.
    /// </summary>
    private const int WRITE_COMMAND_INTERVAL_MS = 60;
    /// <summary>
    /// The watchdog waits this long once, then up to DEVICE_INFO_RETRY_COUNT more times after
    /// resending, so about 4 x 400 = 1600 ms pass before a reconnect.
    /// </summary>
    private const int DEVICE_INFO_RESPONSE_TIMEOUT_MS = 400;
    private const int DEVICE_INFO_RETRY_COUNT = 3;

    /// <summary>
    /// Set and cleared under _stateLock by Start and Stop, but read without the lock by the loops
    /// and public methods.
    /// </summary>
    private bool _running = false;
    /// <summary>
    /// Reset by Start for each connection and set by MarkHandshakeComplete; once true, repeat
    /// announces from known devices no longer trigger a new info request.
    /// </summary>
    private bool _deviceHandshakeComplete = false;
    /// <summary>
    /// 0/1 guard switched with Interlocked so only one InitGipStatus call issues the IOCTL at a
    /// time.
    /// </summary>
    private int _initGipStatusRunning;

    /// <summary>
    /// A completed BlockingCollection cannot accept items again, so Start swaps in a new one after
    /// a Stop.
    /// </summary>
    private BlockingCollection<byte[]> _writeQueue = new BlockingCollection<byte[]>();
    private SafeFileHandle _readHandle;
    private SafeFileHandle _writeHandle;
    /// <summary>
    /// One token shared by the connect loop, ReadLoop, WriteLoop and the watchdog; cancelled by
    /// Stop and replaced by the next Start.
    /// </summary>
    private CancellationTokenSource _cts = new CancellationTokenSource();
    /// <summary>
    /// Completed by ReadLoop on the first frame long enough to hold a GIPHDR; Start replaces it per
    /// connection and awaits it.
    /// </summary>
    private TaskCompletionSource<bool> _receivedReadTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly ConcurrentDictionary<ulong, ClutchTachiDevice> _activeDevices = new();
    private readonly ConcurrentDictionary<ulong, GipDeviceLightEngine> _lightEngines = new();
    private readonly object _stateLock = new();
    /// <summary>
    /// Replaced for every connection; the watchdog keeps its own reference, so a later restart does
    /// not complete or reset an older wait.
    /// </summary>
    private TaskCompletionSource<bool> _handshakeTcs = CreateHandshakeTcs();
    /// <summary>
    /// 0/1 guard that lets only one ReconnectService run at a time.
    /// </summary>
    private int _isReconnecting;

    private static TaskCompletionSource<bool> CreateHandshakeTcs() =>
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>
    /// 디바이스로부터 완전한 정보 수신 완료(handshake 완료) 시 호출합니다.
    /// </summary>
    public void MarkHandshakeComplete()
    {
        // The flag is set before the task completes so that a WaitForHandshakeAsync timing out at
        // the same moment still reads true.
        _deviceHandshakeComplete = true;
        _handshakeTcs.TrySetResult(true);
    }

    private ClutchTachiDevice GetDevice(ulong baseId)
    {
        _activeDevices.TryGetValue(baseId, out var device);
        // DUMMY_ID never arrives through an announce, so its virtual device is created on first
        // lookup and stored, and later lookups return that same object; other unknown ids give
        // null.
        if (device == null && baseId == DUMMY_ID)
        {
            var virtualDevice = new VirtualClutchTachiDevice(DUMMY_ID, VIRTUAL_VENDOR_ID, VIRTUAL_PRODUCT_ID);
            _activeDevices.AddOrUpdate(DUMMY_ID, virtualDevice, (key, oldValue) => virtualDevice);
            return virtualDevice;
        }
        return device;
    }

    /// <summary>
    /// Wraps a device payload: bytes 0-7 hold the id in platform byte order, byte 8 is raw[0], byte
    /// 10 is seqNo + 2, byte 12 is the payload length raw[3], and raw[3] bytes from raw offset 4
    /// follow the header. Returns 0 on success, -1 for a null or shorter-than-64 raw, -3 for a size
    /// query with zero size and -4 when cmdOut is too small. Example: seqNo 5 writes 7; seqNo 254
    /// wraps to 0 through the byte cast.
    /// </summary>
    private int BuildXGIPCommand(ulong id, byte seqNo, byte[] raw, int rawSize, byte[] cmdOut, ref int cmdOutSize)
    {
        if (raw == null || raw.Length < 64)
        {
            return -1;
        }

        // Command minimum size is 20 header + raw[3] length
        int totalSize = XGIP_HEADER_SIZE + raw[3];

        // A null cmdOut is a size query that only reports the needed length through cmdOutSize.
        if (cmdOut == null)
        {
            if (cmdOutSize == 0)
                return -3;

            cmdOutSize = totalSize;
            return 0;
        }

        // The frame is built in a temporary array, so cmdOut stays untouched when it is too small.
        byte[] cmd = new byte[totalSize];

        byte[] idBytes = BitConverter.GetBytes(id);
        Array.Copy(idBytes, cmd, idBytes.Length);

        cmd[8] = raw[0];
        cmd[10] = (byte)(seqNo + 2);
        cmd[12] = raw[3];

        Array.Copy(raw, 4, cmd, XGIP_HEADER_SIZE, raw[3]);

        if (cmdOutSize >= totalSize)
        {
            Array.Copy(cmd, cmdOut, totalSize);
            cmdOutSize = totalSize;
            return 0;
        }
        else
        {
            return -4;
        }
    }
    /// <summary>
    /// WriteLoop calls this after taking cmd off the queue, so it compares cmd only with buffers
    /// still waiting. A waiting buffer with the same first 8 bytes (device id) and the same bytes
    /// 21 and 22 counts as a match, so the older command is skipped and the newer one is written.
    /// </summary>
    private bool IsDuplicatedCommand(byte[] cmd)
    {
        bool identified = false;
        foreach (var tmp in _writeQueue)
        {
            identified = true;
            for (int i = 0; i < 8; i++)
            {
                if (tmp[i] != cmd[i])
                {
                    identified = false;
                    break;
                }
            }
            if (identified && (tmp[21] == cmd[21] && tmp[22] == cmd[22]))
            {
                return true;
            }
        }
        return false;
    }

    // Dummy 가 기존 sequence 값으로 sending command 하지 않을 수 있도록 skip this method
    private void SendCommand(ulong deviceId, byte sequence, byte[] request)
    {
        if (!_running || deviceId == DUMMY_ID)
        {
            return;
        }

        // Frames longer than this 128-byte scratch buffer make BuildXGIPCommand return -4, and the
        // command is dropped without notice.
        int buffersSize = 128;
        byte[] cmd = new byte[buffersSize];

        if (BuildXGIPCommand(deviceId, sequence, request, request.Length, cmd, ref buffersSize) != 0)
        {
            return;
        }
        // Only the built length is queued, so WriteFile sends exactly the frame size.
        byte[] buffer = new byte[buffersSize];
        Array.Copy(cmd, buffer, buffersSize);

        // Stop can complete the queue between the check and Add; the InvalidOperationException Add
        // then throws is swallowed, so callers see no failure.
        try
        {
            if (!_writeQueue.IsAddingCompleted)
            {
                _writeQueue.Add(buffer);
            }
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// Returns true for any known device, even when SendCommand returns early because the service
    /// is not running.
    /// </summary>
    public bool SwitchProfile(ulong baseId, byte profileId)
    {
        var device = GetDevice(baseId);
        if (device == null)
            return false;

        byte[] request = device.CreateSwitchProfileCommand(profileId);

        SendCommand(baseId, device.Sequence, request);
        return true;
    }
    private GipDeviceLightEngine GetLightEngine(ulong baseId)
    {
        _lightEngines.TryGetValue(baseId, out var lightEngine);
        return lightEngine;
    }
    /// <summary>
    /// 디바이스 밝기를 변경하고 라이트 엔진 밝기값까지 변경합니다.
    /// </summary>
    public bool ChangeBrightness(ulong baseId, byte brightness)
    {
        var device = GetDevice(baseId);
        if (device == null)
            return false;
        // Without a light engine for the id, nothing is sent and the method returns false.
        if (!UpdateLightEngineBrightness(baseId, brightness))
            return false;
        byte[] request = device.CreateChangeBrightnessCommand(brightness);
        SendCommand(baseId, device.Sequence, request);
        // This returns true once the command is queued.
        return true;
    }
    /// <summary>
    /// 라이트 엔진 밝기값을 변경합니다.
    /// </summary>
    public bool UpdateLightEngineBrightness(ulong baseId, byte brightness)
    {
        var lightEngine = GetLightEngine(baseId);
        if (lightEngine == null)
            return false;
        // ChangeBrightness on the engine is only called when the value actually differs.
        if (lightEngine.GetBrightness() != brightness)
            lightEngine.ChangeBrightness(brightness);
        return true;
    }

    /// <summary>
    /// 라이팅 효과를 디바이스에 전송하고 라이트 엔진에 적용합니다.
    /// </summary>
    public bool ApplyEffects(ulong baseId, GIPLightEffect effect)
    {
        if (!_running)
            return false;
        var device = GetDevice(baseId);
        if (device == null)
            return false;

        byte[] request = device.CreateEffectCommand(effect);
        // A null request means the device produced no command for this effect; nothing is sent and
        // the engine is left as it was.
        if (request == null)
            return false;
        SendCommand(baseId, device.Sequence, request);  
        GipDeviceLightEngine lightEngine = GetLightEngine(baseId);
        EffectBase effectBase = EffectBase.Create(effect);

        // A missing light engine does not change the result: the command is already queued and
        // true is returned.
        if (lightEngine != null)
            lightEngine.ApplyEffect(effectBase);

        return true;
    }
   
    /// <summary>
    /// 라이트 엔진에 효과를 적용합니다.
    /// </summary>
    public void ApplyEffect(ulong baseId, EffectBase effect)
    {
        // Changes only the local light engine; no command is sent to the hardware, but the service
        // must still be running and the device known.
        if (!_running)
            return;
        var device = GetDevice(baseId);
        if (device == null)
            return;

        GipDeviceLightEngine lightEngine = GetLightEngine(baseId);
        lightEngine?.ApplyEffect(effect);
    }

    public void Start()
    {
        // The lock makes the running check and the token and queue swap atomic with respect to
        // Stop.
        lock (_stateLock)
        {
            if (_running)
            {
                return;
            }
            // After a Stop the token is cancelled and the queue completed, and neither can be
            // reused, so both are replaced.
            if (_cts.IsCancellationRequested)
            {
                _cts.Dispose();
                _cts = new CancellationTokenSource();
                _writeQueue.Dispose();
                _writeQueue = new BlockingCollection<byte[]>();
            }
            _running = true;

            // The connection work runs in the background, so Start returns before any handle is
            // open.
            Task.Run(async () =>
            {
                try
                {
                    // Retries until both handles open or the token is cancelled; cancellation
                    // during Task.Delay ends in the OperationCanceledException handler.
                    while (!_cts.Token.IsCancellationRequested)
                    {
                        string xboxGip = @"\\.\XboxGIP";
                        // Opens the device for read and write access, shared for read and write,
                        // as an existing file.
                        _readHandle = Win32APIs.CreateFile(
                            xboxGip,
                            0xC0000000,
                            3,
                            IntPtr.Zero,
                            3,
                            0,
                            IntPtr.Zero);

                        if (_readHandle.IsInvalid)
                        {
                            await Task.Delay(GIP_CONNECTION_TIMEOUT, _cts.Token);
                            continue;
                        }

                        // The second handle uses write-only access and is the one WriteLoop writes
                        // through.
                        _writeHandle = Win32APIs.CreateFile(
                            xboxGip,
                            0x40000000,
                            3,
                            IntPtr.Zero,
                            3,
                            0,
                            IntPtr.Zero);

                        if (!_writeHandle.IsInvalid)
                        {
                            break;
                        }

                        // The read handle is closed when the write handle fails, so each retry
                        // opens a fresh pair.
                        _readHandle.Dispose();
                        await Task.Delay(GIP_CONNECTION_TIMEOUT, _cts.Token);
                    }

                    if (_cts.Token.IsCancellationRequested)
                    {
                        return;
                    }

                    // A new completion source per connection keeps a task completed by an earlier
                    // connection from satisfying this wait.
                    _receivedReadTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    // Both loops block on synchronous Win32 calls, so they run as long-running
                    // tasks.
                    Task.Factory.StartNew(ReadLoop, TaskCreationOptions.LongRunning);
                    Task.Factory.StartNew(WriteLoop, TaskCreationOptions.LongRunning);

                    var startTime = DateTime.Now;
                    // The wait itself has no timeout; elapsed time is checked only once the first
                    // frame arrives. Example: a first frame after 450 ms exceeds 300 ms, so the
                    // connection is torn down, paused 3 s and reopened.
                    await _receivedReadTcs.Task.WaitAsync(_cts.Token);
                    if ((DateTime.Now - startTime).TotalMilliseconds > DEVICE_READY_TIMEOUT)
                    {
                        await ReconnectService();
                        return;
                    }

                    // Handshake state is reset before the status IOCTL so any completion for this
                    // connection lands on the new completion source.
                    _deviceHandshakeComplete = false;
                    _handshakeTcs = CreateHandshakeTcs();
                    // Local copies keep the watchdog bound to this connection's completion source
                    // and token even if a restart replaces the fields.
                    var handshakeTcs = _handshakeTcs;
                    var token = _cts.Token;

                    InitGipStatus();
                    // 재전송 검증은 로컬 Task·토큰을 사용하고 별도 task로 돌린다.
                    _ = HandshakeWatchdogAsync(handshakeTcs, token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                }
            });
        }
    }

    /// <summary>
    /// Returns true at once if the flag is already set; cancellation is not caught here and reaches
    /// the caller as OperationCanceledException.
    /// </summary>
    private async Task<bool> WaitForHandshakeAsync(
        TaskCompletionSource<bool> handshakeTcs,
        int timeoutMs,
        CancellationToken token)
    {
        if (_deviceHandshakeComplete)
        {
            return true;
        }

        try
        {
            await handshakeTcs.Task.WaitAsync(TimeSpan.FromMilliseconds(timeoutMs), token);
            return true;
        }
        catch (TimeoutException)
        {
            // completion과 timeout이 거의 동시에 끝나는 경우 completion 결과를 우선한다
            return _deviceHandshakeComplete;
        }
    }

    /// <summary>
    /// With no tracked devices nothing is sent, and the following wait simply times out.
    /// </summary>
    private void RetryGetBasicDeviceInformation()
    {
        foreach (var device in _activeDevices.Values)
        {
            GetBasicDeviceInformation(device.DeviceId);
        }
    }

    /// <summary>
    /// Runs unawaited, so every exception is swallowed here; on a full timeout it restarts the
    /// connection through ReconnectService.
    /// </summary>
    private async Task HandshakeWatchdogAsync(TaskCompletionSource<bool> handshakeTcs, CancellationToken token)
    {
        try
        {
            // GET_DEVICE_INFO 응답을 기다리다 지연됐다면 재전송 후 다시 대기한다
            if (await WaitForHandshakeAsync(handshakeTcs, DEVICE_INFO_RESPONSE_TIMEOUT_MS, token))
            {
                return;
            }

            // Each round resends the device-info request to every tracked device before waiting
            // again.
            for (int attempt = 0; attempt < DEVICE_INFO_RETRY_COUNT; attempt++)
            {
                if (!_running || token.IsCancellationRequested)
                {
                    return;
                }

                RetryGetBasicDeviceInformation();
                if (await WaitForHandshakeAsync(handshakeTcs, DEVICE_INFO_RESPONSE_TIMEOUT_MS, token))
                {
                    return;
                }
            }

            // 재시도 중 handshake가 완료됐는지 다시 확인한다
            if (_deviceHandshakeComplete || !_running || token.IsCancellationRequested)
            {
                return;
            }

            await ReconnectService();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception)
        {
        }
    }

    public void Stop()
    {
        lock (_stateLock)
        {
            // Returns early only when already stopped with a cancelled token; a never-started
            // instance still cancels its unused token and completes its queue, and the next Start
            // replaces both.
            if (!_running && (_cts == null || _cts.IsCancellationRequested))
            {
                // 이미 정지 상태이며 재시작이 가능할 때만 건너뜀
                return;
            }

            _running = false;

            if (_cts != null && !_cts.IsCancellationRequested)
            {
                // Cancelling ends the connect loop, the watchdog wait and the consuming
                // enumeration in WriteLoop; ReadLoop checks the token before each read.
                _cts.Cancel();
            }

            if (_writeQueue != null && !_writeQueue.IsAddingCompleted)
            {
                // After this, SendCommand skips adding and WriteLoop ends once the remaining items
                // are taken.
                _writeQueue.CompleteAdding();
            }

            if (_readHandle != null && !_readHandle.IsClosed)
            {
                // Disposing the handles makes later ReadFile calls fail; ReadLoop returns on the
                // invalid-handle error code.
                _readHandle.Dispose();
            }

            if (_writeHandle != null && !_writeHandle.IsClosed)
            {
                _writeHandle.Dispose();
            }

            // Devices are announced as disconnected before the dictionary is cleared, and light
            // engines are stopped and removed, so StartLightEngine makes new ones for the same
            // ids.
            foreach (var device in _activeDevices.Values)
            {
                // GIP 서비스가 연결 중인 디바이스를 모두 해제하는 메세지를 전송합니다.
                WeakReferenceMessenger.Default.Send(new ValueChangedMessage<ulong>(device.DeviceId), Constants.MessengerChannel.DISCONNECTED_DEVICE);
            }
            _activeDevices.Clear();
            // Each engine is stopped before the dictionary is cleared, so no engine keeps running
            // without an entry.
            foreach (var lightEngine in _lightEngines.Values)
            {
                lightEngine.Stop();
            }
            _lightEngines.Clear();
        }
    }

    /// <summary>
    /// An engine is created only once per id; a repeat call with different keys keeps the existing
    /// engine and its keys and still returns true.
    /// </summary>
    public bool StartLightEngine(ulong baseId, ObservableCollection<LightElement> keys)
    {
        var device = GetDevice(baseId);
        if (device == null)
            return false;
        var lightEngine = GetLightEngine(baseId);
        if (lightEngine == null)
        {
            lightEngine = new GipDeviceLightEngine(baseId, keys);
            _lightEngines.AddOrUpdate(baseId, lightEngine, (key, oldValue) => lightEngine);
            lightEngine.Start();
            // 가상 디바이스는 프로파일의 라이팅 효과를 라이트 엔진에 반영
            if(baseId == DUMMY_ID)
            {
                EffectBase effectBase = EffectBase.Create(device.Profile.LightEffect);
                lightEngine?.ApplyEffect(effectBase);
            }
            
        }
        return true;
    }

    /// <summary>
    /// The engine is stopped and removed, so a later StartLightEngine creates a new one for the id.
    /// </summary>
    public bool StopLightEngine(ulong baseId)
    {
        var lightEngine = GetLightEngine(baseId);
        if (lightEngine == null)
        {
            return false;
        }
        lightEngine?.Stop();
        _lightEngines.TryRemove(baseId, out var _);
        return true;
    }

    /// <summary>
    /// Handlers attach to the current engine only; after Stop or StopLightEngine replaces it, they
    /// must be registered again.
    /// </summary>
    public bool RegisterFrameHandler(ulong baseId, Action<byte[]> handler)
    {
        var lightEngine = GetLightEngine(baseId);
        if (lightEngine != null)
        {
            lightEngine.RegisterFrameHandler(handler);
            return true;
        }
        return false;
    }
    public bool UnregisterFrameHandler(ulong baseId, Action<byte[]> handler)
    {
        var lightEngine = GetLightEngine(baseId);
        if (lightEngine != null)
        {
            lightEngine?.UnregisterFrameHandler(handler);
            return true;
        }
        return false;
    }

    public bool RemapButtons(ulong baseId, Dictionary<GamePadDestinationKeyCode, GamePadDestinationKeyCode?> map)
    {
        var device = GetDevice(baseId);
        if (device == null || map == null)
            return false;

        // Every key already in the profile is rewritten: keys found in map take its value, which
        // may be null, and the others map to themselves. Example: config {A, B} with map {A: B}
        // becomes A to B and B to B. The command is built from map, not from the updated config.
        var remappableButtonConfig = device.Profile.RemappableButtonConfig;
        foreach (var key in remappableButtonConfig.Keys)
        {
            if (map.TryGetValue(key, out var value))
            {
                device.Profile.RemappableButtonConfig[key] = value;
            }
            else
            {
                device.Profile.RemappableButtonConfig[key] = key;
            }
        }
        var request = device.CreateSetRemappableButtonCommand(device.Profile.ProfileId, map);

        SendCommand(baseId, device.Sequence, request);
        return true;
    }

    public bool ConfigureTriggerButtons(ulong baseId, Dictionary<GamePadDestinationKeyCode, CalibrationKey> buttons)
    {
        var device = GetDevice(baseId);
        if (device == null || device.Profile == null)
            return false;
        byte profileId = device.Profile.ProfileId;
        var rapidTriggerConfig = device.Profile.RapidTriggerConfig;
        // Keys missing from buttons, or given null, get profile defaults: the RT profile turns
        // rapid trigger on with press and release 1, the normal profile turns it off with
        // actuation 0.5, the custom profile turns it off with actuation 2, and any other profile
        // id leaves them unchanged.
        foreach (var key in rapidTriggerConfig)
        {
            if (buttons.TryGetValue(key.Key, out var calibrationKey) && calibrationKey != null)
            {
                key.Value.RapidTriggerEnabled = calibrationKey.RapidTriggerEnabled;
                key.Value.ActuationPoint = calibrationKey.ActuationPoint;
                key.Value.RapidTriggerPress = calibrationKey.RapidTriggerPress;
                key.Value.RapidTriggerRelease = calibrationKey.RapidTriggerRelease;
            }
            else
            {
                switch (device.Profile?.ProfileId)
                {
                    case GIPDeviceProfile.PROFILE_ID_RT:
                        key.Value.RapidTriggerEnabled = true;
                        key.Value.RapidTriggerPress = 1;
                        key.Value.RapidTriggerRelease = 1;
                        break;
                    case GIPDeviceProfile.PROFILE_ID_NORMAL:
                        key.Value.RapidTriggerEnabled = false;
                        key.Value.ActuationPoint = 0.5;
                        break;
                    case GIPDeviceProfile.PROFILE_ID_CUSTOM:
                        key.Value.RapidTriggerEnabled = false;
                        key.Value.ActuationPoint = 2;
                        break;
                }
            }
        }
        // The command carries only the caller's buttons; the defaults above change the local
        // profile alone.
        var request = device.CreateSetTriggerButtonCommand(profileId, buttons);

        SendCommand(baseId, device.Sequence, request);
        return true;
    }

    public bool ChangeSOCDStatus(ulong baseId, GIPSOCDStatus status)
    {
        var device = GetDevice(baseId);
        if (device == null)
            return false;

        // The local profile is updated before the command is queued, whether or not the service is
        // running.
        device.Profile.SOCDStatus = status;
        byte[] request = device.CreateSetSOCDCommand(device.Profile.ProfileId, (byte)status);

        SendCommand(baseId, device.Sequence, request);
        return true;
    }

    /// <summary>
    /// This is the device-info request the watchdog and the IOCTL-status refresh resend to each
    /// tracked device.
    /// </summary>
    public void GetBasicDeviceInformation(ulong baseId)
    {
        var device = GetDevice(baseId);
        if (device == null)
        {
            return;
        }
        var request = device.CreateGetDeviceInfoCommand();

        SendCommand(baseId, device.Sequence, request);
    }
    public void GetDeviceInformation(ulong baseId, byte profileId)
    {
        var device = GetDevice(baseId);
        if (device == null)
        {
            return;
        }

        // 기본 디바이스 정보
        var request = device.CreateGetTriggerButtonCommand(profileId);
        SendCommand(baseId, device.Sequence, request);
        request = device.CreateGetSOCDCommand(profileId);
        SendCommand(baseId, device.Sequence, request);
        request = device.CreateGetRemappableButtonCommand(profileId);
        SendCommand(baseId, device.Sequence, request);
        request = device.CreateGetEffectCommand(profileId);
        SendCommand(baseId, device.Sequence, request);
        request = device.CreateGetBrightnessCommand(profileId);
        SendCommand(baseId, device.Sequence, request);
    }

    public GIPDeviceProfile GetCurrentDeviceProfile(ulong baseId)
    {
        var device = GetDevice(baseId);
        if (device == null)
        {
            return null;
        }
        return device.Profile;
    }

    private void ReadLoop()
    {
        bool firstLoaded = false;
        byte[] buffers = new byte[XGIP_BUFFERS_SIZE];
        uint lpNumberOfBytesRead;

        while (!_cts.Token.IsCancellationRequested && _readHandle != null)
        {
            // A failed or empty read that reports 995 (operation aborted) ends the loop, 6
            // (invalid handle, as after Stop disposes it) returns, and any other error retries at
            // once.
            if (!Win32APIs.ReadFile(_readHandle, buffers, (uint)buffers.Length, out lpNumberOfBytesRead, IntPtr.Zero) || lpNumberOfBytesRead == 0)
            {
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode == 995)
                {
                    break;
                }

                if (errorCode == 6)
                {
                    return;
                }
                continue;
            }

            // Frames too short for a header are ignored and do not count as the first frame.
            if (lpNumberOfBytesRead < Marshal.SizeOf<GIPHDR>())
            {
                continue;
            }

            if (!firstLoaded)
            {
                _receivedReadTcs?.TrySetResult(true);
                firstLoaded = true;
            }

            // 수신 데이터를 수신 루프 안에서 해석한다
            ParseAndProcessHeader(buffers, lpNumberOfBytesRead);
        }
    }

    private void ParseAndProcessHeader(byte[] data, uint lpNumberOfBytesRead)
    {
        // P/Invoke 구조체 변환에만 pinning 사용하고, 수신 버퍼 자체는 동기 처리 후 재사용한다
        var gcHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            // The header is read from the start of the pinned buffer; only the first
            // lpNumberOfBytesRead bytes belong to this frame.
            var header = Marshal.PtrToStructure<GIPHDR>(gcHandle.AddrOfPinnedObject());
            switch (header.commandId)
            {
                case (byte)GIPCommandId.GIP_VIRTUAL_KEY:
                case (byte)GIPCommandId.GIP_PROFILE_SWITCH:
                case (byte)GIPCommandId.GIP_IOCTL_RESP:
                case (byte)GIPCommandId.GIP_INPUT_REPORT:
                case (byte)GIPCommandId.GIP_DISCOVERY:
                    break;
                case (byte)GIPCommandId.GIP_NOTIFICATIONS:
                    // A notification with the high bit of its first argument set is ignored;
                    // otherwise the device is removed and reported disconnected, and losing the
                    // last device starts a full reconnect.
                    if ((data[GIP_NOTIFICATIONS_ARG_0_BYTE_OFFSET] & 0x80) == 0x80)
                    {
                        break;
                    }
                    _activeDevices.TryRemove(header.deviceId, out _);
                    WeakReferenceMessenger.Default.Send(new ValueChangedMessage<ulong>(header.deviceId), Constants.MessengerChannel.DISCONNECTED_DEVICE);

                    if (_activeDevices.IsEmpty)
                    {
                        _ = ReconnectService();
                    }
                    break;
                case (byte)GIPCommandId.GIP_ANNOUNCE: // connection 
                    {
                        var baseId = header.deviceId;
                        // The device description is read from the same buffer start as the header.
                        GIPDesc desc = Marshal.PtrToStructure<GIPDesc>(Marshal.UnsafeAddrOfPinnedArrayElement(data, 0));

                        // Only the one accepted VID and PID pair is tracked; announces from other
                        // devices are ignored.
                        if (desc.vendor_id != XBOX_G2_ULTIMATE_VID || desc.product_id != XBOX_G2_ULTIMATE_PID)
                            break;

                        // A new device is registered with the header's sequence, while a known one
                        // only takes the new sequence.
                        bool isNewDevice = !_activeDevices.TryGetValue(baseId, out var gipDevice);
                        if (isNewDevice)
                        {
                            gipDevice = new ClutchTachiDevice()
                            {
                                DeviceId = baseId,
                                Sequence = header.sequence,
                                VID = desc.vendor_id,
                                PID = desc.product_id,
                            };
                            _activeDevices.TryAdd(baseId, gipDevice);
                        }
                        else
                        {
                            gipDevice.Sequence = header.sequence;
                        }

                        // A known device re-announcing after the handshake gets no new request; a
                        // new device, or any device before the handshake, is asked for its info.
                        if (!isNewDevice && _deviceHandshakeComplete)
                            break;

                        var request = gipDevice.CreateGetDeviceInfoCommand();
                        SendCommand(baseId, gipDevice.Sequence, request);
                    }
                    break;
                case (byte)GIPCommandId.GIP_IOCTL_STATUS:
                    {
                        // A status frame with byte 20 equal to 1 makes every tracked device get a
                        // fresh info request.
                        if (data[20] == 1)
                        {
                            RefreshActiveDeviceInformation();
                        }
                    }
                    break;
                case (byte)GIPCommandId.GIP_OBJECT_DATA:
                    break;
            }

            // Read replies are handled after the switch because no case there matches them.
            if (header.commandId == (byte)GIPCommandId.GIP_READ_REPLY)
            {
                var gipDevice2 = GetDevice(header.deviceId);
                if (gipDevice2 == null)
                    return;
                // Only the bytes actually read are copied, so the device gets a frame of exactly
                // the received length.
                ReadOnlySpan<byte> receivedFrame = data.AsSpan(0, (int)lpNumberOfBytesRead);
                // 수신 버퍼는 재사용되므로 명시적으로 복사한다
                byte[] data2 = receivedFrame.ToArray();

                gipDevice2.OnDataReceived(this, data2);
            }
        }
        finally
        {
            // Freed in finally so the buffer is unpinned even when parsing or a device handler
            // throws.
            gcHandle.Free();
        }
    }

    private void InitGipStatus()
    {
        // Needs an open read handle; the IOCTL result is not checked.
        if (_readHandle == null || _readHandle.IsInvalid || _readHandle.IsClosed)
            return;
        // A second caller returns at once instead of issuing an overlapping IOCTL.
        if (Interlocked.CompareExchange(ref _initGipStatusRunning, 1, 0) != 0)
        {
            return;
        }

        try
        {
            Win32APIs.DeviceIoControl(_readHandle, 0x40001CD0, IntPtr.Zero, 0, IntPtr.Zero, 0, out uint nr, IntPtr.Zero);
        }
        finally
        {
            Interlocked.Exchange(ref _initGipStatusRunning, 0);
        }
    }

    private void WriteLoop()
    {
        try
        {
            // Blocks until an item arrives or the token is cancelled; after CompleteAdding the
            // enumeration ends once the queue is empty.
            foreach (var buffer in _writeQueue.GetConsumingEnumerable(_cts.Token))
            {
                // Buffers taken while the write handle is invalid are dropped, not requeued.
                if (_writeHandle != null && !_writeHandle.IsInvalid)
                {
                    if (IsDuplicatedCommand(buffer))
                    {
                        continue;
                    }

                    Win32APIs.WriteFile(_writeHandle, buffer, (uint)buffer.Length, out _, IntPtr.Zero);
                }
                // Sleeps up to 60 ms but wakes early on cancellation; a skipped duplicate
                // continues without this wait.
                SpinWait.SpinUntil(() => _cts.Token.IsCancellationRequested, WRITE_COMMAND_INTERVAL_MS);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private Task ReconnectService()
    {
        // A concurrent caller gets an already completed task, not the reconnect that is running.
        if (Interlocked.CompareExchange(ref _isReconnecting, 1, 0) == 1)
            return Task.CompletedTask;

        // Stop reports every device disconnected and drops them, then after a 3 s pause Start
        // reconnects in the background; the guard is cleared once Start returns, before the new
        // connection is up.
        return Task.Run(async () =>
        {
            try
            {
                Stop();
                await Task.Delay(RECONNECT_TIMEOUT);
                Start();
            }
            finally
            {
                Interlocked.Exchange(ref _isReconnecting, 0);
            }
        });
    }

    /// <summary>
    /// Called for a status frame with byte 20 equal to 1; with no tracked devices nothing is sent.
    /// </summary>
    private void RefreshActiveDeviceInformation()
    {
        foreach (var device in _activeDevices.Values)
        {
            GetBasicDeviceInformation(device.DeviceId);
        }
    }
    /// <summary>
    /// 핸드셰이크 완료된 디바이스를 UI 계층에 노출합니다.
    /// 연결 완료 시점에 명시적으로 알림을 전송합니다.
    /// </summary>
    public void NotifyDeviceReady(ulong baseId)
    {
        // An unknown id sends nothing, while DUMMY_ID creates its virtual device here if it is
        // missing.
        var device = GetDevice(baseId);
        if (device == null)
            return;

        WeakReferenceMessenger.Default.Send(
            new ValueChangedMessage<DeviceInformation>(device.Information),
            Constants.MessengerChannel.DEVICE_READY);
    }
}
