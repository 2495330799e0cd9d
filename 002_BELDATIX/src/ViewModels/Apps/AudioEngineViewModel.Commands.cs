/*
 * Keeps the view model's audio settings in step with the system audio devices and with the engine,
 * in both directions. User edits to the equalizer, parametric EQ, fader, bypass, solo and mute
 * collections arrive through collection-changed handlers. Each handler sends the whole array to
 * _audioEngineManager, and most of them go through one shared 50 ms timer so that a burst of edits
 * becomes a single call. Values coming from the engine flow the other way through the
 * Update...Silently methods. Each of these sets a matching _isUpdating flag around the assignment
 * on the UI thread, so a handler that checks that flag does not send the value straight back. The
 * driver install and uninstall commands drive the service, the manager and the progress properties
 * in a fixed order. GetBasicInfo rebuilds the enable flags and requests all parameters once both
 * the driver and the engine are up.
 */
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Services;
using Newtonsoft.Json;
using Serilog;
using System.IO;

namespace BELDATIX.ViewModels.Apps;

public partial class AudioEngineViewModel : ObservableRecipient
{
    /// <summary>
    /// Lists are diffed in place rather than rebuilt, so items that stay keep their identity and a
    /// bound selection is not reset by a refresh. Duplicate friendly names collapse into one entry
    /// through the sets. Endpoints with an empty name or a name containing "BELDATIX" never appear
    /// in either list.
    /// </summary>
    private void RefreshAudioEndpoints()
    {
        // When _audioService is null, endpoints is null and the method does nothing, so both lists
        // keep their current contents.
        var endpoints = _audioService?.GetAudioEndpoints();

        if (endpoints != null)
        {
            // The endpoint list is fetched on the calling thread. Only the filtering and the edits
            // to the bound collections run inside this UI-thread action.
            CommonUtils.RunOnUIThread(() =>
            {
                var updatedOutputDeviceNames = endpoints.Where(x => x.Type == AudioEndpointType.Output && !string.IsNullOrEmpty(x.FriendlyName) && !x.FriendlyName.Contains("BELDATIX")).Select(x => x.FriendlyName).ToList();

                var existingOutputDeviceNames = new HashSet<string>(OutputDeviceNames);
                var newOutputDeviceNames = new HashSet<string>(updatedOutputDeviceNames);

                // Example: the list holds A and B, and the service now reports B and C. C is
                // appended and A is removed, so B keeps its place and any selection of it.
                foreach (var name in newOutputDeviceNames.Except(existingOutputDeviceNames))
                {
                    OutputDeviceNames.Add(name);
                }

                // The existing set is a copy, so removing items from OutputDeviceNames does not
                // change the sequence being enumerated.
                foreach (var name in existingOutputDeviceNames.Except(newOutputDeviceNames).ToList())
                {
                    OutputDeviceNames.Remove(name);
                }

                // The input list is reconciled the same way, using endpoints of type Input under
                // the same name filter.
                var updatedInputDeviceNames = endpoints.Where(x => x.Type == AudioEndpointType.Input && !string.IsNullOrEmpty(x.FriendlyName) && !x.FriendlyName.Contains("BELDATIX")).Select(x => x.FriendlyName).ToList();

                var existingInputDeviceNames = new HashSet<string>(InputDeviceNames);
                var newInputDeviceNames = new HashSet<string>(updatedInputDeviceNames);

                foreach (var name in newInputDeviceNames.Except(existingInputDeviceNames))
                {
                    InputDeviceNames.Add(name);
                }

                foreach (var name in existingInputDeviceNames.Except(newInputDeviceNames).ToList())
                {
                    InputDeviceNames.Remove(name);
                }
            });
        }
    }

    /// <summary>
    /// Looks the endpoint up again by friendly name, among Output endpoints only, so an input
    /// device with the same name is never matched. string.Equals compares ordinally and is
    /// case-sensitive. A null name, no service, no match or an empty Id each leave OutputVolume
    /// unchanged. Otherwise the value is written while _isUpdatingOutputVolume is set.
    /// </summary>
    private void RefreshOutputVolume(string endpointFriendlyName)
    {
        if (endpointFriendlyName == null)
        {
            return;
        }

        var endpoint = _audioService?.GetAudioEndpoints().Find((d) => endpointFriendlyName.Equals(d.FriendlyName) && d.Type == AudioEndpointType.Output);

        if (endpoint == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            // _audioService cannot be null here, because a null service already made endpoint null
            // above.
            int volume = _audioService!.GetVolume(endpoint.Id);
            UpdateOutputVolumeSilently(volume);
        }
    }

