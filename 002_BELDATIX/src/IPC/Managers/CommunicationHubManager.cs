/*
 * Connects the app to an external communication-hub service over IPC, using a request/response
 * client plus a publish/subscribe subscriber. StartAsync launches a background loop that retries
 * until both channels connect. It then subscribes one topic per CommunicationHub.Notification
 * value and forwards incoming messages through OnReceivedNotificationMessage. Each device
 * operation builds a FlatBuffers request with CommunicationHubBuilder, sends it through the client
 * and reads the CommunicationHub.Message reply; a non-null ErrMessage counts as failure and
 * ActionType NONE as a reply without data. Most operations are gated by the connection flag, and a
 * Restarted status from the launcher, received through the weak-reference messenger, makes the
 * manager stop and start again.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Storages.Calibration;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.Services;
using BELDATIX.Services.Launchers;
using Serilog;
using Splat;
using LedKeyCode = Common.LedKeyCode;

namespace BELDATIX.IPC.Managers;

/// <summary>
/// Lifecycle lives in StartAsync, StopAsync, Dispose and Receive. Every other member is a request
/// wrapper that reads the shared _ipcClient and _isConnected. Receive is reached only through the
/// messenger registration made in the constructor.
/// </summary>
internal class CommunicationHubManager : IServiceManager, IRecipient<ServiceStatusChangedMessage>
{
    /// <summary>
    /// Non-null while started. StartAsync refuses to run again until StopAsync or Dispose clears
    /// it, and its token is what ends the background connect loop.
    /// </summary>
    private CancellationTokenSource? _cts;
    /// <summary>
    /// Request/response channel used by every device operation. The connect loop creates it lazily,
    /// and StopAsync keeps the instance, so a restart reuses it through the ??= in the loop.
    /// </summary>
    private IpcClient? _ipcClient;
    /// <summary>
    /// Subscriber for published notifications. Like the client, it is created once and only
    /// disconnected by StopAsync, so a later StartAsync reconnects the same instance.
    /// </summary>
    private IpcMultiSubscriber? _ipcSubscriber;
    /// <summary>
    /// Maps the Base64 text of a topic to its handler. The text key matters because byte[] keys
    /// compare by reference, so a freshly received topic array would never match the array used at
    /// registration.
    /// </summary>
    private readonly Dictionary<string, Action<byte[]>> _topicHandlers = [];
    /// <summary>
    /// Backing flag read by the guard at the top of most operations. StopAsync writes it directly,
    /// which skips the change message the property setter sends.
    /// </summary>
    private bool _isConnected;
    /// <summary>
    /// Becomes true only in the connect loop, after both the client and the subscriber have
    /// reported a successful connect.
    /// </summary>
    public bool IsConnected
    {
        get => _isConnected;
        private set
        {
            // Only a real change is announced, so assigning the same value again sends no
            // duplicate message.
            if (_isConnected != value)
            {
                _isConnected = value;
                // Listeners receive this manager and the new state as one tuple, so one message
                // type can serve several managers and still tell them apart.
                WeakReferenceMessenger.Default.Send(new ManagerConnectionStateChangedMessage((this, _isConnected)));

                // Receive sets Restarted after StartAsync returns. The next change of this flag
                // turns that status back into Started, which ends the restarted phase once a
                // connection state change is seen.
                if (_serviceStatus == ServiceStatus.Restarted)
                {
                    _serviceStatus = ServiceStatus.Started;
                }
            }
        }
    }
    /// <summary>
    /// Starts as Stopped. StartAsync and StopAsync write this field directly, while Receive goes
    /// through the private setter of the property.
    /// </summary>
    private ServiceStatus _serviceStatus;
    public ServiceStatus ServiceStatus
    {
        get => _serviceStatus;
        private set => _serviceStatus = value;
    }

    public CommunicationHubManager()
    {
        _serviceStatus = ServiceStatus.Stopped;
        // Registration with the weak-reference messenger is what routes
        // ServiceStatusChangedMessage to Receive; the messenger holds this object only weakly, so
        // registration alone does not keep the manager alive.
        WeakReferenceMessenger.Default.Register(this);
    }

    /// <summary>
    /// Raised from inside the subscriber's message callback, with the notification whose topic
    /// matched and the raw message bytes. Subscribers should not assume it runs on the thread that
    /// called StartAsync.
    /// </summary>
    public event Action<CommunicationHub.Notification, byte[]>? OnReceivedNotificationMessage;

    /// <summary>
    /// Returns as soon as the loop is scheduled, so true means started, not connected. Callers must
    /// watch IsConnected or ManagerConnectionStateChangedMessage before sending requests, because
    /// operations return null, false or nothing until the flag is set. A second call while started
    /// returns false and changes nothing.
    /// </summary>
    public async Task<bool> StartAsync()
    {
        if (_cts is not null)
            return false;

        _cts = new CancellationTokenSource();

        // The token is captured once, so the loop condition and the delay keep seeing the same
        // cancellation even after StopAsync sets _cts to null.
        var token = _cts.Token;

        // These locals outlive each pass of the loop. Once the client connects it is not connected
        // again, while the subscriber connect is retried on every pass until it succeeds.
        var isClientConnected = false;
        var isSubscriberConnected = false;

        // Fire-and-forget: the returned task is discarded. Any exception inside it, including the
        // cancellation thrown by Task.Delay after StopAsync, does not reach the caller of
        // StartAsync.
        _ = Task.Run(async () =>
        {
            while (!token.IsCancellationRequested)
            {
                // The launcher is resolved on every pass, so each connect attempt reads its
                // current ServiceServerPorts and ServicePublisherPorts values.
                var service = AppLocator.Current.GetRequiredService<ILauncherService, CommunicationHubLauncherService>();
                _ipcClient ??= new IpcClient();
                if (!isClientConnected)
                {
                    // Connect receives the launcher's two server ports, the acknowledgement
                    // constant from AppConstants and two further numeric arguments passed through
                    // unchanged; its bool result is the only success signal the loop uses.
                    isClientConnected = _ipcClient.Connect(service.ServiceServerPorts.Item1,
                                                           service.ServiceServerPorts.Item2, AppConstants.HX_ACK, 5, 500);
                }

                if (isClientConnected)
                {
                    // The subscriber is connected only after the request channel is up, so
                    // notification topics are never subscribed without a working client.
                    _ipcSubscriber ??= new IpcMultiSubscriber();
                    isSubscriberConnected = _ipcSubscriber.Connect(service.ServicePublisherPorts.Item1,
                                                                   service.ServicePublisherPorts.Item2);
                    if (isSubscriberConnected)
                    {
                        // The handler is attached only after a successful connect, and the loop
                        // exits on that pass, so one StartAsync attaches it once.
                        _ipcSubscriber.OnMessageReceived += OnMessageReceived;

                        // This must come before the topic loop below. RegisterTopicHandler returns
                        // without storing or subscribing anything while the flag is still false.
                        IsConnected = true;

                        // One topic per enum value, so adding a Notification member adds a
                        // subscription and a handler with no other change here.
                        foreach (CommunicationHub.Notification notification in Enum.GetValues(typeof(CommunicationHub.Notification)))
                        {
                            // Three-byte topic with the notification value in the middle. Example:
                            // notification value 2 gives {13, 2, 0}, which OnMessageReceived and
                            // RegisterTopicHandler both turn into the key DQIA. The byte cast
                            // keeps only the low eight bits of the value.
                            var topic = new byte[] { 13, (byte)notification, 0 };

                            // A foreach variable is fresh on each iteration, so every lambda
                            // reports its own notification and not the last value of the loop.
                            RegisterTopicHandler(topic, (message) =>
                            {
                                OnReceivedNotificationMessage?.Invoke(notification, message);
                            });
                        }
                    }
                }

                // Tested against the backing field. When the subscriber connect failed, the flag
                // is still false and the loop waits and tries again.
                if (_isConnected)
                    break;

                // Retries every 250 ms. Cancelling the token makes this delay throw, which ends
                // the task.
                await Task.Delay(250, token);
            }
        }, token);

        // Status becomes Started at once, whether or not the loop ever connects.
        _serviceStatus = ServiceStatus.Started;

        return true;
    }

    /// <summary>
    /// Tears down in a fixed order. It cancels and drops the token source first so the loop stops
    /// retrying, then disconnects both channels. The channel instances and the registered topic
    /// handlers are kept, so a following StartAsync reuses the instances and overwrites handlers
    /// under the same keys.
    /// </summary>
    public async Task<bool> StopAsync()
    {
        try
        {
            if (_cts is not null)
            {
                // Cancelling wakes the loop out of its 250 ms delay, so it does not attempt
                // another connect after the channels are disconnected below.
                await _cts.CancelAsync();
            }
        }
        finally
        {
            // Clearing _cts in finally lets StartAsync run again even if cancellation throws.
            if (_cts is not null)
            {
                _cts.Dispose();
                _cts = null;
            }
        }
        _ipcClient?.Disconnect();
        if (_ipcSubscriber is not null)
        {
            // Detaching before the reconnect in StartAsync matters because the subscriber instance
            // is reused. Without this, each restart would attach OnMessageReceived once more and
            // deliver every message one extra time.
            _ipcSubscriber.OnMessageReceived -= OnMessageReceived;
        }
        _ipcSubscriber?.Disconnect();
        // Set on the field, not the property, so no ManagerConnectionStateChangedMessage is sent
        // for this disconnect and the status is not touched by the setter.
        _isConnected = false;

        _serviceStatus = ServiceStatus.Stopped;

        return true;
    }

    /// <summary>
    /// Synchronous counterpart of StopAsync that also disposes both channels and sets them to null,
    /// so a later StartAsync would create new ones. It leaves the connection flag, the status and
    /// the topic handlers as they were.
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

    /// <summary>
    /// async void because the messenger calls a void Receive; the sender does not wait for the
    /// restart to finish. Only a Restarted status that comes from CommunicationHubLauncherService
    /// triggers anything; other services and statuses are ignored.
    /// </summary>
    public async void Receive(ServiceStatusChangedMessage message)
    {
        var (service, serviceStatus) = message.Value;

        if (service is CommunicationHubLauncherService && serviceStatus == ServiceStatus.Restarted)
        {
            // Stop must come first so StartAsync finds _cts null; otherwise StartAsync would
            // return false and no reconnect would happen.
            await StopAsync();
            await StartAsync();
            // Written after StartAsync so it replaces the Started value StartAsync assigns. The
            // IsConnected setter turns it back into Started on the next connection change.
            ServiceStatus = ServiceStatus.Restarted;
        }
    }

    /// <summary>
    /// Called for every published message. A topic with no registered handler is ignored without
    /// error.
    /// </summary>
    private void OnMessageReceived(byte[] topic, byte[] message)
    {
        // Same encoding as RegisterTopicHandler, so equal byte sequences produce equal keys.
        var topicStr = Convert.ToBase64String(topic);
        if (_topicHandlers.TryGetValue(topicStr, out var action))
        {
            action(message);
        }
    }


    /// <summary>
    /// Storing the handler and subscribing happen only while connected. A call made earlier is
    /// dropped, not queued, and nothing retries it later.
    /// </summary>
    private void RegisterTopicHandler(byte[] topic, Action<byte[]> handler)
    {
        if (!_isConnected)
            return;

        var topicStr = Convert.ToBase64String(topic);

        // The indexer replaces any handler already stored for the topic, so registering again
        // after a restart does not throw on a duplicate key.
        _topicHandlers[topicStr] = handler;

        // The subscriber is non-null here because the flag becomes true only after the subscriber
        // was created and connected in the loop.
        _ipcSubscriber!.Subscribe(topic);
    }

    /// <summary>
    /// Returns the base ids of attached devices, or null when disconnected. The reply is read as an
    /// AddRequest carrying a DeviceList. Unlike most getters, this one reads the payload without
    /// testing ErrMessage or ActionType.
    /// </summary>
    public ulong[]? GetDeviceList()
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateDeviceListBuffers();

        // Send returns the reply bytes directly, so this call holds the calling thread until it
        // returns. With no client, the null-conditional yields null.
        var responseByte = _ipcClient?.Send(data);

        // ByteBuffer wraps the reply bytes and GetRootAsMessage reads the root table from them.
        // FlatBuffers tables read their fields on access, so the returned values keep pointing
        // into these bytes.
        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        var request = response.ActionAsAddRequest();
        
        var array = request.RequestDataAsDeviceList().GetBaseIdsArray();
        
        return array;
    }
    
    /// <summary>
    /// Takes the product types to emulate and returns the hub's VirtualDevicesList table from an
    /// AddRequest reply. It returns null only when disconnected, because no error field is checked.
    /// </summary>
    public CommunicationHub.VirtualDevicesList? GetVirtualDeviceList(List<CommunicationHub.Products> virtualDevices)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateVirtualDevicesListBuffers(virtualDevices);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        var request = response.ActionAsAddRequest();

        return request.RequestDataAsVirtualDevicesList();
    }
    
    /// <summary>
    /// Success means only that the reply has no ErrMessage; the payload is not inspected. False
    /// also covers the disconnected case. The major id and all client ids travel in one request.
    /// </summary>
    public bool StartFirmwareUpdate(ulong majorBaseId, ulong[] clientBaseIds)
    {
        if (!_isConnected)
            return false;

        var data = CommunicationHubBuilder.CreateStartFirmwareUpdateRequestBuffers(majorBaseId, clientBaseIds);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
            return false;

        return true;
    }

    /// <summary>
    /// Copies the summary vector into a managed list of status structs. Returns null when
    /// disconnected or when the hub reports an error.
    /// </summary>
    public List<CommunicationHub.DeviceFirmwareUpdateStatus>? GetFirmwareUpdateSummary()
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateFirmwareUpdateSummaryReqeustBuffers();

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
            return null;

        var request = response.ActionAsAddRequest();

        var summary = request.RequestDataAsFirmwareUpdateSummary();
        
        var list = new List<CommunicationHub.DeviceFirmwareUpdateStatus>();
        
        // A DevicesLength of zero gives an empty list, not null. Missing entries are skipped, so
        // the list can be shorter than DevicesLength.
        for (var i = 0; i < summary.DevicesLength; i++)
        {
            var deviceInformation = summary.Devices(i);
            if (deviceInformation != null)
            {
                list.Add(deviceInformation.Value);
            }
        }
        
        return list;
    }

    /// <summary>
    /// Device replies arrive as AddCommand actions. ActionType NONE means the hub answered without
    /// data; it is treated like an error, and the method returns null.
    /// </summary>
    public CommunicationHub.DeviceInformation? GetDeviceInformation(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateDeviceInfoBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsDeviceInformation();

        return result;
    }

    /// <summary>
    /// False covers three cases: disconnected, error reply and a reply with no action. Only a
    /// decoded status yields its Connected value, so false cannot tell a missing link from a failed
    /// query.
    /// </summary>
    public bool GetWirelessRFConnectionStatus(ulong baseId)
    {
        if (!_isConnected)
            return false;

        var data = CommunicationHubBuilder.CreateWirelessRFConnectionStatus(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return false;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsWirelessRFConnectionStatus();

        return result.Connected;
    }

    /// <summary>
    /// retry counts the attempts already made, and callers normally leave it at 0. Each error reply
    /// waits about 100 ms and calls the method again with retry + 1, so at most three requests go
    /// out. With errors on all three, the fourth call sees retry 3 and returns null after about 300
    /// ms of waiting.
    /// </summary>
    public CommunicationHub.WirelessRFBatteryInformation? GetWirelessRFBatteryInformation(ulong baseId, int retry = 0)
    {
        if (!_isConnected)
            return null;

        if (retry >= 3)
            return null;

        var data = CommunicationHubBuilder.CreateWirelessRFBatteryInformation(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            // The condition never turns true, so SpinUntil simply runs out its 100 ms timeout and
            // holds the calling thread for that time.
            SpinWait.SpinUntil(() =>
            {
                return false;
            }, 100);

            return GetWirelessRFBatteryInformation(baseId, retry + 1);
        }

        // A reply without an error but with no data ends the attempts at once; only ErrMessage
        // leads to another try.
        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsWirelessRFBatteryInformation();

        return result;
    }

    /// <summary>
    /// Failures are only logged, so callers cannot tell whether the reset reached the device.
    /// resetMcu and the profile go to the builder unchanged.
    /// </summary>
    public void SetResetGeneralKeyAssignmentSetting(ulong baseId, uint profile, bool resetMcu)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateResetGeneralKeyAssignmentSettingsBuffers(baseId, profile, resetMcu);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetResetGeneralKeyAssignmentSetting: {ErrMessage}", response.ErrMessage);
        }

    }

    /// <summary>
    /// Sends the whole assignment collection for one profile and layer in one request; the builder
    /// decides how the collection is encoded.
    /// </summary>
    public void SetGeneralKeyAssignment(ulong baseId, uint profile, CommunicationHub.SwitchLayer layer, ObservableCollection<FunctionAssignmentStorage> assignments)
    {
        if (!_isConnected)
            return;


        var data = CommunicationHubBuilder.CreateGeneralKeyAssignmentBuffers(baseId, profile, layer, assignments);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetGeneralKeyAssignment: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// The key-assignment getters take the profile as a byte, while the setters take a uint. A null
    /// result from Send, as when no client exists, returns null before any parsing.
    /// </summary>
    public CommunicationHub.GeneralKeyAssignmentGetTotalDataPagesResponse? GetGeneralKeyAssignmentGetTotalDataPagesResponse(ulong baseId, byte profile, CommunicationHub.SwitchLayer layer)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGeneralKeyAssignmentGetTotalDataPagesRequestBuffers(baseId, profile, layer);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsGeneralKeyAssignmentGetTotalDataPagesResponse();

        return result;
    }

    /// <summary>
    /// Same flow as the total-pages query, but it reads the settings-information response for one
    /// profile and layer. Null covers disconnection, a null reply, an error and a reply without
    /// data.
    /// </summary>
    public CommunicationHub.GeneralKeyAssignmentSettingsInformationResponse? GetGeneralKeyAssignmentSettingsInformationResponse(ulong baseId, byte profile, CommunicationHub.SwitchLayer layer)
    {
        if (!_isConnected)
            return null;


        var data = CommunicationHubBuilder.CreateGeneralKeyAssignmentSettingsInformationRequestBuffers(baseId, profile, layer);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsGeneralKeyAssignmentSettingsInformationResponse();

        return result;
    }

    /// <summary>
    /// Macro counterpart of SetResetGeneralKeyAssignmentSetting. Errors are logged under the label
    /// SetResetResetMacroKeyAssignmentSettings, which is the text to search for in logs.
    /// </summary>
    public void SetResetResetMacroAssignmentSettings(ulong baseId, uint profile, bool resetMcu)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateResetMacroKeyAssignmentSettingsBuffers(baseId, profile, resetMcu);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetResetResetMacroKeyAssignmentSettings: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Sends all macro storages for one profile and layer in one request. As with the other
    /// setters, a failure is logged and not returned.
    /// </summary>
    public void SetMacroAssignment(ulong baseId, uint profile, CommunicationHub.SwitchLayer layer, ObservableCollection<FunctionAssignmentStorage> storages)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateMacroSetupBuffers(baseId, profile, layer, storages);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetMacroAssignment: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// profile defaults to 0 when omitted. The brightness byte is sent as is, with no range check
    /// here.
    /// </summary>
    public void SetBrightness(ulong baseId, byte brightness, uint profile = 0)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateBrightnessBuffers(baseId, brightness, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetBrightness: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// No connection check here; the null result from Send covers the case with no client. An error
    /// reply is logged and gives null.
    /// </summary>
    public CommunicationHub.DeviceSerialNumberResponse? GetDeviceSerialNumberResponse(ulong baseId, CommunicationHub.DeviceNumberType deviceNumberType)
    {
        var data = CommunicationHubBuilder.CreateDeviceSerialNumberRequestBuffers(baseId, deviceNumberType);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetDeviceSerialNumberResponse: {ErrMessage}", response.ErrMessage);

            return null;
        }

        // ActionType is not tested before the payload is read, unlike most getters in this class.
        var command = response.ActionAsAddCommand();

        return command.CommandDataAsDeviceSerialNumberResponse();
    }



    /// <summary>
    /// The polling rate, the DPI level items and the selected index are handed to the builder
    /// unchanged. Errors are logged under the SetMouseDPISettings label.
    /// </summary>
    public void SetDPISettings(ulong baseId, CommunicationHub.UniversalPollingRate pollingRate, ObservableCollection<ISensorRadioButtonsItem> dpiLevelItems, byte dpiIndex, uint profile)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateDPISettingsBuffers(baseId, pollingRate, dpiLevelItems, dpiIndex, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetMouseDPISettings: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Bundles all sensor switches for one profile into one request. Errors are logged under the
    /// same SetMouseDPISettings label used by SetDPISettings, so log lines alone do not tell the
    /// two apart.
    /// </summary>
    public void SetSensorAdditionalCustomization(ulong baseId, bool angleSnapEnable, CommunicationHub.SensorAngleTuneConfig angleTuneConfig, bool angleTuneEnable, CommunicationHub.SensorLiftDistanceConfig liftDistanceConfig, bool motionSyncEnable, uint profile)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSensorAdditionalCustomizationBuffers(baseId, angleSnapEnable, angleTuneConfig, angleTuneEnable, liftDistanceConfig, motionSyncEnable, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetMouseDPISettings: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Despite the Set prefix, this returns the hub's calibration reply. It has no connection
    /// check; with no client, the null Send result gives null. An error or an empty reply also
    /// gives null.
    /// </summary>
    public CommunicationHub.MouseSensorLiftCalibrationResponse? SetMouseSensorLiftCalibration(ulong baseId, uint profile, CommunicationHub.MouseSensorLiftCalibrationProcedureSettingState state, byte liftCalibrationParameter)
    {
        var data = CommunicationHubBuilder.CreateMouseSensorLiftCalibrationRequestBuffers(baseId, profile, state, liftCalibrationParameter);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsMouseSensorLiftCalibrationResponse();
    }

    /// <summary>
    /// Status query that pairs with SetMouseSensorLiftCalibration. It follows the same null rules
    /// and also skips the connection check.
    /// </summary>
    public CommunicationHub.MouseSensorLiftCalibrationStatusResponse? GetMouseSensorLiftCalibrationStatusResponse(ulong baseId, byte profile)
    {
        var data = CommunicationHubBuilder.CreateMouseSensorLiftCalibrationStatusRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsMouseSensorLiftCalibrationStatusResponse();
    }

    /// <summary>
    /// The audio setters share one form: guard, build, send, then log on error. The level byte is
    /// sent without any range check in this class.
    /// </summary>
    public void SetAudioInputLevel(ulong baseId, byte level)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputLevelBuffers(baseId, level);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputLevel: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// The audio getters return null when disconnected, on an error reply (which is logged) and on
    /// a reply without data. Null therefore hides which of the three happened; otherwise the getter
    /// returns the one field of the typed response.
    /// </summary>
    public byte? GetAudioInputLevel(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputLevelBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputLevel: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputLevelResponse();

        return result.Level;
    }

    /// <summary>
    /// muted goes to the builder as given; the result is only logged on error.
    /// </summary>
    public void SetAudioInputMuteStatus(ulong baseId, bool muted)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMuteStatusBuffers(baseId, muted);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMuteStatus: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the IsMuted field of the reply; null has the same three causes as the other audio
    /// getters.
    /// </summary>
    public bool? GetAudioInputMuteStatus(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMuteStatusBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMuteStatus: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMuteStatusResponse();

        return result.IsMuted;
    }

    /// <summary>
    /// Stores whether the mute indicator lighting uses the reversed sense; the value is sent as
    /// given.
    /// </summary>
    public void SetAudioInputMuteLightingReversed(ulong baseId, bool reversed)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMuteLightingReversedBuffers(baseId, reversed);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMuteLightingReversed: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the IsReversed field of the reply, or null when disconnected, on error or with no
    /// data.
    /// </summary>
    public bool? GetAudioInputMuteLightingReversed(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMuteLightingReversedBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMuteLightingReversed: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMuteLightingReversedResponse();

        return result.IsReversed;
    }

    /// <summary>
    /// The polar pattern enum value is sent as is.
    /// </summary>
    public void SetAudioInputPolarPattern(ulong baseId, CommunicationHub.PolarPattern pattern)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputPolarPatternBuffers(baseId, pattern);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputPolarPattern: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Pattern field as a nullable enum, so an unconnected or failed query can be told
    /// apart from a real pattern value.
    /// </summary>
    public CommunicationHub.PolarPattern? GetAudioInputPolarPattern(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputPolarPatternBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputPolarPattern: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputPolarPatternResponse();

        return result.Pattern;
    }

    /// <summary>
    /// Both filter switches go in one request, so changing one still sends the current state of the
    /// other.
    /// </summary>
    public void SetAudioInputGlobalFilters(ulong baseId, bool highPassEnabled, bool lowPassEnabled)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputGlobalFiltersBuffers(baseId, highPassEnabled, lowPassEnabled);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputGlobalFilters: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Both flags come from one reply and return as a nullable tuple, so a failure yields null and
    /// not two false values.
    /// </summary>
    public (bool highPassEnabled, bool lowPassEnabled)? GetAudioInputGlobalFilters(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputGlobalFiltersBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputGlobalFilters: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputGlobalFiltersResponse();

        return (result.HighPassEnabled, result.LowPassEnabled);
    }

    /// <summary>
    /// Only the active preset index is sent here; band values go through SetOnboardEQConfiguration.
    /// </summary>
    public void SetAudioInputEQInformation(ulong baseId, byte activePreset)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputEQInformationBuffers(baseId, activePreset);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputEQInformation: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the whole response table, so callers can read every EQ field it holds.
    /// </summary>
    public CommunicationHub.AudioInputEQInformationResponse? GetAudioInputEQInformation(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputEQInformationBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputEQInformation: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputEQInformationResponse();

        return result;
    }

    /// <summary>
    /// Switches input monitoring on or off; errors are logged only.
    /// </summary>
    public void SetAudioInputMonitoringStatus(ulong baseId, bool isEnabled)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMonitoringStatusBuffers(baseId, isEnabled);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMonitoringStatus: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns IsEnabled from the monitoring status reply, or null for the usual three failure
    /// cases.
    /// </summary>
    public bool? GetAudioInputMonitoringStatus(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMonitoringStatusBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMonitoringStatus: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMonitoringStatusResponse();

        return result.IsEnabled;
    }

    /// <summary>
    /// Monitoring level byte, sent unchanged.
    /// </summary>
    public void SetAudioInputMonitoringLevel(ulong baseId, byte level)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMonitoringLevelBuffers(baseId, level);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMonitoringLevel: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Level field of the monitoring level reply.
    /// </summary>
    public byte? GetAudioInputMonitoringLevel(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMonitoringLevelBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMonitoringLevel: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMonitoringLevelResponse();

        return result.Level;
    }
    
    /// <summary>
    /// Switches monitoring balance on or off; errors are logged only.
    /// </summary>
    public void SetAudioInputMonitoringBalanceStatus(ulong baseId, bool isEnabled)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMonitoringBalanceStatusBuffers(baseId, isEnabled);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMonitoringBalanceStatus: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns IsEnabled from the balance status reply.
    /// </summary>
    public bool? GetAudioInputMonitoringBalanceStatus(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMonitoringBalanceStatusBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMonitoringBalanceStatus: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMonitoringBalanceStatusResponse();

        return result.IsEnabled;
    }

    /// <summary>
    /// Balance level byte, sent unchanged.
    /// </summary>
    public void SetAudioInputMonitoringBalanceLevel(ulong baseId, byte level)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioInputMonitoringBalanceLevelBuffers(baseId, level);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioInputMonitoringBalanceLevel: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Level field of the balance level reply.
    /// </summary>
    public byte? GetAudioInputMonitoringBalanceLevel(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioInputMonitoringBalanceLevelBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioInputMonitoringBalanceLevel: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioInputMonitoringBalanceLevelResponse();

        return result.Level;
    }

    /// <summary>
    /// Output level byte, sent unchanged.
    /// </summary>
    public void SetAudioOutputLevel(ulong baseId, byte level)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioOutputLevelBuffers(baseId, level);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioOutputLevel: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Level field of the output level reply, or null for the usual three failure
    /// cases.
    /// </summary>
    public byte? GetAudioOutputLevel(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioOutputLevelBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioOutputLevel: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioOutputLevelResponse();

        return result.Level;
    }

    /// <summary>
    /// isMuted goes to the builder as given.
    /// </summary>
    public void SetAudioOutputMuteStatus(ulong baseId, bool isMuted)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioOutputMuteStatusBuffers(baseId, isMuted);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioOutputMuteStatus: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns IsMuted from the output mute reply.
    /// </summary>
    public bool? GetAudioOutputMuteStatus(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioOutputMuteStatusBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioOutputMuteStatus: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioOutputMuteStatusResponse();

        return result.IsMuted;
    }

    /// <summary>
    /// Only the active output preset index is sent.
    /// </summary>
    public void SetAudioOutputEQInformation(ulong baseId, byte activePreset)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioOutputEQInformationBuffers(baseId, activePreset);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioOutputEQInformation: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the whole output EQ response table.
    /// </summary>
    public CommunicationHub.AudioOutputEQInformationResponse? GetAudioOutputEQInformation(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioOutputEQInformationBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioOutputEQInformation: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioOutputEQInformationResponse();

        return result;
    }

    /// <summary>
    /// The chat mix level byte is sent unchanged.
    /// </summary>
    public void SetAudioOutputChatMixSettings(ulong baseId, byte level)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetAudioOutputChatMixSettingsBuffers(baseId, level);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioOutputChatMixSettings: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Level field of the chat mix reply.
    /// </summary>
    public byte? GetAudioOutputChatMixSettings(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetAudioOutputChatMixSettingsBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAudioOutputChatMixSettings: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAudioOutputChatMixSettingsResponse();

        return result.Level;
    }

    /// <summary>
    /// Input for SetGenericAudioSettingsConfiguration. The explicit empty constructor lets the
    /// field initializers compile and run for new AudioConfiguration(); every initializer is zero
    /// or false, so the result matches default.
    /// </summary>
    public struct AudioConfiguration
    {
        public bool MicrophoneMuted = false;
        public byte MicrophoneLevel = 0;
        public CommunicationHub.PolarPattern MicrophonePolarPattern = 0;
        public bool HighPassEnabled = false;
        public bool LowPassEnabled = false;
        public bool SidetoneEnabled = false;
        public byte SidetoneLevel = 0;
        public bool BalanceEnabled = false;
        public byte BalanceLevel = 0;
        public byte ChatMixLevel = 0;
        /// <summary>
        /// Note the sense: true means playback is unmuted, the opposite of the MicrophoneMuted flag
        /// above.
        /// </summary>
        public bool PlaybackUnmuted = false;
        public byte PlaybackLevel = 0;
        public byte PlaybackEQIndex = 0;
        public byte MicrophoneEQIndex = 0;
        public bool ReverseMuteUnmuteLighting = false;

        public AudioConfiguration()
        {
        }
    }

    /// <summary>
    /// Output of GetGenericAudioSettingsConfiguration: the settings plus capability data such as
    /// the feature flag arrays, EQ step, gain limits and EQ counts. It has no initializers, so
    /// default leaves both arrays null.
    /// </summary>
    public struct AudioConfigurationResponse
    {
        public CommunicationHub.SupportFeaturesGeneralAudioL[]? FeatureSupportL;
        public CommunicationHub.SupportFeaturesGeneralAudioH[]? FeatureSupportH;
        public bool MicrophoneMuted;
        public byte MicrophoneLevel;
        public CommunicationHub.PolarPattern MicrophonePolarPattern;
        public bool HighPassEnabled ;
        public bool LowPassEnabled;
        public bool SidetoneEnabled;
        public byte SidetoneLevel;
        public bool BalanceEnabled;
        public byte BalanceLevel;
        public byte ChatMixLevel;
        public bool PlaybackUnmuted;
        public byte PlaybackLevel;
        public byte PlaybackEQIndex;
        public byte MicrophoneEQIndex;
        public byte PlaybackEQStep;
        public byte MicrophoneEQStep;
        public byte PlaybackEqGainLevelMin;
        public byte PlaybackEqGainLevelMax;
        public byte MicrophoneEqGainLevelMin;
        public byte MicrophoneEqGainLevelMax;
        public byte PlaybackTotalOnboardEq;
        public byte MicrophoneTotalOnboardEq;
        public byte PlaybackTotalBandsOfEachEq;
        public byte MicrophoneTotalBandsOfEachEq;
        public bool ReverseMuteUnmuteLighting ;
    }

    /// <summary>
    /// Sends a full audio settings snapshot in one request. The two trailing builder arguments are
    /// the literals 0 and false, so the struct's MicrophoneEQIndex and ReverseMuteUnmuteLighting
    /// are not taken from the caller. Errors are logged under the SetAudioOutputChatMixSettings
    /// label.
    /// </summary>
    public void SetGenericAudioSettingsConfiguration(ulong baseId, AudioConfiguration audioConfiguration)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetGenericAudioSettingsConfigurationBuffers(baseId, audioConfiguration.MicrophoneMuted,
                                                                                             audioConfiguration.MicrophoneLevel,
                                                                                             audioConfiguration.MicrophonePolarPattern,
                                                                                             audioConfiguration.HighPassEnabled,
                                                                                             audioConfiguration.LowPassEnabled,
                                                                                             audioConfiguration.SidetoneEnabled,
                                                                                             audioConfiguration.SidetoneLevel,
                                                                                             audioConfiguration.BalanceEnabled,
                                                                                             audioConfiguration.BalanceLevel,
                                                                                             audioConfiguration.ChatMixLevel,
                                                                                             audioConfiguration.PlaybackUnmuted,
                                                                                             audioConfiguration.PlaybackLevel,
                                                                                             audioConfiguration.PlaybackEQIndex, 0,
                                                                                             false
                                                                                            );

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAudioOutputChatMixSettings: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Null profile, type or index arguments go to the builder unchanged, and the builder decides
    /// how absent values are encoded. The whole band collection goes in one request, and withDepop
    /// defaults to false.
    /// </summary>
    public void SetOnboardEQConfiguration(ulong baseId, byte? saveProfileLow, byte? saveProfileHigh, CommunicationHub.EQType? eqType, byte? eqIndex, ObservableCollection<EqualizerBand> bands, bool withDepop = false)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateOnboardEQConfiguration(baseId, saveProfileLow, saveProfileHigh, eqType, eqIndex, bands, withDepop);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetOnboardEQConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Asks for one EQ, selected by profile, type and index, and returns the response table. Null
    /// covers disconnection, an error and a reply without data.
    /// </summary>
    public CommunicationHub.OnboardEQInformationResponse? GetOnboardEQConfiguration(ulong baseId, byte desiredProfile, CommunicationHub.EQType eQType, byte eQIndex)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateOnboardEQInformationRequestBuffers(baseId, desiredProfile, eQType, eQIndex);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetOnboardEQConfiguration: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsOnboardEQInformationResponse();
    }

    /// <summary>
    /// Copies every field of the generic audio reply into AudioConfigurationResponse, so the result
    /// is a plain struct and not a view into the reply buffer.
    /// </summary>
    public AudioConfigurationResponse? GetGenericAudioSettingsConfiguration(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGetGenericAudioSettingsConfigurationBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetGenericAudioSettingsConfiguration: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsGenericAudioSettingsInformationResponse();

        // The names differ between the two sides: MicrophoneStatusMuted becomes MicrophoneMuted,
        // GlobalFilterHighPass becomes HighPassEnabled, and ReverseMuteUnmuteLightingOn becomes
        // ReverseMuteUnmuteLighting.
        return new AudioConfigurationResponse()
               {
                   FeatureSupportL = result.GetFeaturesLArray(),
                   FeatureSupportH = result.GetFeaturesHArray(),
                   MicrophoneMuted = result.MicrophoneStatusMuted,
                   MicrophoneLevel = result.MicrophoneLevel,
                   MicrophonePolarPattern = result.MicrophonePolarPattern,
                   HighPassEnabled = result.GlobalFilterHighPass,
                   LowPassEnabled = result.GlobalFilterLowPass,
                   SidetoneEnabled = result.SidetoneStatusEnabled,
                   SidetoneLevel = result.SidetoneLevel,
                   BalanceEnabled = result.BalanceStatusEnabled,
                   BalanceLevel = result.BalanceLevel,
                   ChatMixLevel = result.ChatMixLevel,
                   PlaybackUnmuted = result.PlaybackStatusUnmuted,
                   PlaybackLevel = result.PlaybackLevel,
                   PlaybackEQIndex = result.PlaybackEqIndex,
                   MicrophoneEQIndex = result.MicrophoneEqIndex,
                   PlaybackEQStep = result.PlaybackEqStep,
                   MicrophoneEQStep = result.MicrophoneEqStep,
                   PlaybackEqGainLevelMin = result.PlaybackEqGainLevelMin,
                   PlaybackEqGainLevelMax = result.PlaybackEqGainLevelMax,
                   MicrophoneEqGainLevelMin = result.MicrophoneEqGainLevelMin,
                   MicrophoneEqGainLevelMax = result.MicrophoneEqGainLevelMax,
                   PlaybackTotalOnboardEq = result.PlaybackTotalOnboardEq,
                   MicrophoneTotalOnboardEq = result.MicrophoneTotalOnboardEq,
                   PlaybackTotalBandsOfEachEq = result.PlaybackTotalBandsOfEachEq,
                   MicrophoneTotalBandsOfEachEq = result.MicrophoneTotalBandsOfEachEq,
                   ReverseMuteUnmuteLighting = result.ReverseMuteUnmuteLightingOn
               };
    }

    /// <summary>
    /// Selects the prompt sound module on the device; failures are only logged.
    /// </summary>
    public void SetAdvancedAudioPromptSoundInfo(ulong baseId, CommunicationHub.PromptSoundModule module)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateAdvancedAudioPromptSoundSwitching(baseId, module);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetAdvancedAudioPromptSoundInfo: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the Module field of the reply, or null when disconnected, on error or with no data.
    /// </summary>
    public CommunicationHub.PromptSoundModule? GetAdvancedAudioPromptSoundInfo(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateAdvancedAudioPromptSoundInformationRequestBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetAdvancedAudioPromptSoundInfo: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsAdvancedAudioPromptSoundInformationResponse();

        return result.Module;
    }

    /// <summary>
    /// One lighting layer, used both to send and to return the preset and trigger settings. Colors
    /// is a reference field, so default(LayerConfig) has it null.
    /// </summary>
    public struct LayerConfig
    {
        public ushort Duration;
        public CommunicationHub.LightingPresetDirection Direction;
        public CommunicationHub.LightingPresetColorType ColorType;
        public List<Avalonia.Media.Color> Colors;
    }

    /// <summary>
    /// Sends both layers in one request: the preset layer with its mode, and the trigger layer with
    /// its trigger mode.
    /// </summary>
    public void SetLightingEffectControlPresetModeConfiguration(ulong baseId, uint profile,
                                                                CommunicationHub.LightingPresetMode presetMode,
                                                                LayerConfig preserModeConfig,
                                                                CommunicationHub.LightingPresetTriggerMode triggerModeMode,
                                                                LayerConfig triggerModeConfig)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateLightingEffectControlPresetModeConfigurationBuffers(baseId, profile,
                                                                                                     presetMode,
                                                                                                     preserModeConfig,
                                                                                                     triggerModeMode, triggerModeConfig
                                                                                                    );

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetLightingEffectControlPresetModeConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns a four-part tuple and never null. Disconnection, an error or missing data leave both
    /// modes at 255 cast to their enums and both layers at default with null Colors, so callers
    /// must test for 255.
    /// </summary>
    public (CommunicationHub.LightingPresetMode, LayerConfig, CommunicationHub.LightingPresetTriggerMode, LayerConfig)
        GetLightingEffectControlPresetModeInfo(ulong baseId, byte profile)
    {
        if (!_isConnected)
            return ((CommunicationHub.LightingPresetMode)255, default, (CommunicationHub.LightingPresetTriggerMode)255, default);

        var data = CommunicationHubBuilder.CreateLightingEffectControlPresetModeInformationRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));


        // The sentinels are set before the error checks, so every early return gives the same
        // failure shape as the disconnected case.
        var presetMode = (CommunicationHub.LightingPresetMode)255;
        var presetModeLayerConfig = default(LayerConfig);
        var triggerModeMode = (CommunicationHub.LightingPresetTriggerMode)255;
        var triggerModeModeLayerConfig = default(LayerConfig);

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetLightingEffectControlPresetModeInformation: {ErrMessage}", response.ErrMessage);

            return (presetMode, presetModeLayerConfig, triggerModeMode, triggerModeModeLayerConfig);
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return (presetMode, presetModeLayerConfig, triggerModeMode, triggerModeModeLayerConfig);

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsLightingEffectControlPresetModeInformationResponse();

        // Info(0) carries the preset layer and Info(1) the trigger layer. A missing entry keeps
        // its sentinel and default layer, while the other entry is still filled.
        if (result.Info(0) is not null)
        {
            var info = result.Info(0)!.Value;
            presetMode = info.Mode;

            var colors = new List<Avalonia.Media.Color>();
            for (var i = 0; i < info.ColorsLength; i++)
            {
                if (info.Colors(i) is not null)
                {
                    var color = info.Colors(i)!.Value;

                    // FromRgb builds a fully opaque Avalonia color from the three channels. Null
                    // color entries are skipped, so the list can be shorter than ColorsLength.
                    colors.Add(Avalonia.Media.Color.FromRgb(color.R, color.G, color.B));
                }
            }

            presetModeLayerConfig = new LayerConfig()
                                    {
                                        Duration = info.Duration,
                                        Direction = info.Direction,
                                        ColorType = info.ColorType,
                                        Colors = colors,
                                    };
        }

        if (result.Info(1) is not null)
        {
            var info = result.Info(1)!.Value;

            // Only TriggerMode is read from the second entry, while the first entry supplies Mode.
            triggerModeMode = info.TriggerMode;

            var colors = new List<Avalonia.Media.Color>();
            for (var i = 0; i < info.ColorsLength; i++)
            {
                if (info.Colors(i) is not null)
                {
                    var color = info.Colors(i)!.Value;

                    colors.Add(Avalonia.Media.Color.FromRgb(color.R, color.G, color.B));
                }
            }

            triggerModeModeLayerConfig = new LayerConfig()
                                         {
                                             Duration = info.Duration,
                                             Direction = info.Direction,
                                             ColorType = info.ColorType,
                                             Colors = colors,
                                         };
        }

        return (presetMode, presetModeLayerConfig, triggerModeMode, triggerModeModeLayerConfig);
    }

    /// <summary>
    /// No connection check and no ActionType test. A null Send result or an error reply gives null;
    /// otherwise the brightness response table is returned.
    /// </summary>
    public CommunicationHub.LightingEffectControlLEDBrightnessInformationResponse?
        GetLightingEffectControlLEDBrightnessInformationResponse(ulong baseId, byte profile)
    {
        var data = CommunicationHubBuilder.CreateLightingEffectControlLEDBrightnessInformationRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        if (responseByte is null)
            return null;

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsLightingEffectControlLEDBrightnessInformationResponse();
    }

    /// <summary>
    /// frames is a list of frames, each a list of key and color pairs. The defaults are profile 1,
    /// the ApplicationLighting scenario, speed 0 and the Normal target.
    /// </summary>
    public void SetFrameLightData(ulong baseId, List<List<(LedKeyCode ledKeyCode, Avalonia.Media.Color color)>> frames, uint profile = 1,
                                  CommunicationHub.LightingStoringScenarios scenarios =
                                      CommunicationHub.LightingStoringScenarios.ApplicationLighting, ushort speed = 0,
                                  CommunicationHub.FrameLightTarget target = CommunicationHub.FrameLightTarget.Normal)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSetFrameLightDataBuffers(baseId, frames, profile, scenarios, speed, target);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetFrameLightData: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Runs without the connection check. The warning threshold and the save switch go to the
    /// builder unchanged.
    /// </summary>
    public void SetWirelessRFBatteryConfiguration(ulong baseId, byte lowBatteryWarningThreshold, bool saveThresholdToDevice)
    {
        var data = CommunicationHubBuilder.CreateWirelessRFBatteryConfigurationBuffers(baseId, lowBatteryWarningThreshold, saveThresholdToDevice);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetWirelessRFBatteryConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// The profile and sleep time go to the builder as given; errors are logged under
    /// SetWirelessRFDeviceSleepTimeConfiguration.
    /// </summary>
    public void SetWirelessRFDeviceSleepTime(ulong baseId, uint profile, uint sleepTime)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateWirelessRFDeviceSleepTimeConfigurationBuffers(baseId, profile, sleepTime);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetWirelessRFDeviceSleepTimeConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the sleep-time response table for one profile, or null when disconnected, on error
    /// or with no data.
    /// </summary>
    public CommunicationHub.WirelessRFDeviceSleepTimeInformationResponse? GetWirelessRFDeviceSleepTime(ulong baseId, uint profile)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateWirelessRFDeviceSleepTimeInformationRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetWirelessRFDeviceSleepTime: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsWirelessRFDeviceSleepTimeInformationResponse();
    }

    /// <summary>
    /// Sends a factory reset request for one device. The outcome is only logged, never returned.
    /// </summary>
    public void SetFactoryReset(ulong baseId)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateDeviceFactoryResetBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetFactoryReset: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Clears the key press and release settings of one device; errors are logged only.
    /// </summary>
    public void SetResetKeyPressAndRelease(ulong baseId)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateResetKeyPressAndRelease(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetResetKeyPressAndRelease: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// All the calibration keys in applyKeys go to the device in one request built by
    /// CreateKeyPressAndReleaseSetup.
    /// </summary>
    internal void SetKeyPressAndReleaseSetup(ulong baseId, List<CalibrationStorageKey> applyKeys)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateKeyPressAndReleaseSetup(baseId, applyKeys);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetKeyPressAndReleaseSetup: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// SOCD reset for one device. Errors are logged under the SetResetKeyPressAndRelease label.
    /// </summary>
    internal void SetCreateResetSOCD(ulong baseId)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateResetSOCD(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetResetKeyPressAndRelease: {ErrMessage}", response.ErrMessage);
        }
    }
    
    /// <summary>
    /// Sends all SOCD bindings in one request. Errors are logged under the same
    /// SetResetKeyPressAndRelease label, so log lines do not separate this from the two calls
    /// above.
    /// </summary>
    internal void SetCreateSOCDSetup(ulong baseId, List<SOCDBindingItem> socdItems)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateSOCDSetup(baseId, socdItems);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetResetKeyPressAndRelease: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the dongle mode status table, or null when disconnected, on a logged error or with
    /// no data.
    /// </summary>
    public CommunicationHub.ThreeInOneDongleModeStatusResponse? GetThreeInOneDongleModeStatus(ulong baseId)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateThreeInOneDongleModeStatusRequest(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to GetThreeInOneDongleModeStatus: {ErrMessage}", response.ErrMessage);
            return null;
        }

        if (response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        return command.CommandDataAsThreeInOneDongleModeStatusResponse();
    }

    /// <summary>
    /// deviceId goes to the builder unchanged; failures are only logged.
    /// </summary>
    public void SetThreeInOneDongleClearParingInfo(ulong baseId, byte deviceId)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateThreeInOneDongleClearParingInfoConfiguration(baseId, deviceId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetThreeInOneDongleClearParingInfo: {ErrMessage}", response.ErrMessage);
        }
    }

    //Generic Gamepade
    public CommunicationHub.GenericGamepadInfoResponse? GetGenericGamepadInfoResponse(ulong baseId)
    {
        // The gamepad getters fold an error and a reply without data into one null, without
        // logging either.
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateGenericGamepadInfoRequestBuffers(baseId);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsGenericGamepadInfoResponse();

        return result;
    }

    /// <summary>
    /// Both trigger ranges for one profile go in one request; the bytes are sent without range
    /// checks here.
    /// </summary>
    public void SetTriggerDeadzoneConfiguration(ulong baseId, uint profile,
                                                byte leftMin, byte leftMax,
                                                byte rightMin, byte rightMax)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateTriggerDeadzoneConfigurationBuffers(baseId, profile, leftMin, leftMax, rightMin, rightMax);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetTriggerDeadzoneConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the deadzone response table, or null when disconnected, on error or with no data.
    /// </summary>
    public CommunicationHub.TriggerDeadzoneResponse? GetTriggerDeadzoneResponse(ulong baseId, uint profile)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateTriggerDeadzoneResquestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsTriggerDeadzoneResponse();

        return result;
    }

    /// <summary>
    /// Sets the modes and zones of both thumbsticks at once, so changing one stick still sends the
    /// values of the other.
    /// </summary>
    public void SetThumbstickConfiguration(ulong baseId, uint profile,
                                           CommunicationHub.ThumbstickMode leftThumbstickMode,
                                           CommunicationHub.ThumbstickMode rightThumbstickMode,
                                           byte leftDeadzone, byte leftOutzone,
                                           byte rightDeadzone, byte rightOutzone)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateThumbstickConfigurationBuffers(baseId, profile, leftThumbstickMode, rightThumbstickMode, leftDeadzone, leftOutzone, rightDeadzone, rightOutzone);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetThumbstickConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the thumbstick status table for one profile.
    /// </summary>
    public CommunicationHub.ThumbstickStatusResponse? GetThumbstickStatusResponse(ulong baseId, uint profile)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateThumbstickStatusRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsThumbstickStatusResponse();

        return result;
    }

    /// <summary>
    /// customizeValues is handed to the builder unchanged for the selected stick. Errors are logged
    /// under the SetThumbstickConfiguration label.
    /// </summary>
    public void SetThumbstickCustomizeConfiguration(ulong baseId, uint profile, CommunicationHub.ThumbstickTarget thumbstickSelect,  byte[] customizeValues)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateThumbstickCustomizeConfigurationBuffers(baseId, profile, thumbstickSelect, customizeValues);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetThumbstickConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the customize table for one stick and profile, or null for the usual three failure
    /// cases.
    /// </summary>
    public CommunicationHub.ThumbstickCustomizeResponse? GetThumbstickCustomizeResponse(ulong baseId, uint profile, CommunicationHub.ThumbstickTarget thumbstickSelect)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateThumbstickCustomizeRequestBuffers(baseId, profile, thumbstickSelect);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsThumbstickCustomizeResponse();

        return result;
    }

    /// <summary>
    /// All four vibration levels go in one request. Errors are logged under the
    /// SetThumbstickConfiguration label, so log lines alone do not show which request failed.
    /// </summary>
    public void SetVibrationLevelConfiguration(ulong baseId, uint profile, byte leftTrigger, byte leftMain, byte rightTrigger, byte rightMain)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateVibrationLevelConfigurationBuffers(baseId, profile, leftTrigger, leftMain, rightTrigger, rightMain);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetThumbstickConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }

    /// <summary>
    /// Returns the vibration level table for one profile, or null when disconnected, on error or
    /// with no data.
    /// </summary>
    public CommunicationHub.VibrationLevelResponse? GetVibrationLevelResponse(ulong baseId, uint profile)
    {
        if (!_isConnected)
            return null;

        var data = CommunicationHubBuilder.CreateVibrationLevelRequestBuffers(baseId, profile);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null || response.ActionType == CommunicationHub.Action.NONE)
            return null;

        var command = response.ActionAsAddCommand();

        var result = command.CommandDataAsVibrationLevelResponse();

        return result;
    }

    /// <summary>
    /// Switches input notifications for one device. The published notifications themselves arrive
    /// through the topics subscribed in StartAsync.
    /// </summary>
    public void SetInputNotificationEnableConfiguration(ulong baseId, bool enableNotification)
    {
        if (!_isConnected)
            return;

        var data = CommunicationHubBuilder.CreateInputNotificationEnableConfigurationBuffers(baseId, enableNotification);

        var responseByte = _ipcClient?.Send(data);

        var response = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(responseByte));

        if (response.ErrMessage is not null)
        {
            Log.Error("Failed to SetInputNotificationEnableConfiguration: {ErrMessage}", response.ErrMessage);
        }
    }
}
