/*
 * Keeps a ZeroMQ request client and a multi-topic subscriber connected to the audio engine
 * process, and forwards device selection and audio setting commands to it. StartAsync registers
 * for device added and removed messages, then starts a background loop that retries until both the
 * client and the subscriber connect; only then does it set IsConnected and start the engine. The
 * loop, the base ID setters and getters, the device handlers and the command wrappers all share
 * the single _clientLock semaphore. Most public entry points do nothing while _isConnected is
 * false. The base ID setters also require ServiceStatus to be Started, and a launcher restart
 * marks it Restarted until the loop reconnects.
 */
using Avalonia.Controls.Documents;
using Avalonia.Threading;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.Devices;
using BELDATIX.Messages.General;
using BELDATIX.Messages.Services;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Services;
using BELDATIX.Services.Drivers;
using BELDATIX.Services.Launchers;
using NetMQ.Sockets;
using Serilog;
using Splat;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.IPC.Managers;

internal partial class AudioEngineManager : ObservableObject, IServiceManager, IService, IDisposable, IRecipient<ServiceStatusChangedMessage>
{

    // --------------------------------------------------

    public bool IsConnected { 
        // The setter only acts on a real change. It then broadcasts
        // ManagerConnectionStateChangedMessage with this manager and the new state. This is also
        // the only place where Restarted becomes Started again, and that happens on any change,
        // including a change to false.
        get => _isConnected; 
        private set {
	        if (_isConnected != value) {
		        _isConnected = value;
		        WeakReferenceMessenger.Default.
			        Send(new ManagerConnectionStateChangedMessage((this, _isConnected)));
		        if (_serviceStatus == ServiceStatus.Restarted) _serviceStatus = ServiceStatus.Started;
	        }
        }
    }

    /// <summary>
    /// The private setter is used in design mode and in Receive; StartAsync and StopAsync write
    /// _serviceStatus directly, so nothing observes either path.
    /// </summary>
    public ServiceStatus ServiceStatus { get => _serviceStatus; private set => _serviceStatus = value; }

    /// <summary>
    /// A non-null value marks a start that has not been undone by StopAsync or Dispose. StartAsync
    /// refuses to run again while it is set, and the background loop stops retrying once it is
    /// cancelled.
    /// </summary>
    private CancellationTokenSource _cts;
    /// <summary>
    /// A binary, non-reentrant semaphore. Code that already holds it must call the Internal helpers
    /// directly, because calling a public method that waits on it again would block forever.
    /// </summary>
    private readonly SemaphoreSlim _clientLock = new(1, 1);
    /// <summary>
    /// Base IDs of the selected output and input devices; 0 means none. Removal and
    /// ClearDeviceBaseIds write 0, and the getters return 0 when disconnected, so a caller cannot
    /// tell "unset" from "not connected".
    /// </summary>
    private ulong _outputDeviceBaseId;
    private ulong _inputDeviceBaseId;

    // If clients were unable to connect to server at first attempt, this is the retry count that persists.
    private const int _maxIpcClientRetryCount = 1000;
    // Duration between each retry.
    private const int _maxIpcClientRetryTimeoutMs = 500;
    /// <summary>
    /// Resolved once from AppLocator in the constructor.
    /// </summary>
    private readonly IAudioService _audioService;

    // zmq implementation
    private IpcClient _ipcClient;
    /// <summary>
    /// Created lazily by the start loop and reused across retries and restarts; Dispose disposes it
    /// and sets it back to null.
    /// </summary>
    private IpcMultiSubscriber _ipcSubscriber;

    /// <summary>
    /// Written only through IsConnected, so every change is broadcast. The public methods read it
    /// before taking _clientLock, as a quick early exit.
    /// </summary>
    private bool _isConnected;
    private ServiceStatus _serviceStatus;

    // --------------------------------------------------