    /// <summary>
    /// Mirrors RefreshOutputVolume for Input endpoints and writes the result through
    /// UpdateInputVolumeSilently.
    /// </summary>
    private void RefreshInputVolume(string endpointFriendlyName)
    {
        if (endpointFriendlyName == null)
        {
            return;
        }

        var endpoint = _audioService?.GetAudioEndpoints().Find((d) => endpointFriendlyName.Equals(d.FriendlyName) && d.Type == AudioEndpointType.Input);

        if (endpoint == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            int volume = _audioService!.GetVolume(endpoint.Id);
            UpdateInputVolumeSilently(volume);
        }
    }

    /// <summary>
    /// Debounces edits by holding one pending callback at a time in the _delayUpdateTimer field.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Stopping the old timer cancels its pending callback. Every debounced handler shares this
        // one field, so a call from any of them cancels whatever was pending, even a callback
        // scheduled by a different handler.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        // A due time of 50 ms with a period of 0 fires once, on a thread-pool thread. Example:
        // edits at 0, 30 and 60 ms each restart the wait, so the callback runs once, near 110 ms.
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    private void CheckDriver()
    {
        // Any status other than NotInstalled counts as installed.
        IsDriverInstalled = _driverService.Status != DriverStatus.NotInstalled;
    }

    /// <summary>
    /// Declared async void, so callers cannot await it. Any exception, including one from
    /// GetAllParameters, is caught and logged here.
    /// </summary>
    private async void GetBasicInfo()
    {
        try
        {
            CheckDriver();
            IsEngineStarted = _audioEngineManager.IsConnected;

            // Controls are enabled only when the driver is present and the manager reports a
            // connection. Only in that case are all parameters requested from the engine.
            if (IsDriverInstalled && IsEngineStarted)
            {
                IsEnableAll = true;
                await _audioEngineManager.GetAllParameters(); 
            }
            else
            {
                IsEnableAll = false;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "An error occurred while GetBasicInfo()");
        }
    }

    /// <summary>
    /// Logs and returns an empty list when the file is missing or its JSON is the literal null.
    /// Errors from reading the file or from malformed JSON are not caught here and reach the
    /// caller.
    /// </summary>
    public static List<EqPreset> LoadOutputEqPresetsFromFile(string path)
    {
        if (!File.Exists(path))
        {
            Log.Error("EQ preset file not found: {Path}", path);
            return [];
        }

        var json = File.ReadAllText(path);
        var presets = JsonConvert.DeserializeObject<List<EqPreset>>(json);

        if (presets == null)
        {
            Log.Error("Failed to deserialize EQ preset file.");
            return [];
        }

        return presets;
    }

    /// <summary>
    /// Progress moves 0, 20, 90 and 100 at fixed points rather than following the installer. After
    /// installing, the method re-reads the driver status, stops the manager, starts the service
    /// launcher and then restarts the manager. It pauses one second after each start and again
    /// before GetBasicInfo. GetBasicInfo is not awaited, so its parameter request may still be
    /// running when this method returns.
    /// </summary>
    [RelayCommand]
    public async Task InstallDriver()
    {
        Log.Information("InstallDriver() start");

        InstallationProgress = 0;
        IsInstallationRunning = true;

        InstallationProgress = 20;

        try
        {
            Log.Information("_driverService.InstallAsync()");
            await AudioEngineDriverHelper.InstallAsync();

            InstallationProgress = 90;

            Log.Information("CheckDriver()");
            CheckDriver();

            Log.Information("_audioEngineManager.StopAsync()");
            await _audioEngineManager.StopAsync();

            Log.Information("_audioEngineServiceLauncher.StartAsync()");
            await _audioEngineServiceLauncher.StartAsync();
            await Task.Delay(1000);

            Log.Information("_audioEngineManager.StartAsync()");
            await _audioEngineManager.StartAsync();
            await Task.Delay(1000);

            InstallationProgress = 100;
            await Task.Delay(1000);

            Log.Information("GetBasicInfo()");
            GetBasicInfo();
        }
        catch (Exception ex)
        {
            // A failure at any step skips the remaining steps but not the lines after this block,
            // so InstallationProgress stays at the last value reached.
            Log.Error(ex, "An error occurred while executing the batch file");
        }

        // Runs on success and failure alike. The running flag is cleared and the enable flags are
        // rebuilt from the current connection and driver state.
        IsInstallationRunning = false;

        IsEngineStarted = _audioEngineManager.IsConnected;
        IsEnableAll = IsDriverInstalled && IsEngineStarted;

        Log.Information("InstallDriver() ended");
    }

