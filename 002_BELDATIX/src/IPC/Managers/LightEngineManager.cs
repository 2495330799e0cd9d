/*
 * Keeps a connection to an external light engine process: a request/response IPC client sends
 * FlatBuffers commands, and a multi-topic subscriber delivers frame bytes for each engine
 * instance. StartAsync runs a background loop that retries every 250 ms until both the client and
 * the subscriber connect, then resubscribes known topics and starts every remembered instance
 * again. Each instance, keyed by a ulong base id, gets a three-byte topic from the engine's start
 * reply, and frame handlers are stored under that topic's Base64 text. A restart message from the
 * launcher stops the manager, clears the topic and handler maps, and starts it again. Command
 * methods do nothing while disconnected.
 */
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages.Services;
using BELDATIX.Services;
using BELDATIX.Services.Launchers;
using BELDATIX.ViewModels.Effects;
using Serilog;
using Splat;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.IPC.Managers;

/// <summary>
/// Start parameters kept per base id so that StartAsync can call StartLightEngine again for each
/// instance after a reconnect.
/// </summary>
internal record LightEngineData
{
    public ushort Width { get; set; }
    public ushort Height { get; set; }
    public System.Collections.ObjectModel.ObservableCollection<LightElement>? KeyLayouts { get; set; }
}

internal class LightEngineManager : IServiceManager, IRecipient<ServiceStatusChangedMessage>
{
    private CancellationTokenSource? _cts;
    private IpcClient? _ipcClient;
    private IpcMultiSubscriber? _ipcSubscriber;
    private bool _isConnected;

    /// <summary>
    /// The setter broadcasts ManagerConnectionStateChangedMessage only when the value actually
    /// changes. That same change also moves a Restarted status on to Started.
    /// </summary>
    public bool IsConnected
    {
        get => _isConnected;
        private set
        {
            if (_isConnected != value)
            {
                _isConnected = value;
                WeakReferenceMessenger.Default.Send(
                    new ManagerConnectionStateChangedMessage((this, _isConnected)));
                if (_serviceStatus == ServiceStatus.Restarted)
                    _serviceStatus = ServiceStatus.Started;
            }
        }
    }

    private ServiceStatus _serviceStatus;
    public ServiceStatus ServiceStatus { get => _serviceStatus; private set => _serviceStatus = value; }

    /// <summary>
    /// Not cleared on restart, so instances started before a restart are replayed once the
    /// connection comes back.
    /// </summary>
    private readonly ConcurrentDictionary<ulong, LightEngineData> _instanceData = new();
    /// <summary>
    /// Cleared on restart, because StartLightEngine records a fresh topic from the new engine's
    /// reply.
    /// </summary>
    private readonly ConcurrentDictionary<ulong, byte[]> _dicBaseIdTopic = new();
    /// <summary>
    /// Keyed by the Base64 text of the topic rather than by the byte array, because byte[] keys
    /// would compare by reference and never match the arrays the subscriber delivers. ImmutableList
    /// values let readers iterate a snapshot while handlers are added or removed.
    /// </summary>
    private readonly ConcurrentDictionary<string, ImmutableList<Action<byte[]>>> _dicTopicFrameHandlers = new();
    private readonly object _lock = new();

    public LightEngineManager()
    {
        _serviceStatus = ServiceStatus.Stopped;

        // Register only specific message types instead of the whole object
        WeakReferenceMessenger.Default.Register<ServiceStatusChangedMessage>(this);
    }

    /// <summary>
    /// Returns false if a loop is already running (_cts is set). Otherwise it returns true at once,
    /// before any connection exists, so IsConnected can still be false when the caller resumes.
    /// </summary>
    public async Task<bool> StartAsync()
    {
        if (_cts != null) return false;

        _cts = new CancellationTokenSource();
        var token = _cts.Token;

        // These flags are captured by the loop, so they persist across passes. Once the client is
        // connected it is not connected again on later passes.
        bool isClientConnected = false, isSubscriberConnected = false;

        var _ = Task.Run(async () =>
        {
            while (!token.IsCancellationRequested)
            {
                // The launcher service is resolved on every pass, so each attempt uses the ports
                // it currently reports.
                var lightEngineLauncherService =
                    AppLocator.Current.GetRequiredService<ILauncherService, LightEngineLauncherService>();

                _ipcClient ??= new IpcClient();
                if (!isClientConnected)
                    isClientConnected = _ipcClient.Connect(lightEngineLauncherService.ServiceServerPorts.Item1,
                                                           lightEngineLauncherService.ServiceServerPorts.Item2,
                                                           AppConstants.HX_ACK);

                if (isClientConnected)
                {
                    _ipcSubscriber ??= new IpcMultiSubscriber();
                    isSubscriberConnected = _ipcSubscriber.Connect(
                         lightEngineLauncherService.ServicePublisherPorts.Item1,
                         lightEngineLauncherService.ServicePublisherPorts.Item2
                     );

                    if (isSubscriberConnected)
                    {
                        //Subscribe various topic
                        foreach (var item in _dicBaseIdTopic.Values)
                        {
                            _ipcSubscriber?.Subscribe(item);
                        }
                        // The receive handler is attached right before the loop breaks. Because
                        // the subscriber only reaches this point when it connects, this happens
                        // once per start.
                        _ipcSubscriber.OnMessageReceived += OnMessageReceived;
                    }
                }

                if (isClientConnected & isSubscriberConnected)
                {
                    IsConnected = true;

                    // Each instance is restarted inside its own try block, so a failure is logged
                    // and the remaining instances are still started. StartLightEngine uses TryAdd,
                    // so an entry that already exists in either map is kept as it is.
                    foreach (var kvp in _instanceData)
                    {
                        try
                        {
                            StartLightEngine(kvp.Key, kvp.Value.Width, kvp.Value.Height, kvp.Value.KeyLayouts);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "StartLightEngine: baseId: {baseId} could not be started again", kvp.Key);
                        }
                    }
                    break;
                }
                // Cancelling the token makes this delay throw, which ends the background task. The
                // task is discarded, so nothing awaits it.
                await Task.Delay(250, token);
            }
        }, token);