    public AudioEngineManager()
    {
        // Starting as Stopped means that StopAsync called before any start returns false after its
        // _cts check.
        _serviceStatus = ServiceStatus.Stopped;
        _audioService = AppLocator.Current.GetService<IAudioService>();
        // Registered through the IRecipient interface for the object's lifetime, unlike the device
        // messages, which StartAsync and StopAsync register and unregister.
        WeakReferenceMessenger.Default.Register<ServiceStatusChangedMessage>(this);
    }

    /// <summary>
    /// Runs only when exactly one available device supports audio. It sets both the output and the
    /// input to that device's base ID and reads them back, making up to five attempts 300 ms apart.
    /// When every read-back fails, all five attempts are used and 5 × 300 ms = 1.5 s is spent in
    /// delays, because the delay follows the last attempt too.
    /// </summary>
    private async Task TrySwitchToSoleAudioDeviceAsync()
    {
        var soleAudioDevices = DeviceCenter.Instance.GetAvailableDevices()
            .Where(d => d.DeviceInfo.SupportedFeatures.Contains(BELDATIX.Common.Device.Enums.ConfigFeature.Audios))
            .ToList();

        // With no audio device or with two or more there is no obvious choice, so the current
        // selection is left alone.
        if (soleAudioDevices.Count != 1) return;

        var deviceBaseId = soleAudioDevices[0].DeviceInfo.BaseId;
        for (var attempt = 0; attempt < 5; attempt++)
        {
            await SetOutputDeiviceBaseId(deviceBaseId);
            await SetInputDeviceBaseId(deviceBaseId);
            var outputSet = await GetOutputDeviceBaseId() == deviceBaseId;
            // The input is read back only if the output already matched; a mismatch on either
            // retries both setters.
            var inputSet = outputSet && await GetInputDeviceBaseId() == deviceBaseId;
            if (inputSet) break;

            await Task.Delay(300);
        }
    }

    /// <summary>
    /// An async void handler, so the try/catch keeps exceptions from escaping onto the messenger's
    /// thread. Only displayable devices that support audio trigger the sole-device check, and that
    /// check looks at all available devices, not just this one.
    /// </summary>
    private async void OnDeviceAdded(Device device, bool isAvailableForDisplay)
    {
        try
        {
            if (!isAvailableForDisplay)
                return;

            if (!device.DeviceInfo.SupportedFeatures.Contains(BELDATIX.Common.Device.Enums.ConfigFeature.Audios))
                return;

            await TrySwitchToSoleAudioDeviceAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to switch to sole audio device on device added");
        }
    }