    [RelayCommand]
    public async Task UninstallDriver()
    {
        Log.Information("UninstallDriver() start");

        InstallationProgress = 0;
        IsInstallationRunning = true;

        // All three flags are cleared before any work starts, so the controls go inactive while
        // the engine is still being stopped.
        IsEnableAll = false;
        IsEngineStarted = false;
        IsDriverInstalled = false;

        try
        {
            // The manager stops before the service launcher. The driver is removed only after both
            // have stopped and two one-second pauses have passed.
            Log.Information("_audioEngineManager.StopAsync()");
            await _audioEngineManager.StopAsync();

            Log.Information("_audioEngineServiceLauncher.StopAsync()");
            await _audioEngineServiceLauncher.StopAsync();

            await Task.Delay(1000);

            InstallationProgress = 20;

            await Task.Delay(1000);

            Log.Information("_driverService.UninstallAsync()");
            await AudioEngineDriverHelper.UninstallAsync();

            Log.Information("CheckDriver()");
            // Recomputes IsDriverInstalled, which was cleared above, from the reported status, so
            // it returns to true if the driver is still reported present.
            CheckDriver();

            InstallationProgress = 100;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "An error occurred while executing the batch file");
        }

        // Unlike InstallDriver, this method does not recompute IsEngineStarted and IsEnableAll, so
        // both stay false.
        IsInstallationRunning = false;

