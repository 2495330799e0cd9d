/*
 * Keeps a device's output and input volume, mute, sidetone and equalizer values in step with the
 * operating system's audio endpoints and with settings held by the communication hub. Values come
 * in through GetBasicInfo, which runs on activation and on every endpoint change, and through
 * system volume events. These values are written with the Update...Silently helpers, which raise a
 * per-property ignore flag so the generated change handlers do not send them back out. User edits
 * go out through those handlers: volume and equalizer edits wait on one shared 50 ms timer, while
 * mute and sidetone edits are sent at once. Instances must come from Create, which supplies the
 * audio configuration and input feature controller that activation relies on.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls;

public partial class AudioHWControlViewModel : ObservableRecipient
{
    /// <summary>
    /// Device identifier passed to every hub call and to every virtual-device check; Create sets it
    /// once.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private int _outputVolume;

    [ObservableProperty]
    private int _inputVolume;

    [ObservableProperty]
    private bool _outputMuted;

    [ObservableProperty]
    private bool _inputMuted;

    [ObservableProperty]
    private bool _sidetoneEnabled;

    /// <summary>
    /// Fixed by the constructor at 8, 4, 0, -4, -8, listed from highest to lowest.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<int> _gainRanges;

    /// <summary>
    /// The constructor builds a single ten-band preset from 32 to 16000 with every gain at 0, and
    /// only index 0 is ever sent to the device.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand>> _equalizerBandsList;

    [ObservableProperty]
    private ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand> _equalizerBands;

    [ObservableProperty]
    private int _selectedEqualizerBandIndex;

    /// <summary>
    /// Switched on and off with this view model's activation, so it must be set, as Create does,
    /// before OnActivated runs.
    /// </summary>
    [ObservableProperty]
    private AudioEngineInputFeatureController _inputFeatureController;

    /// <summary>
    /// Left null when the public constructor is used on its own, yet every endpoint lookup and
    /// product-id comparison reads it.
    /// </summary>
    private readonly IAudioConfiguration _audioConfiguration;
    private readonly IAudioService _audioService;
    private readonly CommunicationHubManager _communicationHubManager;

    /// <summary>
    /// One-shot timer shared by output volume, input volume and equalizer edits; scheduling any of
    /// them stops whichever callback is pending, so only the last edit within 50 ms is sent.
    /// </summary>
    private Timer _delayUpdateTimer;

    /// <summary>
    /// Like the input volume, mute and sidetone flags below it, this is raised only inside its
    /// Update...Silently helper on the UI thread, so the matching generated handler returns early
    /// instead of writing the value back.
    /// </summary>
    private bool _ignoreOutputVolumeUpdate;
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreSidetoneEnabledUpdate;
    private bool _ignoreBandPropertyUpdate;

    /// <summary>
    /// Serializes RefreshAudioEndpoints, which can run on several thread-pool threads at once when
    /// activation and endpoint-change events overlap.
    /// </summary>
    private readonly object _endpointRefreshGuard = new object();

    /// <summary>
    /// Resolves only the audio service and hub manager; the configuration, equalizer bands and gain
    /// values stay unset.
    /// </summary>
    public AudioHWControlViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// Subscribing to every band's PropertyChanged is what routes gain edits through the debounced
    /// equalizer send.
    /// </summary>
    private AudioHWControlViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;

        EqualizerBands = new ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand>();

        EqualizerBandsList = new ObservableCollection<ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand>>
        {
            new()
            {
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 32, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 64, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 125, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 250, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 500, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 1000, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 2000, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 4000, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 8000, Gain = 0 },
                new BELDATIX.Controls.Composed.Audio.EqualizerBand { Frequency = 16000, Gain = 0 }
            }
        };
        
        foreach (var bands in EqualizerBandsList)
        {
            foreach (var band in bands)
            {
                band.PropertyChanged += OnBandPropertyChanged;
            }
        }

        GainRanges = new ObservableCollection<int> { 8, 4, 0, -4, -8 };
        SelectedEqualizerBandIndex = 0;
    }

    /// <summary>
    /// The events are subscribed before the first read, so an endpoint change that arrives while
    /// GetBasicInfo runs still triggers another refresh.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();

        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;

        InputFeatureController.IsActive = true;

        GetBasicInfo();
    }

    /// <summary>
    /// Without unsubscribing, the service events would keep calling into this instance after
    /// deactivation.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;

        InputFeatureController.IsActive = false;
    }

    /// <summary>
    /// Every endpoints-changed event re-reads volumes, mutes and hub settings in full instead of
    /// patching a single value.
    /// </summary>
    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }

    /// <summary>
    /// Example: the system sets the configured output endpoint to 30 and unmutes it; OutputMuted
    /// becomes false and OutputVolume becomes 30 with their ignore flags raised, so neither change
    /// is sent back.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        // Only changes the system reports are mirrored; changes this panel caused are dropped
        // here. Each endpoint is matched against the product id configured for its type.
        if (endpoint is null
            || !triggerBySystem
            || endpoint.ProductId != (endpoint.Type == AudioEndpointType.Output
                ? _audioConfiguration.AudioOutputEndpointProductId
                : _audioConfiguration.AudioInputEndpointProductId))
        {
            return;
        }

        // The service event may be raised off the UI thread, so the bound properties are set only
        // after marshalling to it.
        CommonUtils.RunOnUIThread(() =>
        {
            switch (endpoint.Type)
            {
                case AudioEndpointType.Output:
                    UpdateOutputMutedSilently(muted);
                    UpdateOutputVolumeSilently(volume);
                    break;
                case AudioEndpointType.Input:
                    UpdateInputMutedSilently(muted);
                    UpdateInputVolumeSilently(volume);
                    break;
            }
        });
    }
    
    /// <summary>
    /// If the new value equals the current one, the generated setter raises no change at all;
    /// otherwise the raised flag makes OnOutputVolumeChanged return at once.
    /// </summary>
    private void UpdateOutputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });
    }

    private void UpdateInputVolumeSilently(int vol)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
        });
    }

    private void UpdateOutputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputMutedUpdate = true;
            OutputMuted = muted;
            _ignoreOutputMutedUpdate = false;
        });
    }

    private void UpdateInputMutedSilently(bool muted)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }

    private void UpdateSidetoneEnabledSilently(bool enabled)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSidetoneEnabledUpdate = true;
            SidetoneEnabled = enabled;
            _ignoreSidetoneEnabledUpdate = false;
        });
    }

    /// <summary>
    /// Runs on a thread-pool thread. Endpoint volumes and mutes are read first, then the hub's
    /// sidetone and microphone mute. The hub's mute value is then also pushed to the system input
    /// endpoint, so the device setting overrides the system's.
    /// </summary>
    private async void GetBasicInfo()
    {
        await Task.Run(() =>
        {
            RefreshAudioEndpoints();

            // A null result leaves sidetone and microphone mute as they are, and the system mic is
            // not touched.
            var res = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
            if (res is not null)
            {
                UpdateSidetoneEnabledSilently(res.Value.SidetoneEnabled);
                UpdateInputMutedSilently(res.Value.MicrophoneMuted);
                SetAudioServiceMicMuteState(res.Value.MicrophoneMuted);
            }
        });
    }

    /// <summary>
    /// Stopping the old timer first cancels its pending callback; the new timer fires once after 50
    /// ms because a period of 0 disables repetition, and its callback runs on a thread-pool thread.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    /// <summary>
    /// Does nothing for virtual devices or when no input endpoint matches the configured product
    /// id; only the first match is used, and a match with an empty Id is left untouched.
    /// </summary>
    private void SetAudioServiceMicMuteState(bool muted)
    {
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
        var endpoint = _audioService?.GetAudioEndpoints()
            .Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);

        if (endpoint is null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            _audioService.SetMuteState(endpoint.Id, muted);
        }
    }

    private void RefreshAudioEndpoints()
    {
        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
        // Keeps each endpoint whose product id equals the one configured for its own type, input
        // or output.
        var items = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == (x.Type == AudioEndpointType.Input
            ? _audioConfiguration.AudioInputEndpointProductId
            : _audioConfiguration.AudioOutputEndpointProductId));
        lock (_endpointRefreshGuard)
        {
            foreach (var item in items)
            {
                // Endpoints without a friendly name are skipped. When several endpoints of one
                // type match, each one queues its own silent update.
                if (string.IsNullOrEmpty(item.FriendlyName))
                {
                    continue;
                }

                if (item.Type == AudioEndpointType.Input)
                {
                    UpdateInputVolumeSilently(_audioService.GetVolume(item.Id));

                    var muted = _audioService.GetMuteState(item.Id);
                    // A null mute state leaves InputMuted as it is while the volume still updates.
                    if (muted is not null)
                    {
                        UpdateInputMutedSilently(muted.Value);
                    }
                }

                if (item.Type == AudioEndpointType.Output)
                {
                    UpdateOutputVolumeSilently(_audioService.GetVolume(item.Id));

                    var muted = _audioService.GetMuteState(item.Id);
                    if (muted is not null)
                    {
                        UpdateOutputMutedSilently(muted.Value);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// The object initializer runs after the private constructor, so BaseId and
    /// InputFeatureController are set only after the equalizer bands and their subscriptions exist.
    /// </summary>
    public static AudioHWControlViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        var audioConfiguration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        
        var inputFeatureController = BELDATIX.FeatureControllers.AudioEngineInputFeatureController.Create(
            deviceInformation.BaseId, audioConfiguration, audioStorage);
        
        return new AudioHWControlViewModel(audioConfiguration)
        {
            BaseId = deviceInformation.BaseId,
            InputFeatureController = inputFeatureController
        };
    }
    
    /// <summary>
    /// Example: a slider moved through 40, 35 and 20 within 50 ms schedules three callbacks, but
    /// each one stops the previous timer, so only 20 is written. Afterwards OutputMuted is set
    /// silently, to true only for 0, so no mute command is sent.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreOutputVolumeUpdate)
        {
            return;
        }
        
        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
                var endpoint = _audioService?.GetAudioEndpoints()
                    .Find(d => d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == AudioEndpointType.Output);

                if (endpoint is null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                // This runs even when the endpoint Id is empty, but not when no endpoint matched.
                UpdateOutputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Uses the same debounce as output volume; reaching 0 sets InputMuted to true silently, so
    /// neither the system mute nor the hub setting changes because of it.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        if (_ignoreInputVolumeUpdate)
        {
            return;
        }
        
        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
                var endpoint = _audioService?.GetAudioEndpoints()
                    .Find(d => d.ProductId == _audioConfiguration.AudioInputEndpointProductId && d.Type == AudioEndpointType.Input);

                if (endpoint is null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(endpoint.Id))
                {
                    _audioService.SetVolume(endpoint.Id, newValue);
                }

                UpdateInputMutedSilently(newValue == 0);
            });
        });
    }

    /// <summary>
    /// Not debounced: a toggle reaches the first matching system output endpoint immediately, and
    /// the hub is never told about output mute.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreOutputMutedUpdate)
        {
            return;
        }

        if (CommonUtils.IsVirtualDevice(BaseId)) return;
        
        var endpoint = _audioService?.GetAudioEndpoints()
            .Find(d => d.ProductId == _audioConfiguration.AudioOutputEndpointProductId && d.Type == AudioEndpointType.Output);

        if (endpoint is null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(endpoint.Id))
        {
            _audioService.SetMuteState(endpoint.Id, newValue);
        }
    }

    /// <summary>
    /// Microphone mute goes to both the system input endpoint and the hub; the hub call carries the
    /// current sidetone value because it sets both settings at once.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        if (_ignoreInputMutedUpdate)
        {
            return;
        }

        SetAudioServiceMicMuteState(newValue);

        _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration
        {
            MicrophoneMuted = newValue,
            SidetoneEnabled = SidetoneEnabled
        });
    }

    /// <summary>
    /// Sends sidetone together with the current InputMuted, so that value must be current or it
    /// overwrites the hub's microphone mute.
    /// </summary>
    partial void OnSidetoneEnabledChanged(bool oldValue, bool newValue)
    {
        if (_ignoreSidetoneEnabledUpdate)
        {
            return;
        }

        _communicationHubManager.SetGenericAudioSettingsConfiguration(BaseId, new CommunicationHubManager.AudioConfiguration
        {
            MicrophoneMuted = InputMuted,
            SidetoneEnabled = newValue
        });
    }
    
    // EQ
    private void OnBandPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // 如果忽略，则直接返回
        if (_ignoreBandPropertyUpdate) return;

        // 开始或重置计时器
        StartOrResetDelayUpdateTimer(_ =>
        {
            // Runs on the timer's thread-pool thread, not the UI thread, and sends all ten bands
            // of preset 0 no matter which band changed.
            _communicationHubManager.SetOnboardEQConfiguration(BaseId, 1, 0, CommunicationHub.EQType.Microphone, 1, EqualizerBandsList[0], false);
        });
    }
}