    /// <summary>
    /// Runs while holding _clientLock, which is why it calls InternalSetBaseId rather than
    /// SetInputDeviceBaseId: that method would wait on the same semaphore. WaitAsync sits outside
    /// the try, so the finally only releases a lock that was actually taken.
    /// </summary>
    private async void OnDeviceRemoved(Device device)
    {
        // reset condition when disconnected.
        await _clientLock.WaitAsync();
        try
        {
            // reset because removal check does not occur in audio engine native module.
            if (_outputDeviceBaseId == device.DeviceInfo.BaseId)
            {
                // The output is checked first, so when the removed device was both output and
                // input, the output is already 0 by the time the fallback below is tested.
                _outputDeviceBaseId = 0;
            }
        
            if (_inputDeviceBaseId == device.DeviceInfo.BaseId)
            {
                _inputDeviceBaseId = 0;
            
                // If the removed input was a speaker-category device and an output is still
                // selected, the input is re-pointed to the output's base ID. For example, with
                // output = A and input = B, removing B gives input 0 and then InternalSetBaseId(A,
                // false). The false flag matches the input path used by SetInputDeviceBaseId.
                if (_outputDeviceBaseId != 0 && device.DeviceInfo.Category == ProductCategory.AudioSpeaker)
                {
                    InternalSetBaseId(_outputDeviceBaseId, false);
                }
                
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to handle device removed");
        }
        finally
        {
            _clientLock.Release();
        }
    }

    // -------------------------------------------------- Setter / Getters

    public async Task SetOutputDeiviceBaseId(ulong baseId)
    {
        // This returns before logging, so calls made while disconnected leave no trace in the log.
        if (!_isConnected) return;

        Log.Information("Audio Engine Manager SetOutputDeiviceBaseId() started.");

        await _clientLock.WaitAsync();
        try
        {
            // Prevent accidental setting during manager start & stop lifetime.
            if (ServiceStatus != ServiceStatus.Started)
            {
                Log.Information("Audio Engine not started. Skip SetOutputDeiviceBaseId().");
                return;
            }
            
            // true selects the output path; SetInputDeviceBaseId passes false.
            InternalSetBaseId(baseId, true);
        }
        catch (Exception ex)
        {
            Log.Error("Error occured when set output device base ID", ex);
        }
        finally
        {
            _clientLock.Release();
        }

        Log.Information("Audio Engine Manager SetOutputDeiviceBaseId() ended.");
    }

    public async Task SetInputDeviceBaseId(ulong baseId)
    {
        if (!_isConnected) return;

        Log.Information("Audio Engine Manager SetInputDeiviceBaseId() started.");

        await _clientLock.WaitAsync();
        try
        {
            // Prevent accidental setting during manager start & stop lifetime.
            if (ServiceStatus != ServiceStatus.Started)
            {
                Log.Information("Audio Engine not started. Skip SetInputDeiviceBaseId().");
                return;
            }
            
            // false selects the input path, the same flag OnDeviceRemoved uses for its fallback.
            InternalSetBaseId(baseId, false);
        }
        catch (Exception ex)
        {
            Log.Error("Error occured when set input device base ID", ex);
        }
        finally
        {
            _clientLock.Release();
        }

        Log.Information("Audio Engine Manager SetInputDeiviceBaseId() ended.");
    }

    /// <summary>
    /// Returns the cached field under the lock; no request is sent to the engine.
    /// </summary>
    public async Task<ulong> GetOutputDeviceBaseId()
    {
        if (!_isConnected) return 0;

        await _clientLock.WaitAsync();
        try
        {
            return _outputDeviceBaseId;
        }
        finally
        {
            _clientLock.Release();
        }
    }

    public async Task<ulong> GetInputDeviceBaseId()
    {
        if (!_isConnected) return 0;

        await _clientLock.WaitAsync();
        try
        {
            return _inputDeviceBaseId;
        }
        finally
        {
            _clientLock.Release();
        }
    }

    /// <summary>
    /// Clears only the local cache and sends nothing to the engine; it is skipped entirely when
    /// disconnected.
    /// </summary>
    public async Task ClearDeviceBaseIds()
    {
        if (!_isConnected) return;

        await _clientLock.WaitAsync();
        try
        {
            _outputDeviceBaseId = 0;
            _inputDeviceBaseId = 0;
        }
        finally
        {
            _clientLock.Release();
        }
    }

    // -------------------------------------------------- IDisposable / IService
    public async Task<bool> StartAsync()
    {
        // Skip starting the manager in design mode.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            // Design mode only marks the status as Started, with no IPC, no message registration
            // and no _cts.
            ServiceStatus = ServiceStatus.Started;
            return true;
        }

        var driverService = AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
        if (driverService.Status == DriverStatus.NotInstalled)
        {
            Log.Information("Audio Engine driver not installed. Skip start audio engine manager service.");
            // Returns before _cts is created, so a later StartAsync can still proceed once the
            // driver is installed.
            return false;
        }
        
        // Guards against a second start without StopAsync in between. That also keeps the device
        // registrations below from repeating, which the toolkit messenger would reject.
        if (_cts != null) return false;

        _cts = new CancellationTokenSource();
        var token = _cts.Token;

        var isClientConnected = false;
        var isSubscriberConnected = false;

        // The handlers are async void and run on the sender's thread; StopAsync unregisters both.
        WeakReferenceMessenger.Default.Register<DeviceRemovedMessage>(this, (r, m) =>
        {
            OnDeviceRemoved(m.Value);
        });

        WeakReferenceMessenger.Default.Register<DeviceAddedMessage>(this, (r, m) =>
        {
            OnDeviceAdded(m.Value.Item1, m.Value.Item2);
        });

        // fire-and-forget
        _ = Task.Run(async () =>
        {
            Log.Information("AudioEngineManager StartAsync()");

            while (!token.IsCancellationRequested)
            {
                // The lock is held through the whole connect attempt and through the 250 ms delay,
                // so every other locked caller waits for an iteration to finish. When the token is
                // cancelled, Task.Delay throws, the finally releases the lock and the loop ends.
                await _clientLock.WaitAsync().ConfigureAwait(false);

                try
                {
                    // Resolved on every iteration, so the port pairs are read again on each retry.
                    var launchService = AppLocator.Current.GetRequiredService<ILauncherService, AudioEngineLauncherService>();

                    if (_ipcClient == null)
                    {
                        _ipcClient = new IpcClient();
                    }

                    // Only connect to service if not connected.
                    if (!isClientConnected)
                    {
                        // The success flag persists across iterations, so once the client connects
                        // only the subscriber is retried. The retry count and timeout constants
                        // are passed through to Connect.
                        isClientConnected = _ipcClient.Connect(launchService.ServiceServerPorts.Item1,
                                                                launchService.ServiceServerPorts.Item2,
                                                                AppConstants.HX_ACK,
                                                                _maxIpcClientRetryCount,
                                                                _maxIpcClientRetryTimeoutMs);
                    }

                    if (isClientConnected)
                    {
                        if (_ipcSubscriber == null)
                        {
                            _ipcSubscriber = new IpcMultiSubscriber();
                        }

                        // Only initialize subscriber if client connection is successful.
                        isSubscriberConnected = _ipcSubscriber.Connect(launchService.ServicePublisherPorts.Item1,
                                                                        launchService.ServicePublisherPorts.Item2);

                        if (isSubscriberConnected)
                        {
                            // This subscribes the handler once per successful subscriber connect.
                            // Any earlier attachment is removed first, so a repeated connect on the
                            // same subscriber instance leaves a single handler.
                            _ipcSubscriber.OnMessageReceived -= OnIPCSubscriberMessageReceived;
                            _ipcSubscriber.OnMessageReceived += OnIPCSubscriberMessageReceived;
                            // Subscribed after the handler is attached.
                            _ipcSubscriber.Subscribe(AppConstants.AUDIO_ENGINE_RESPONSE_TOPIC);
                        }

                    }

                    // if connection successful, start and break from loop.
                    if (isClientConnected & isSubscriberConnected)
                    {
                        // Setting this broadcasts the connection change and turns a pending
                        // Restarted back into Started before the engine start command goes out.
                        IsConnected = true;
                        InternalStartEngine(true);
                        break;
                    }

                    // Only reach here if connect attempt fails to allow for retries...
                    await Task.Delay(250, token); // then retry
                }
                finally
                {
                    _clientLock.Release();
                }
            }
        }, token);

        // Awaited before Started is recorded on the next line. The setters it calls act only when
        // connected and Started; otherwise every read-back fails and the method waits out its
        // attempts.
        await TrySwitchToSoleAudioDeviceAsync();

        _serviceStatus = ServiceStatus.Started;

        return true;
    }