        _serviceStatus = ServiceStatus.Started;
        return true;
    }

    /// <summary>
    /// Cancels the retry loop, disconnects, unsubscribes every known topic and detaches the receive
    /// handler. The instance data and the topic and handler maps are left in place.
    /// </summary>
    public async Task<bool> StopAsync()
    {
        if (_cts != null)
        {
            await _cts.CancelAsync();
            _cts.Dispose();
            _cts = null;
        }

        _ipcClient?.Disconnect();
        foreach (var item in _dicBaseIdTopic.Values)
        {
            _ipcSubscriber?.Unsubscribe(item);
        }
        // Detaching here keeps OnMessageReceived from being attached twice when StartAsync
        // connects the same subscriber again.
        _ipcSubscriber?.OnMessageReceived -= OnMessageReceived;
        _ipcSubscriber?.Disconnect();
        IsConnected = false;
        _serviceStatus = ServiceStatus.Stopped;
        return true;
    }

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
    /// Reacts only to a Restarted status from the light engine launcher; every other service or
    /// status is ignored. Setting ServiceStatus to Restarted after StartAsync lets the IsConnected
    /// setter turn it into Started once the background loop connects. The handler is async void, so
    /// an exception here is not returned to the messenger.
    /// </summary>
    public async void Receive(ServiceStatusChangedMessage message)
    {
        var (service, status) = message.Value;
        if (service is LightEngineLauncherService && status == ServiceStatus.Restarted)
        {
            await StopAsync();
            _dicBaseIdTopic.Clear();
            _dicTopicFrameHandlers.Clear();
            await StartAsync();
            ServiceStatus = ServiceStatus.Restarted;
        }
    }

    /// <summary>
    /// The topic is converted to Base64 to match the dictionary key, and messages on unknown topics
    /// are dropped. Handlers run in registration order on the subscriber's callback thread.
    /// </summary>
    private void OnMessageReceived(byte[] topic, byte[] message)
    {
        var topicKey = Convert.ToBase64String(topic);
        if (_dicTopicFrameHandlers.TryGetValue(topicKey, out var handlers))
        {
            foreach (var handler in handlers)
            {
                handler(message);
            }
        }
    }

    /// <summary>
    /// Does nothing while disconnected or when the base id has no topic yet, so StartLightEngine
    /// must succeed first. A handler already in the list is not added a second time, but Subscribe
    /// is called on every registration.
    /// </summary>
    public void RegisterFrameHandler(ulong baseId, Action<byte[]> handler)
    {
        if (!_isConnected) return;

        if (_dicBaseIdTopic.TryGetValue(baseId, out var topic))
        {
            var topicKey = Convert.ToBase64String(topic);
            _dicTopicFrameHandlers.AddOrUpdate(
                topicKey,
                ImmutableList.Create(handler),
                (_, existing) => existing.Contains(handler) ? existing : existing.Add(handler)
            );
            _ipcSubscriber!.Subscribe(topic);
        }
    }

    /// <summary>
    /// For a topic with no entry, AddOrUpdate stores an empty list, which the next check then
    /// removes. When the last handler goes, the topic is unsubscribed and its key dropped.
    /// </summary>
    public void UnregisterFrameHandler(ulong baseId, Action<byte[]> handler)
    {
        if (!_isConnected) return;

        if (_dicBaseIdTopic.TryGetValue(baseId, out var topic))
        {
            var topicKey = Convert.ToBase64String(topic);

            _dicTopicFrameHandlers.AddOrUpdate(
                topicKey,
                ImmutableList<Action<byte[]>>.Empty,
                (_, existing) => existing.Remove(handler)
            );

            // Xóa key nếu không còn handler
            if (_dicTopicFrameHandlers.TryGetValue(topicKey, out var current) && current.Count == 0)
            {
                _ipcSubscriber!.Unsubscribe(topic);
                _dicTopicFrameHandlers.TryRemove(topicKey, out _);
            }
        }
    }

    /// <summary>
    /// Sends a start command and blocks on the reply. An error message in the reply throws; a
    /// missing client or a missing response topic returns false. The topic is built from the Low,
    /// Mid and High fields in that order, for example Low=1, Mid=2, High=3 gives [1,2,3].
    /// </summary>
    public bool StartLightEngine(ulong baseId, ushort width, ushort height, System.Collections.ObjectModel.ObservableCollection<LightElement>? keyLayouts)
    {
        if (!_isConnected) return false;

        var buffer = LightMessageBuilder.CreateStartEngineBuffers(new FlatBufferBuilder(1024), baseId, width, height, keyLayouts);
        if (_ipcClient != null)
        {
            var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
            if (response.ErrMessage != null)
            {
                throw new Exception("SendCommandToLightEngine failed: " + response.ErrMessage);
            }

            var startEngineResponse = response.ActionAsStartEngine();
            if (startEngineResponse.ResponseTopic.HasValue)
            {
                var b1 = startEngineResponse.ResponseTopic.Value.Low;
                var b2 = startEngineResponse.ResponseTopic.Value.Mid;
                var b3 = startEngineResponse.ResponseTopic.Value.High;
                byte[] topic = [b1, b2, b3];

                // TryAdd keeps the first topic and the first parameters if the same base id is
                // started twice.
                _dicBaseIdTopic.TryAdd(baseId, topic);

                var instanceData = new LightEngineData() { Width = width, Height = height, KeyLayouts = keyLayouts };
                _instanceData.TryAdd(baseId, instanceData);
                return true;
            }
            else
            {
                Log.Error("StartLightEngine: baseId: {baseId} of topic not found", baseId);
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Local state is removed first, and then the stop command is sent even if the base id was
    /// never registered. Errors in the reply are logged, not thrown.
    /// </summary>
    public void StopLightEngine(ulong baseId)
    {
        if (!_isConnected) return;

        if (_dicBaseIdTopic.TryRemove(baseId, out var topic))
        {
            var topicKey = Convert.ToBase64String(topic);
            _dicTopicFrameHandlers.TryRemove(topicKey, out _);
            _ipcSubscriber!.Unsubscribe(topic);
            _instanceData.TryRemove(baseId, out _);
        }

        //Remove the instance from Light Engine (Rust's manage)
        var buffer = LightMessageBuilder.CreateStopEngineBuffers(new FlatBufferBuilder(1024), baseId);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("SendCommandToLightEngine failed: " + response.ErrMessage);
        }
    }

    /// <summary>
    /// The effect is built with the same builder as the message, because FlatBuffers offsets are
    /// only valid inside the builder that created them.
    /// </summary>
    public void InsertEffectToService(ulong baseId, ulong insertIndex, IFlatBufferEffect effectViewVM)
    {
        if (!_isConnected) return;

        var builder = new FlatBufferBuilder(1024);
        var lightEffect = effectViewVM.CreateLightEffect(builder);
        var buffer = LightMessageBuilder.CreateInsertEffectBuffers(builder, baseId, insertIndex, lightEffect);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("SendCommandToLightEngine failed: " + response.ErrMessage);
        }
    }

    public void RemoveEffectToService(ulong baseId, ulong removeIndex)
    {
        if (!_isConnected) return;

        // Sends a command to remove the effect at the given index and waits for the reply. Errors
        // in the reply are logged, not thrown.
        var buffer = LightMessageBuilder.CreateRemoveEffectBuffers(new FlatBufferBuilder(1024), baseId, removeIndex);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("RemoveEffectToService failed: " + response.ErrMessage);
        }
    }

    public void UpdateEffectToService(ulong baseId, ulong insertIndex, IFlatBufferEffect effectViewVM)
    {
        if (!_isConnected) return;

        // The builder is shared for the same reason as in InsertEffectToService.
        var builder = new FlatBufferBuilder(1024);
        var lightEffect = effectViewVM.CreateLightEffect(builder);
        var buffer = LightMessageBuilder.CreateUpdateEffectBuffers(builder, baseId, insertIndex, lightEffect);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("UpdateEffectToService failed: " + response.ErrMessage);
        }
    }

    public void ClearAllEffectsToService(ulong baseId)
    {
        if (!_isConnected) return;

        // Sends a command to remove every effect of the instance. Errors in the reply are logged,
        // not thrown.
        var buffer = LightMessageBuilder.CreateClearAllEffectBuffers(new FlatBufferBuilder(1024), baseId);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("ClearAllEffectsToService failed: " + response.ErrMessage);
        }
    }

    internal void ReplaceAllEffectsToService(ulong baseId, List<IFlatBufferEffect> effects)
    {
        if (!_isConnected) return;

        // The whole effect list is encoded into a single command, and any error in the reply is
        // only logged.
        var buffer = LightMessageBuilder.CreateReplaceAllEffectsBuffers(new FlatBufferBuilder(1024), baseId, effects);
        var response = LightEngine.Message.GetRootAsMessage(new ByteBuffer(_ipcClient.Send(buffer)));
        if (response.ErrMessage != null)
        {
            Log.Error("ReplaceAllEffectsToService failed: " + response.ErrMessage);
        }
    }
}