        Log.Information("UninstallDriver() ended");
    }

    /// <summary>
    /// The gains are written through the indexer, not the silent path, so
    /// _isUpdatingOutputEqualizerGain stays false and OutputEqualizerValuesCollectionChanged
    /// schedules the send. The zeroed bands therefore reach the engine as one call, 50 ms after the
    /// last write.
    /// </summary>
    [RelayCommand]
    public void ResetOutputEqualizers()
    {
        for (int i = 0; i < OutputEqualizerGains.Count(); i++)
        {
            OutputEqualizerGains[i] = 0f;
        }

        SelectedOutputEqPreset = null;
    }

    /// <summary>
    /// Zeroes every input band the same way but leaves any preset selection untouched.
    /// </summary>
    [RelayCommand]
    public void ResetInputEqualizers()
    {
        for (int i = 0; i < InputEqualizerGains.Count(); i++)
        {
            InputEqualizerGains[i] = 0f;
        }
    }

    /// <summary>
    /// Every fader is set to 0.001 rather than 0. Each write restarts the debounce in
    /// PerChannelFadersCollectionChanged.
    /// </summary>
    [RelayCommand]
    public void ResetPerChannelFaders()
    {
        for (int i = 0; i < PerChannelFaders.Count(); i++)
        {
            PerChannelFaders[i] = 0.001f;
        }
    }

    /// <summary>
    /// Writes fixed defaults for the ten output bands. Frequencies run from 20 to 20000, every
    /// bandwidth is 1 and every gain is 0. The type is 2 on the first band, 1 on the last and 0 in
    /// between. Indices 0 to 9 are written directly, so each of the four collections needs at least
    /// ten items; the gains alone are reset by count. Every write reaches
    /// OnChangeOutputParametricEQSettings, whose debounce turns all of them into one send.
    /// </summary>
    [RelayCommand]
    public void ResetOutputParemeticEqualizers()
    {
        OutputParametricEQFreqs[0] = 20f;
        OutputParametricEQFreqs[1] = 63f;
        OutputParametricEQFreqs[2] = 125f;
        OutputParametricEQFreqs[3] = 250f;
        OutputParametricEQFreqs[4] = 500f;
        OutputParametricEQFreqs[5] = 1000f;
        OutputParametricEQFreqs[6] = 2000f;
        OutputParametricEQFreqs[7] = 4000f;
        OutputParametricEQFreqs[8] = 8000f;
        OutputParametricEQFreqs[9] = 20000f;

        OutputParametricEQBandWidths[0] = 1f;
        OutputParametricEQBandWidths[1] = 1f;
        OutputParametricEQBandWidths[2] = 1f;
        OutputParametricEQBandWidths[3] = 1f;
        OutputParametricEQBandWidths[4] = 1f;
        OutputParametricEQBandWidths[5] = 1f;
        OutputParametricEQBandWidths[6] = 1f;
        OutputParametricEQBandWidths[7] = 1f;
        OutputParametricEQBandWidths[8] = 1f;
        OutputParametricEQBandWidths[9] = 1f;

        for (int i = 0; i < OutputParametricEQGains.Count(); i++)
        {
            OutputParametricEQGains[i] = 0f;
        }

        OutputParametricEQTypes[0] = 2;
        OutputParametricEQTypes[1] = 0;
        OutputParametricEQTypes[2] = 0;
        OutputParametricEQTypes[3] = 0;
        OutputParametricEQTypes[4] = 0;
        OutputParametricEQTypes[5] = 0;
        OutputParametricEQTypes[6] = 0;
        OutputParametricEQTypes[7] = 0;
        OutputParametricEQTypes[8] = 0;
        OutputParametricEQTypes[9] = 1;
    }

    /// <summary>
    /// Applies the same defaults to the input bands; the result is sent through
    /// OnChangeInputParametricEQSettings.
    /// </summary>
    [RelayCommand]
    public void ResetInputParemeticEqualizers()
    {
        InputParametricEQFreqs[0] = 20f;
        InputParametricEQFreqs[1] = 63f;
        InputParametricEQFreqs[2] = 125f;
        InputParametricEQFreqs[3] = 250f;
        InputParametricEQFreqs[4] = 500f;
        InputParametricEQFreqs[5] = 1000f;
        InputParametricEQFreqs[6] = 2000f;
        InputParametricEQFreqs[7] = 4000f;
        InputParametricEQFreqs[8] = 8000f;
        InputParametricEQFreqs[9] = 20000f;

        InputParametricEQBandWidths[0] = 1f;
        InputParametricEQBandWidths[1] = 1f;
        InputParametricEQBandWidths[2] = 1f;
        InputParametricEQBandWidths[3] = 1f;
        InputParametricEQBandWidths[4] = 1f;
        InputParametricEQBandWidths[5] = 1f;
        InputParametricEQBandWidths[6] = 1f;
        InputParametricEQBandWidths[7] = 1f;
        InputParametricEQBandWidths[8] = 1f;
        InputParametricEQBandWidths[9] = 1f;

        for (int i = 0; i < InputParametricEQGains.Count(); i++)
        {
            InputParametricEQGains[i] = 0f;
        }

        InputParametricEQTypes[0] = 2;
        InputParametricEQTypes[1] = 0;
        InputParametricEQTypes[2] = 0;
        InputParametricEQTypes[3] = 0;
        InputParametricEQTypes[4] = 0;
        InputParametricEQTypes[5] = 0;
        InputParametricEQTypes[6] = 0;
        InputParametricEQTypes[7] = 0;
        InputParametricEQTypes[8] = 0;
        InputParametricEQTypes[9] = 1;
    }

    /// <summary>
    /// Cycles Normal → Record → Playback → Normal. The state and label change before the engine call
    /// is awaited, so a click during the await advances from the new state.
    /// </summary>
    [RelayCommand]
    public async Task MicrophoneTestButtonClick(string param)
    {
        switch (MicrophoneTestButtonState)
        {
            case Controls.Composed.Audio.MicrophoneState.Normal:
                MicrophoneTestButtonState = Controls.Composed.Audio.MicrophoneState.Record;
                MicrophoneTestButtonText = Resources.Recording;

                await _audioEngineManager!.StartInputRecord();
                break;
            case Controls.Composed.Audio.MicrophoneState.Record:
                MicrophoneTestButtonState = Controls.Composed.Audio.MicrophoneState.Playback;
                MicrophoneTestButtonText = Resources.Playing;

                // Leaving Record stops the recording before replay starts, in that order.
                await _audioEngineManager!.StopInputRecord();
                await _audioEngineManager!.StartInputReplay();
                break;
            case Controls.Composed.Audio.MicrophoneState.Playback:
                MicrophoneTestButtonState = Controls.Composed.Audio.MicrophoneState.Normal;
                MicrophoneTestButtonText = Resources.MicrophoneTest;

                await _audioEngineManager!.StopInputReplay();
                break;
            // An unknown state changes nothing.
            default:
                break;
        }
    }


    /// <summary>
    /// Ignores changes made through UpdateOutputEqualizerGainSilently. Any other change schedules a
    /// debounced send of the whole gain array, with 10 as the second argument.
    /// SelectedOutputEqPreset is cleared only after the send succeeds, so a manual edit deselects
    /// the preset. A failed send is logged and leaves the preset selected.
    /// </summary>
    private void OutputEqualizerValuesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingOutputEqualizerGain)
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            // The timer callback runs off the UI thread, so the gains are read and the preset is
            // cleared inside a UI-thread action.
            CommonUtils.RunOnUIThread(async () =>
            {
                try
                {
                    await _audioEngineManager!.SetOutputEqualizerGainsAsync(OutputEqualizerGains.ToArray(), 10);

                    SelectedOutputEqPreset = null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "An error occurred while OutputEqualizerValuesCollectionChanged()");
                }
            });
        });
    }

    /// <summary>
    /// Debounced and sent as a full array with 10, like the output handler, but no preset is
    /// cleared.
    /// </summary>
    private void InputEqualizerValuesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingInputEqualizerGain)
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager!.SetInputEqualizerGainsAsync(InputEqualizerGains.ToArray(), 10);                
            });
        });
    }

    /// <summary>
    /// Not debounced: every change sends the full bypass array at once. Because the method is async
    /// void, the exception is caught and logged here.
    /// </summary>
    private async void MicModuleBypassStatesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingMicModuleBypassStates)
        {
            return;
        }

        try
        {
            await _audioEngineManager!.SetMicModuleBypassStatesAsync(MicModuleBypassStates.ToArray());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "An error occurred while MicModuleBypassStatesCollectionChanged()");
        }
    }

    /// <summary>
    /// Debounced like the equalizers. The values are read from PerChannelFaders when the timer
    /// fires, not when the change occurred.
    /// </summary>
    private void PerChannelFadersCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingPerChannelFaders)
        {
            return;
        }

        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetPerChannelFadersAsync(PerChannelFaders.ToArray());
            });
        });
    }

    /// <summary>
    /// The four output parametric EQ collections each have their own suppression flag but share one
    /// sender. A change to any one of them resends frequencies, bandwidths, gains and types
    /// together.
    /// </summary>
    private void OutputParametricEQFreqsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingOutputParametricEQFreqs)
        {
            return;
        }

        OnChangeOutputParametricEQSettings();
    }

    private void OutputParametricEQBandWidthsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingOutputParametricEQBandWidths)
        {
            return;
        }

        OnChangeOutputParametricEQSettings();
    }

    private void OutputParametricEQGainsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingOutputParametricEQGains)
        {
            return;
        }

        OnChangeOutputParametricEQSettings();
    }

    private void OutputParametricEQTypesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingOutputParametricEQTypes)
        {
            return;
        }

        OnChangeOutputParametricEQSettings();
    }

    /// <summary>
    /// All four arrays are copied in the same UI-thread action when the timer fires, so they
    /// reflect one moment even if several collections changed during the wait.
    /// </summary>
    private void OnChangeOutputParametricEQSettings()
    {
        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetOutputParametricEQSettings(
                        OutputParametricEQFreqs.ToArray(), 
                        OutputParametricEQBandWidths.ToArray(), 
                        OutputParametricEQGains.ToArray(),
                        OutputParametricEQTypes.ToArray());
            });
        });
    }

    /// <summary>
    /// The input parametric EQ collections use the same scheme and all end in
    /// OnChangeInputParametricEQSettings.
    /// </summary>
    private void InputParametricEQFreqsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingInputParametricEQFreqs)
        {
            return;
        }

        OnChangeInputParametricEQSettings();
    }

    private void InputParametricEQBandWidthsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingInputParametricEQBandWidths)
        {
            return;
        }

        OnChangeInputParametricEQSettings();
    }

    private void InputParametricEQGainsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingInputParametricEQGains)
        {
            return;
        }

        OnChangeInputParametricEQSettings();
    }

    private void InputParametricEQTypesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingInputParametricEQTypes)
        {
            return;
        }

        OnChangeInputParametricEQSettings();
    }

    private void OnChangeInputParametricEQSettings()
    {
        StartOrResetDelayUpdateTimer((obj) =>
        {
            CommonUtils.RunOnUIThread(async () =>
            {
                await _audioEngineManager.SetInputParametricEQSettings(
                        InputParametricEQFreqs.ToArray(),
                        InputParametricEQBandWidths.ToArray(),
                        InputParametricEQGains.ToArray(),
                        InputParametricEQTypes.ToArray());
            });
        });
    }

    /// <summary>
    /// Solo and mute changes bypass the debounce timer: each change posts one send of the full
    /// array to the UI thread.
    /// </summary>
    private void PerChannelSoloStatesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingPerChannelSoloStates)
        {
            return;
        }

        CommonUtils.RunOnUIThread(async () =>
        {
            await _audioEngineManager.SetPerChannelSoloStatesAsync(PerChannelSoloStates.ToArray());
        });
    }

    private void PerChannelMuteStatesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_isUpdatingPerChannelMuteStates)
        {
            return;
        }

        CommonUtils.RunOnUIThread(async () =>
        {
            await _audioEngineManager.SetPerChannelMuteStatesAsync(PerChannelMuteStates.ToArray());
        });
    }

    /// <summary>
    /// Silent update: the flag is raised, the property is set and the flag is lowered inside one
    /// UI-thread action. Code reacting synchronously to the assignment can therefore tell the
    /// change came from here. Any reaction that runs later sees the flag already false.
    /// </summary>
    private void UpdateSelectedOutputDeviceNameSilently(string name)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSelectedOutputDevices = true;
            SelectedOutputDeviceName = name;
            _isUpdatingSelectedOutputDevices = false;
        });
    }

    private void UpdateSelectedInputDeviceNameSilently(string name)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSelectedInputDevices = true;
            SelectedInputDeviceName = name;
            _isUpdatingSelectedInputDevices = false;
        });
    }

    private void UpdateIsSpatialSoundEnabledSilently(bool value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSpatialState = true;
            IsSpatialSoundEnabled = value;
            _isUpdatingSpatialState = false;
        });
    }

    private void UpdateSelectedRoomModelSilently(string model)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingSelectedRoomModel = true;
            SelectedRoomModel = model;
            _isUpdatingSelectedRoomModel = false;
        });
    }

    private void UpdateIsOutputEqualizerEnabledSilently(bool value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingOutputEqualizerState = true;
            IsOutputEqualizerEnabled = value;
            _isUpdatingOutputEqualizerState = false;
        });
    }

    /// <summary>
    /// Writes one band by index. OutputEqualizerValuesCollectionChanged sees
    /// _isUpdatingOutputEqualizerGain set, so it neither schedules a send nor clears the preset.
    /// </summary>
    private void UpdateOutputEqualizerGainSilently(int index, float gain)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingOutputEqualizerGain = true;
            OutputEqualizerGains[index] = gain;
            _isUpdatingOutputEqualizerGain = false;
        });
    }

    private void UpdateInputEqualizerGainSilently(int index, float gain)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingInputEqualizerGain = true;
            InputEqualizerGains[index] = gain;
            _isUpdatingInputEqualizerGain = false;
        });
    }

    private void UpdateOutputVolumeSilently(int volume)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingOutputVolume = true;
            OutputVolume = volume;
            _isUpdatingOutputVolume = false;
        });
    }

    private void UpdateInputVolumeSilently(int volume)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingInputVolume = true;
            InputVolume = volume;
            _isUpdatingInputVolume = false;
        });
    }

    private void UpdateMicMonitoringEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicMonitoringEnabled = true;
            IsMicMonitoringEnabled = enabled;
            _isUpdatingMicMonitoringEnabled = false;
        });
    }

    /// <summary>
    /// MicModuleBypassStatesCollectionChanged returns early on this flag, so no send follows this
    /// write.
    /// </summary>
    private void UpdateMicModuleBypassStateSilently(int index, bool state)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicModuleBypassStates = true;
            MicModuleBypassStates[index] = state;
            _isUpdatingMicModuleBypassStates = false;
        });
    }

    /// <summary>
    /// One flag covers both suppression properties for the whole pair of assignments.
    /// </summary>
    private void UpdateMicNoiseSuppressionStates(bool suppressionOneEnabled, bool suppressionTwoEnabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicNoiseSuppressionStates = true;

            IsMicNoiseSuppressionOneEnabled = suppressionOneEnabled;
            IsMicNoiseSuppressionTwoEnabled = suppressionTwoEnabled;

            _isUpdatingMicNoiseSuppressionStates = false;
        });
    }

    private void UpdateMicNoiseSuppression1LevelSilently(float value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicNoiseSuppression1Level = true;
            MicNoiseSuppression1Level = value;
            _isUpdatingMicNoiseSuppression1Level = false;
        });
    }

    private void UpdateMicNoiseSuppression1LevelNameSilently(string value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicNoiseSuppression1LevelName = true;
            SelectedMicNoiseSuppression1LevelName = value;
            _isUpdatingMicNoiseSuppression1LevelName = false;
        });
    }

    private void UpdateMicNoiseSuppression2LevelNameSilently(string value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicNoiseSuppression2LevelName = true;
            SelectedMicNoiseSuppression2LevelName = value;
            _isUpdatingMicNoiseSuppression2LevelName = false;
        });
    }

    /// <summary>
    /// Threshold and makeup are set under one shared flag.
    /// </summary>
    private void UpdateMicMultiBandCompressorSilently(float threshold, float makeup)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicCompressors = true;

            MicCompressorThreshold = threshold;
            MicCompressorMakeup = makeup;

            _isUpdatingMicCompressors = false;
        });
    }

    private void UpdateMicInputGainSilently(float value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicInputGain = true;
            MicInputGain = value;
            _isUpdatingMicInputGain = false;
        });
    }

    private void UpdateMicOutputGainSilently(float value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingMicOutputGain = true;
            MicOutputGain = value;
            _isUpdatingMicOutputGain = false;
        });
    }

    private void UpdateSelectedHeadphoneModelSilently(int index)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingHeadphoneMode = true;
            SelectedHeadphoneModelIndex = index;
            _isUpdatingHeadphoneMode = false;
        });
    }    

    private void UpdateSelectedCharSpatialPositionSilently(string position)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingChatSpatialPosition = true;
            SelectedChatSpatialPosition = position;
            _isUpdatingChatSpatialPosition = false;
        });
    }

    /// <summary>
    /// The cast to int truncates toward zero: 12.7 becomes 12, and -12.7 becomes -12.
    /// </summary>
    private void UpdateHeadTrackingAzimuthSilently(float value)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingHeadTrackingAzimuth = true;
            HeadTrackingAzimuth = (int)value;
            _isUpdatingHeadTrackingAzimuth = false;
        });
    }

    /// <summary>
    /// PerChannelFadersCollectionChanged returns on this flag, so faders written here neither
    /// restart nor cancel the shared timer.
    /// </summary>
    private void UpdatePerChannelFaderSilently(int index, float fader)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingPerChannelFaders = true;
            PerChannelFaders[index] = fader;
            _isUpdatingPerChannelFaders = false;
        });
    }

    private void UpdateLimiterStateSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingLimiterEnabled = true;
            IsLimiterEnabled = enabled;
            _isUpdatingLimiterEnabled = false;
        });
    }

    /// <summary>
    /// Both limiter values are set under a single flag.
    /// </summary>
    private void UpdateLimiterParametersSilently(float threshold, float makeup)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _isUpdatingLimiterParameters = true;

            LimiterThreshold = threshold;
            LimiterMakeup = makeup;

            _isUpdatingLimiterParameters = false;
        });
    }
}