    public async Task<bool> StopAsync()
    {
        // Skip stopping the manager in design mode.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            ServiceStatus = ServiceStatus.Stopped;
            return true;
        }

        if (_cts != null)
        {
            // Cancelling first stops the background loop from retrying; the loop releases
            // _clientLock when its delay throws.
            await _cts.CancelAsync();
            _cts.Dispose();
            _cts = null;
        }

        // Runs after the cancel, so a manager that never reached Started still has its _cts
        // cleared and can be started again.
        if (ServiceStatus == ServiceStatus.Stopped) return false;

        Log.Information("AudioEngineManager StopAsync()");

        await _clientLock.WaitAsync().ConfigureAwait(false);

        try
        {
            // Unregistered under the lock so that device handlers stop before the IDs are cleared
            // and the connection is torn down.
            WeakReferenceMessenger.Default.Unregister<DeviceRemovedMessage>(this);
            WeakReferenceMessenger.Default.Unregister<DeviceAddedMessage>(this);

            ClearDeviceBaseIds();

            // The engine is stopped and the sockets disconnected only when a connection was made.
            // Otherwise the IPC objects are kept and the next start loop reuses them.
            if (_isConnected)
            {
                InternalStopEngine();

                _ipcClient?.Disconnect();

                _ipcSubscriber?.Unsubscribe(AppConstants.AUDIO_ENGINE_RESPONSE_TOPIC);
                _ipcSubscriber?.Disconnect();

                // Broadcasts the disconnected state to listeners of
                // ManagerConnectionStateChangedMessage.
                IsConnected = false;
            }

            _serviceStatus = ServiceStatus.Stopped;
        }
        finally
        {
            _clientLock.Release();
        }

