/*
 * Keeps a cache of render and capture MMDevice objects, keyed by device id and guarded by one
 * lock, and serves volume and mute reads and writes through it. The cache is kept current in three
 * ways: a full rebuild in the constructor, incremental updates from the OnDeviceStateChanged
 * system callback, and diff passes in CheckEndpointChanges. Those passes run from a 5-second timer
 * and from a short burst scheduled after each state change. Every cached device has
 * EndpointAudioVolumeChanged attached, and any device dropped from the cache is detached and
 * disposed first. Volume is scaled between the device's 0.0–1.0 range and 0–100 for callers, and
 * OnEndpointsChanged is raised after cache changes.
 */
using BELDATIX.Platform.Common.Audio;
using Serilog;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace BELDATIX.Platform.Services.Audio
{
    /// <summary>
    /// 音訊服務 (Windows 版本)，實作 MMDevice API 用於音訊端點管理
    /// 監聽音訊端點變更事件並通知 HAL 層
    /// </summary>
    public class AudioService : IAudioService, IMMNotificationClient
    {
        /// <summary>
        /// Shared by the constructor, the timer thread, the system notification callbacks and the
        /// thread-pool verification tasks; CheckEndpointChanges enumerates through it without
        /// holding the lock.
        /// </summary>
        private readonly MMDeviceEnumerator _deviceEnumerator;
        /// <summary>
        /// Converts between device volume and caller volume: 0.75f becomes 75 on read, and 75
        /// becomes 0.75f on write.
        /// </summary>
        private const int ENDPOINT_VOLUME_MULTIPLIER = 100;
        /// <summary>
        /// Render and capture devices share this one dictionary; assignment by id means a later
        /// entry with the same id replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, MMDevice> _endpointCache = new();
        /// <summary>
        /// Every cache read or write and Dispose take this lock, so callbacks, timer checks and
        /// public calls are serialized.
        /// </summary>
        private readonly object _endpointGuard = new();
        /// <summary>
        /// Read without the lock by CheckEndpointChanges and ScheduleVerification to stop
        /// background work after disposal.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Fires CheckEndpointChanges every 5 seconds after a first 5-second delay; it is disposed
        /// in Dispose(true).
        /// </summary>
        private Timer? _refreshTimer;
        /// <summary>
        /// 當音訊端點新增、移除或狀態改變時觸發的事件
        /// </summary>
        public event Action? OnEndpointsChanged;
        /// <summary>
        /// 當音訊端點音量或靜音狀態改變時觸發的事件
        /// </summary>
        public event Action<AudioEndpoint, bool, int, bool>? OnEndpointVolumeChanged;

        /// <summary>
        /// 建構函式，初始化 MMDeviceEnumerator
        /// </summary>
        public AudioService()
        {
            _deviceEnumerator = new MMDeviceEnumerator();
            // Registration comes before the initial cache build, so OnDeviceStateChanged may
            // already be running while RefreshEndpointCache fills the cache; the shared lock keeps
            // them from interleaving. No handler can be attached to OnEndpointsChanged before the
            // constructor returns, so the event raised by the initial refresh reaches no one.
            _deviceEnumerator.RegisterEndpointNotificationCallback(this);
            // 初始化快取
            RefreshEndpointCache();

            // 定期檢查
            _refreshTimer = new Timer(state => CheckEndpointChanges(), null, 5000, 5000);
        }

        /// <summary>
        /// 獲取所有可用的音訊端點 (輸入和輸出)
        /// </summary>
        /// <returns>音訊端點列表</returns>
        public List<AudioEndpoint> GetAudioEndpoints()
        {
            // Callers receive a new list of AudioEndpoint snapshots rather than the cached
            // MMDevice objects; an empty cache yields an empty list.
            List<AudioEndpoint> endpointList = new();

            lock (_endpointGuard)
            {
                try
                {
                    if (_endpointCache.Count > 0)
                    {
                        foreach (var device in _endpointCache)
                        {
                            // Mapping is Render to Output, Capture to Input and anything else to
                            // None; EndpointAudioVolumeChanged repeats the same mapping, so change
                            // both together.
                            endpointList.Add(new AudioEndpoint
                            {
                                Id = device.Value.Id,
                                FriendlyName = device.Value.FriendlyName,
                                VendorId = device.Value.VID,
                                ProductId = device.Value.PID,
                                Type = device.Value.DataFlow switch
                                {
                                    AudioDeviceDataFlow.Render => AudioEndpointType.Output,
                                    AudioDeviceDataFlow.Capture => AudioEndpointType.Input,
                                    _ => AudioEndpointType.None
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Endpoints added before the exception stay in the returned list, so a failure
                    // can produce a partial list instead of an empty one.
                    Log.Error(ex, "Failed to parse MMDevice to AudioEndpoint");
                }
            }

            return endpointList;
        }

        /// <summary>
        /// 獲取指定音訊端點的音量
        /// </summary>
        /// <param name="audioEndpointId">音訊端點 ID</param>
        /// <returns>音量值 (0-100)</returns>
        public int GetVolume(string audioEndpointId)
        {
            try
            {
                lock (_endpointGuard)
                {
                    if (_endpointCache.ContainsKey(audioEndpointId))
                    {
                        // The cast truncates toward zero, so a device volume of 0.256 becomes 25.6
                        // and is returned as 25.
                        return (int)(_endpointCache[audioEndpointId].Volume * ENDPOINT_VOLUME_MULTIPLIER);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to get volume from EnpointID:{AudioEndpointId}", audioEndpointId);
            }
            // -1 is returned both for an id that is not cached and for a failed read, so callers
            // cannot tell the two apart.
            return -1;
        }

        /// <summary>
        /// 設定指定音訊端點的音量
        /// </summary>
        /// <param name="audioEndpointId">音訊端點 ID</param>
        /// <param name="volume">音量值 (0-100)</param>
        /// <returns>設定是否成功</returns>
        public bool SetVolume(string audioEndpointId, int volume)
        {
            bool success = false;

            try
            {
                // The range check runs before the lock and accepts 0 through 100 inclusive; the
                // multiplier constant doubles as the upper bound.
                if (volume is < 0 or > ENDPOINT_VOLUME_MULTIPLIER)
                {
                    Log.Error("Failed to set volume to EnpointID:{AudioEndpointId}, volume out of range (0-100).", audioEndpointId);
                    return success;
                }

                lock (_endpointGuard)
                {
                    if (_endpointCache.ContainsKey(audioEndpointId))
                    {
                        // Float division maps the 0–100 input back to the device range, e.g. 40
                        // becomes 0.4f.
                        _endpointCache[audioEndpointId].Volume = volume / 100F;
                        // Success is reported only when the id is cached and the setter did not
                        // throw; an unknown id returns false without logging.
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to set volume to EnpointID:{AudioEndpointId}", audioEndpointId);
            }

            return success;
        }

        /// <summary>
        /// 獲取指定音訊端點的靜音狀態
        /// </summary>
        /// <param name="audioEndpointId">音訊端點 ID</param>
        /// <returns>true 表示靜音，false 表示非靜音，null 表示獲取失敗</returns>
        public bool? GetMuteState(string audioEndpointId)
        {
            try
            {
                lock (_endpointGuard)
                {
                    if (_endpointCache.ContainsKey(audioEndpointId))
                    {
                        // Returns null both for an unknown id and when reading the state throws.
                        return _endpointCache[audioEndpointId].Muted;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to get muted state from EnpointID:{AudioEndpointId}", audioEndpointId);
            }

            return null;
        }

        /// <summary>
        /// 設定指定音訊端點的靜音狀態
        /// </summary>
        /// <param name="audioEndpointId">音訊端點 ID</param>
        /// <param name="muted">是否靜音</param>
        /// <returns>設定是否成功</returns>
        public bool SetMuteState(string audioEndpointId, bool muted)
        {
            bool success = false;

            try
            {
                lock (_endpointGuard)
                {
                    if (_endpointCache.ContainsKey(audioEndpointId))
                    {
                        _endpointCache[audioEndpointId].Muted = muted;
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to set muted state to EnpointID:{AudioEndpointId}", audioEndpointId);
            }

            return success;
        }

        /// <summary>
        /// 資源釋放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call finds _disposed already set and does nothing.
            if (!_disposed)
            {
                lock (_endpointGuard)
                {

                    if (disposing)
                    {
                        // The timer is stopped before the enumerator is released, so later
                        // periodic checks do not start against a disposed enumerator.
                        _refreshTimer?.Dispose();

                        // Unregistering before Dispose stops further system callbacks from
                        // reaching this instance.
                        _deviceEnumerator.UnregisterEndpointNotificationCallback(this);
                        _deviceEnumerator.Dispose();
                    }
                    // Set even when disposing is false, although managed resources are released
                    // only on the disposing path.
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// 刷新端點快取
        /// </summary>
        private void RefreshEndpointCache()
        {
            try
            {
                lock (_endpointGuard)
                {

                    // 取消舊端點的事件訂閱
                    foreach (var device in _endpointCache)
                    {
                        // Old devices are detached and disposed before the cache is cleared, so
                        // replaced instances raise no further volume events.
                        device.Value.AudioVolumeChanged -= EndpointAudioVolumeChanged;
                        device.Value.Dispose();
                    }
                    _endpointCache.Clear();

                    // 獲取新端點列表
                    var renderDevices = _deviceEnumerator.GetAudioDevices(AudioDeviceDataFlow.Render);
                    // Both flows are fetched inside the lock, so the cache is never seen
                    // half-cleared from another thread.
                    var captureDevices = _deviceEnumerator.GetAudioDevices(AudioDeviceDataFlow.Capture);

                    foreach (var device in renderDevices)
                    {
                        // Keyed assignment means a capture device whose id matches a render device
                        // replaces it.
                        _endpointCache[device.Id] = device;
                        device.AudioVolumeChanged += EndpointAudioVolumeChanged;
                    }

                    foreach (var device in captureDevices)
                    {
                        _endpointCache[device.Id] = device;
                        device.AudioVolumeChanged += EndpointAudioVolumeChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure the cache may be empty or partly rebuilt, and OnEndpointsChanged
                // is still raised below.
                Log.Error(ex, "Failed to refresh audio endpoints");
            }

            // 通知 HAL 層重新載入
            OnEndpointsChanged?.Invoke();
        }

        /// <summary>
        /// 當音訊端點音量改變時被呼叫
        /// </summary>
        /// <param name="device">音訊端點</param>
        /// <param name="volume">音量值 (0.0-1.0)</param>
        /// <param name="muted">是否靜音</param>
        /// <param name="triggerBySystem">是否由系統觸發</param>
        private void EndpointAudioVolumeChanged(MMDevice device, float volume, bool muted, bool triggerBySystem)
        {
            // A new snapshot is built for every notification from the device's current properties;
            // it is not taken from the cache and no lock is held.
            var audioEndpoint = new AudioEndpoint
            {
                Id = device.Id,
                FriendlyName = device.FriendlyName,
                VendorId = device.VID,
                ProductId = device.PID,
                Type = device.DataFlow switch
                {
                    AudioDeviceDataFlow.Render => AudioEndpointType.Output,
                    AudioDeviceDataFlow.Capture => AudioEndpointType.Input,
                    _ => AudioEndpointType.None
                }
            };
            // Argument order is endpoint, muted, volume, triggerBySystem; muted comes before
            // volume, unlike the order of this handler's parameters. Volume is truncated, e.g.
            // 0.639 becomes 63.
            OnEndpointVolumeChanged?.Invoke(audioEndpoint, muted, (int)(volume * ENDPOINT_VOLUME_MULTIPLIER), triggerBySystem);
        }

        /// <summary>
        /// 當音訊端點狀態改變時被系統呼叫
        /// </summary>
        /// <param name="deviceId">音訊端點 ID</param>
        /// <param name="newState">新狀態 (1=啟用，其他狀態視為移除)</param>
        public void OnDeviceStateChanged([MarshalAs(UnmanagedType.LPWStr)] string deviceId, [MarshalAs(UnmanagedType.I4)] int newState)
        {
            Log.Information("OnDeviceStateChanged, DeviceID: {DeviceID}, State: {State}", deviceId, newState);
            bool needNotify = false;

            try
            {
                // A device reported active gets a freshly fetched instance even if one is already
                // cached; the old instance is replaced.
                if (newState == 1)
                {
                    // Called outside the lock because it may sleep between attempts, up to
                    // 50+100+150+200+250 = 750 ms in total.
                    var device = GetAudioDeviceWithRetry(deviceId);
                    // Null means every attempt failed or a COMException ended the retries; the
                    // cache is left unchanged, but verification is still scheduled.
                    if (device != null)
                    {
                        lock (_endpointGuard)
                        {
                            //  取消舊的事件訂閱
                            if (_endpointCache.TryGetValue(device.Id, out var oldDevice))
                            {
                                // The previous instance for the same id is detached and disposed
                                // so only the new object raises volume events.
                                oldDevice.AudioVolumeChanged -= EndpointAudioVolumeChanged;
                                oldDevice.Dispose();
                            }

                            // 更新快取
                            _endpointCache[device.Id] = device;
                            device.AudioVolumeChanged += EndpointAudioVolumeChanged;

                            needNotify = true;
                        }
                    }
                }
                else
                {
                    lock (_endpointGuard)
                    {
                        // An id that is not cached is ignored, so a removal of an unknown device
                        // raises no event.
                        if (_endpointCache.ContainsKey(deviceId))
                        {
                            // 移除端點
                            var device = _endpointCache[deviceId];
                            _endpointCache.Remove(deviceId);
                            device.AudioVolumeChanged -= EndpointAudioVolumeChanged;
                            device.Dispose();

                            needNotify = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to get MMDevice when Device State Changed");
            }

            // 通知 HAL 層重新載入
            if (needNotify)
            {
                // Raised after the lock is released; ScheduleVerification below runs whether or
                // not anything changed, including after an exception.
                OnEndpointsChanged?.Invoke();
            }

            // 開啟背景任務，多次檢測裝置最終狀態
            ScheduleVerification();
        }

        /// <summary>
        /// 當音訊端點被添加時被系統呼叫，新增裝置在OnDeviceStateChanged()處理
        /// </summary>
        /// <param name="pwstrDeviceId">端點 ID</param>
        public void OnDeviceAdded([MarshalAs(UnmanagedType.LPWStr)] string pwstrDeviceId)
        {
        }

        /// <summary>
        /// 當音訊端點被移除時被系統呼叫，移除裝置在OnDeviceStateChanged()處理
        /// </summary>
        /// <param name="deviceId">端點 ID</param>
        public void OnDeviceRemoved([MarshalAs(UnmanagedType.LPWStr)] string deviceId)
        {
        }

        /// <summary>
        /// 當預設音訊端點改變時被系統呼叫，預設音訊端點改變在OnDeviceStateChanged()處理
        /// </summary>
        /// <param name="flow">資料流向</param>
        /// <param name="role">角色</param>
        /// <param name="defaultDeviceId">預設端點 ID</param>
        public void OnDefaultDeviceChanged(int flow, int role, [MarshalAs(UnmanagedType.LPWStr)] string defaultDeviceId)
        {
        }

        /// <summary>
        /// 當音訊端點屬性改變時被系統呼叫
        /// </summary>
        public void OnPropertyValueChanged([MarshalAs(UnmanagedType.LPWStr)] string pwstrDeviceId, PROPERTYKEY key)
        {
        }


        /// <summary>
        /// 帶重試機制的 GetDevice 方法
        /// </summary>
        /// <param name="deviceId">設備ID</param>
        /// <param name="maxRetries">最大重試次數</param>
        /// <returns>成功則回傳MMDevice，否則回傳null</returns>
        private MMDevice? GetAudioDeviceWithRetry(string deviceId, int maxRetries = 5)
        {
            // 最多 maxRetries 次
            for (int i = 0; i < maxRetries; i++)
            {
                // i starts at 0, so the logged count is the number of retries already made.
                Log.Information("GetDeviceWithRetry(), DeviceID: {DeviceID}, Retry Count: ({RertyCount})", deviceId, i);
                try
                {
                    // 取得設備
                    var device = _deviceEnumerator.GetAudioDevice(deviceId);

                    // 檢查設備是否完整初始化
                    if (device != null)
                    {
                        // A device returned with an empty FriendlyName is disposed and fetched
                        // again after the delay.
                        if (string.IsNullOrEmpty(device.FriendlyName))
                        {
                            device.Dispose();
                        }
                        else
                        {
                            return device; // 成功獲取，返回結果
                        }
                    }
                }
                catch (ArgumentException argEx)
                {
                    // continue skips the Thread.Sleep at the end of the loop, so a retry after
                    // ArgumentException happens immediately.
                    Log.Warning(argEx, "Failed to GetAudioDevice(). Retry.");
                    continue;
                }
                catch (COMException comEx)
                {
                    Log.Error(comEx, "Failed to GetAudioDevice().");
                    // A COMException ends the loop at once, and the method returns null without
                    // using the remaining attempts.
                    break;
                }

                // 遞增延遲: 50ms, 100ms, 150ms...
                Thread.Sleep(50 * (i + 1));
            }
            return null;
        }

        /// <summary>
        /// Reconciles the cache with the ids the enumerator currently reports, adding missing
        /// devices and dropping vanished ones. It may run concurrently from the timer and from
        /// several verification tasks.
        /// </summary>
        private void CheckEndpointChanges()
        {
            // Checked without the lock, so a check that has already started can still run while
            // disposal proceeds.
            if (_disposed) return;

            try
            {
                // 獲取目前所有設備ID
                var currentIds = new HashSet<string>();
                foreach (var flow in new[] { AudioDeviceDataFlow.Render, AudioDeviceDataFlow.Capture })
                {
                    foreach (var id in _deviceEnumerator.EnumAudioEndpointIds(flow))
                    {
                        currentIds.Add(id);
                    }
                }

                List<string> newDevices;
                List<string> removedDevices;
                // The diff is taken under the lock, but devices are fetched outside it, so the
                // cache may change before the second lock; the TryGetValue checks below account
                // for that.
                lock (_endpointGuard)
                {
                    // 找出新增的設備
                    newDevices = currentIds.Where(id => !_endpointCache.ContainsKey(id)).ToList();

                    // 找出消失的設備
                    removedDevices = _endpointCache.Keys.Where(k => !currentIds.Contains(k)).ToList();
                }

                // 取得新增裝置
                var newAudioDevices = newDevices
                    .Select(id => _deviceEnumerator.GetAudioDevice(id))
                    .Where(d => d != null)
                    .ToList();

                // 快取裝置變化
                bool needNotify = false;
                // If any GetAudioDevice call above throws, control goes to the catch and none of
                // the new or removed devices from this pass are applied.
                lock (_endpointGuard)
                {
                    // A device may have been cached by OnDeviceStateChanged since the diff; the
                    // instance fetched here then replaces it after the older one is detached.
                    foreach (var device in newAudioDevices)
                    {
                        // 如果已存在，先移除舊的事件
                        if (_endpointCache.TryGetValue(device.Id, out var oldDevice))
                        {
                            oldDevice.AudioVolumeChanged -= EndpointAudioVolumeChanged;
                            oldDevice.Dispose();
                        }

                        Log.Warning("Found missing device {Id}, adding to cache", device.Id);
                        _endpointCache[device.Id] = device;
                        device.AudioVolumeChanged += EndpointAudioVolumeChanged;
                        needNotify = true;
                    }

                    foreach (var removedId in removedDevices)
                    {
                        // Skips ids already removed by another path since the diff, so the same
                        // device is not disposed twice.
                        if (!_endpointCache.TryGetValue(removedId, out var removedDevice)) continue;
                        Log.Warning("Device {Id} no longer exists, removing from cache", removedId);
                        removedDevice.AudioVolumeChanged -= EndpointAudioVolumeChanged;
                        removedDevice.Dispose();
                        _endpointCache.Remove(removedId);
                        needNotify = true;
                    }
                }

                // The event is raised only when this pass actually added or removed an entry, and
                // only after the lock is released.
                if (needNotify)
                {
                    // 觸發通知
                    OnEndpointsChanged?.Invoke();
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failing pass leaves the cache as it was and the
                // next timer tick tries again.
                Log.Error(ex, "CheckEndpointChanges failed");
            }
        }

        private void ScheduleVerification()
        {
            // Runs on the thread pool, so OnDeviceStateChanged returns without waiting for the
            // verification burst.
            Task.Run(async () =>
            {
                // 0.5s / 1.0s / 1.5s / 2.0s / 2.5s / 3.0s
                const int VERIFY_INTERVAL = 500;
                // With i from 0 to 5, this loop runs six checks at roughly 0.5, 1.0, 1.5, 2.0, 2.5
                // and 3.0 seconds after the state change.
                for (int i = 0; i * VERIFY_INTERVAL < 3000; i++)
                {
                    await Task.Delay(VERIFY_INTERVAL);
                    // Checked after each delay so a pending burst ends soon after disposal.
                    if (_disposed) return;
                    // Bursts from several state changes can overlap with each other and with the
                    // timer; the lock inside CheckEndpointChanges serializes their cache updates.
                    CheckEndpointChanges();
                }
            });
        }
    }
}