        return true;
    }

    /// <summary>
    /// Cancels the loop and disposes the IPC objects without taking _clientLock or unregistering
    /// any message handler.
    /// </summary>
    public void Dispose()
    {
        try
        {
            _cts?.Cancel();
        }
        finally
        {
            _cts?.Dispose();
            _cts = null;
        }

        _ipcClient?.Dispose();
        _ipcClient = null;

        _ipcSubscriber?.Dispose();
        _ipcSubscriber = null;
    }

    // -------------------------------------------------- IRecipient
    
    public async void Receive(ServiceStatusChangedMessage message)
    {
        // Acts only on a Restarted status from AudioEngineLauncherService; all other services and
        // statuses are ignored.
        var (service, serviceStatus) = message.Value;
        if (service is AudioEngineLauncherService && serviceStatus == ServiceStatus.Restarted)
        {
            // Stop the manager when audio engine service is restarted.
            await StopAsync();

            // Start the manager again.
            await StartAsync();
            
            // Restarted is set after StartAsync has set Started, and only while the background loop
            // has not yet connected. The IsConnected setter turns it back into Started when the
            // background loop connects, which also makes the base ID setters usable again.
            await _clientLock.WaitAsync();
            try
            {
                if (!_isConnected) ServiceStatus = ServiceStatus.Restarted;
            }
            finally
            {
                _clientLock.Release();
            }
        }
    }
    
    // -------------------------------------------------- AudioEngineManager / Internal ZeroMQ

    public Task GetVersionInfoAsync()
    {
        // Each command wrapper follows this pattern. The lambda returns null when disconnected and
        // Task.CompletedTask otherwise, and a failed send is logged rather than rethrown. The
        // returned task carries no value, even for the Get commands.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalGetVersionInfo();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetVersionInfo");
            }

            return Task.CompletedTask;
        });
    }

    public Task StartMeterPolling()
    {
        // Sends the command that starts meter polling; StopMeterPolling below sends the one that
        // stops it, and both are logged at information level.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager StartMeterPolling()");
            try
            {
                InternalStartMeterPolling();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send StartMeterPolling");
            }

            return Task.CompletedTask;
        });
    }

    public Task StopMeterPolling()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager StopMeterPolling()");
            try
            {
                InternalStopMeterPolling();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send StopMeterPolling");
            }

            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// isMicOnly is logged before the send, so the log shows the requested state even if the send
    /// fails.
    /// </summary>
    public Task SetMicOnlyModeAsync(bool isMicOnly)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetMicOnlyModeAsync({Enabled})", isMicOnly);
            try
            {
                InternalSetMicOnlyMode(isMicOnly);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetMicOnlyModeAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetSpatialStateAsync()
    {
        // Same pattern as GetVersionInfoAsync: the request is sent under _clientLock and errors
        // are only logged.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalGetSpatialState();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetSpatialState");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetSpatialStateAsync(bool isEnabled)
    {
        // The boolean is passed straight through to the engine; no local spatial state is kept
        // here.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalSetSpatialState(isEnabled);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetSpatialState");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetChatSpatialStateAsync()
    {
        // The chat variant sends a separate request from GetSpatialStateAsync.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalChatGetSpatialState();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetChatSpatialStateAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetChatSpatialStateAsync(bool isEnabled)
    {
        // The chat variant uses its own Internal helper, separate from SetSpatialStateAsync.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalChatSetSpatialState(isEnabled);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send InternalChatGetSpatialState");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetOutputDeviceNameAsync()
    {
        // Sends a request only; the device name is not cached here the way the base IDs are.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalGetOutputDeviceName();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetOutputDeviceName");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetOutputDeviceNameAsync(string name)
    {
        // name is forwarded and logged as is; nothing here checks for null or empty names.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetOutputDeviceNameAsync({Name})", name);
            try
            {
                InternalSetOutputDeviceName(name);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetOutputDeviceName");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetChatOutputDeviceNameAsync()
    {
        // The chat output device name is queried separately from the main output device name.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalGetChatOutputDeviceName();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetChatOutputDeviceName");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetChatOutputDeviceNameAsync(string name)
    {
        // The chat output device name is set separately from the main output device name.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetChatOutputDeviceNameAsync({Name})", name);
            try
            {
                InternalSetChatOutputDeviceName(name);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetChatOutputDeviceName");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetOutputDeviceNameAndWaitForDeviceAvailableAsync(string name)
    {
        // Runs like the other setters: the lambda returns Task.CompletedTask right after the
        // Internal call, holding _clientLock only for that call.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetOutputDeviceNameAndWaitForDeviceAvailableAsync({Name})", name);
            try
            {
                InternalSetOutputDeviceNameAndWaitForDeviceAvailableAsync(name);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetOutputDeviceNameAndWaitForDeviceAvailableAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetEngineStopFallbackOutputDeviceNameKeywordAsync(string keyword)
    {
        // Forwards a name keyword to the engine and logs it; no local state is changed.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetEngineStopFallbackOutputDeviceNameKeywordAsync({Keyword})", keyword);
            try
            {
                InternalSetEngineStopFallbackOutputDeviceNameKeyword(keyword);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetEngineStopFallbackOutputDeviceNameKeywordAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetOutputDeviceFromOSDefaultAsync()
    {
        // Takes no argument; the device choice is left to the engine and the base ID fields are
        // not touched.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalSetOutputDeviceFromOSDefault();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetOutputDeviceFromOSDefaultAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetInputDeviceNameAsync()
    {
        // Sends a request only; the input device name is not cached here.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            try
            {
                InternalGetInputDeviceName();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetInputDeviceName");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetInputDeviceNameAsync(string name)
    {
        // Input counterpart of SetOutputDeviceNameAsync.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetInputDeviceNameAsync({Name})", name);
            try
            {
                InternalSetInputDeviceName(name);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetInputDeviceName");
            }

            return Task.CompletedTask;
        });
    }
    
    public Task SetInputDeviceNameAndWaitForDeviceAvailableAsync(string name)
    {
        // Input counterpart of SetOutputDeviceNameAndWaitForDeviceAvailableAsync, with the same
        // single locked call.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetInputDeviceNameAndWaitForDeviceAvailableAsync({Name})", name);
            try
            {
                InternalSetInputDeviceNameAndWaitForDeviceAvailable(name);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetInputDeviceNameAndWaitForDeviceAvailableAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetSonamiPresetAsync()
    {
        // Sends a request only, logged at information level.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetSonamiPresetAsync()");
            try
            {
                InternalGetSonamiPreset();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetSonamiPreset");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetSonamiPresetAsync(string model)
    {
        // The model string is forwarded unchanged.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetSonamiPresetAsync({Model})", model);
            try
            {
                InternalSetSonamiPreset(model);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetSonamiPreset");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetOutputEqualizerStateAsync()
    {
        // Sends a request only, logged at information level.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetOutputEqualizerStateAsync()");
            try
            {
                InternalGetOutputEqualizerState();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetOutputEQState");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetOutputEqualizerStateAsync(bool isEnabled)
    {
        // Sends the boolean to the engine; no local equalizer state is kept.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetOutputEqualizerStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetOutputEqualizerState(isEnabled);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetOutputEQState");
            }

            return Task.CompletedTask;
        });
    }
    
    public Task GetOutputEqualizerGainsAsync(int bandCount)
    {
        // bandCount is passed through to the request; no range is checked here.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetOutputEqualizerGainsAsync({BandCount})", bandCount);
            try
            {
                InternalGetOutputEqualizerGains(bandCount);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetOutputEqualizerGainsAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetOutputEqualizerGainsAsync(float[] gains, int bandCount)
    {
        // gains.Length is read for the log before the try, so a null array throws out of the
        // lambda instead of being logged here. Neither gains.Length nor bandCount is checked
        // against the other.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetOutputEqualizerGainsAsync(BandCount: {BandCount}, GainsLength: {GainsLength})", bandCount, gains.Length);
            try
            {
                InternalSetOutputEqualizerGains(gains, bandCount);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetOutputEqualizerGainsAsync");
            }

            return Task.CompletedTask;
        });
    }
    
    public Task GetInputEqualizerGainsAsync(int bandCount)
    {
        // Input counterpart of GetOutputEqualizerGainsAsync.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetInputEqualizerGainsAsync({BandCount})", bandCount);
            try
            {
                InternalGetInputEqualizerGains(bandCount);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetInputEqualizerGainsAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetInputEqualizerGainsAsync(float[] gains, int bandCount)
    {
        // Same shape as SetOutputEqualizerGainsAsync: gains.Length is read before the try, and the
        // values go to the input path.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetInputEqualizerGainsAsync(BandCount: {BandCount}, GainsLength: {GainsLength})", bandCount, gains.Length);
            try
            {
                InternalSetInputEqualizerGains(gains, bandCount);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetInputEqualizerGainsAsync");
            }

            return Task.CompletedTask;
        });
    }

    public Task GetMicMonitoringStateAsync()
    {
        // Sends a request only, logged at information level.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetMicMonitoringStateAsync()");
            try
            {
                InternalGetMicMonitoringState();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetMicMonitoringState");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetMicMonitoringStateAsync(bool isEnabled)
    {
        // Sends the boolean to the engine; no local monitoring state is kept.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetMicMonitoringStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetMicMonitoringState(isEnabled);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetMicMonitoringState");
            }

            return Task.CompletedTask;
        });
    }
    
    public Task GetMicModuleBypassStatesAsync()
    {
        // Sends a request only, logged at information level.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager GetMicModuleBypassStatesAsync()");
            try
            {
                InternalGetMicModuleBypassStates();
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send GetMicModuleBypassStates");
            }

            return Task.CompletedTask;
        });
    }

    public Task SetMicModuleBypassStatesAsync(bool[] states)
    {
        // states.Length is read for the log before the try, so a null array throws out of the
        // lambda rather than being logged here.
        return WithClientLock(() =>
        {
            if (!_isConnected) return null;
            Log.Information("AudioEngineManager SetMicModuleBypassStatesAsync(StatesLength: {StatesLength})", states.Length);
            try
            {
                InternalSetMicModuleBypassStates(states);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to send SetMicModuleBypassStates");
            }

            return Task.CompletedTask;
        });
    }
}
