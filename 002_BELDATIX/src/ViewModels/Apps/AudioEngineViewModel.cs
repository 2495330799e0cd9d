/*
 * View model for the audio engine page, kept in step with the engine through messages. The
 * constructor looks up the engine manager, an optional platform audio service, and the driver and
 * launcher services. It sizes the fixed-length band and channel collections, hooks their
 * CollectionChanged handlers, subscribes to endpoint events when an audio service exists, and then
 * refreshes the endpoint lists. When the recipient is activated, it registers one handler per
 * engine message type on WeakReferenceMessenger.Default. It then calls GetBasicInfo and awaits
 * meter polling, so registration must come before any data arrives.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Services.Drivers;
using BELDATIX.Services.Launchers;
using Splat;

namespace BELDATIX.ViewModels.Apps;

public partial class AudioEngineViewModel : ObservableRecipient
{
    /// <summary>
    /// Assigned once in the constructor; OnActivated awaits its StartMeterPolling after all message
    /// handlers are registered.
    /// </summary>
    private readonly AudioEngineManager _audioEngineManager;
    /// <summary>
    /// Nullable because GetService can return null when no platform audio service is registered;
    /// endpoint and volume events are then never subscribed.
    /// </summary>
    private readonly IAudioService? _audioService;
    /// <summary>
    /// Resolved as the concrete AudioEngineDriverService behind the IDriverService contract.
    /// </summary>
    private readonly IDriverService _driverService;
    /// <summary>
    /// Resolved as the concrete AudioEngineLauncherService, so this launcher is tied to the audio
    /// engine and not to any other ILauncherService.
    /// </summary>
    private readonly ILauncherService _audioEngineServiceLauncher;
    /// <summary>
    /// Nullable and not created in the constructor, so it stays null until something assigns it.
    /// </summary>
    private Timer? _delayUpdateTimer;

    /// <summary>
    /// One flag per engine-driven setting; as bool fields they all start false when the view model
    /// is constructed.
    /// </summary>
    private bool _isUpdatingSelectedOutputDevices;
    private bool _isUpdatingSelectedInputDevices;
    private bool _isUpdatingSpatialState;
    private bool _isUpdatingSelectedRoomModel;
    private bool _isUpdatingOutputEqualizerState;
    private bool _isUpdatingOutputEqualizerGain;
    private bool _isUpdatingInputEqualizerGain;
    private bool _isUpdatingOutputVolume;
    private bool _isUpdatingInputVolume;
    private bool _isUpdatingMicMonitoringEnabled;
    private bool _isUpdatingMicModuleBypassStates;
    private bool _isUpdatingMicNoiseSuppressionStates;
    private bool _isUpdatingMicNoiseSuppression1Level;
    private bool _isUpdatingMicNoiseSuppression1LevelName;
    private bool _isUpdatingMicNoiseSuppression2LevelName;
    private bool _isUpdatingMicCompressors;
    private bool _isUpdatingMicInputGain;
    private bool _isUpdatingMicOutputGain;
    private bool _isUpdatingHeadphoneMode;
    private bool _isUpdatingChatSpatialPosition;
    private bool _isUpdatingHeadTrackingAzimuth;
    private bool _isUpdatingPerChannelFaders;
    private bool _isUpdatingLimiterEnabled;
    private bool _isUpdatingLimiterParameters;
    private bool _isUpdatingSpatialWidthControl;
    private bool _isUpdatingPreGainVolume;
    private bool _isUpdatingBassBoostGain;
    private bool _isUpdatingOutputParametricEQEnabled;
    private bool _isUpdatingOutputParametricEQFreqs;
    private bool _isUpdatingOutputParametricEQBandWidths;
    private bool _isUpdatingOutputParametricEQGains;
    private bool _isUpdatingOutputParametricEQTypes;
    private bool _isUpdatingInputParametricEQFreqs;
    private bool _isUpdatingInputParametricEQBandWidths;
    private bool _isUpdatingInputParametricEQGains;
    private bool _isUpdatingInputParametricEQTypes;
    private bool _isUpdatingUpmixState;
    private bool _isUpdatingUpmixHeightState;
    private bool _isUpdating12ChEnabled;
    private bool _isUpdatingChSwap12Enabled;
    private bool _isUpdatingChSwap8Enabled;
    private bool _isUpdatingSoftwareOutputMuteEnabled;
    private bool _isUpdatingMicEchoCancellationEnabled;
    private bool _isUpdatingOutputExperience;
    private bool _isUpdatingOutputDistance;
    private bool _isUpdatingPerChannelSoloStates;
    private bool _isUpdatingPerChannelMuteStates;
    private bool _isUpdatingInputDeEsserParameters;
    private bool _isUpdatingInputLimiterParameters;

    /// <summary>
    /// Collections edited by index get one entry per band or channel up front, and each one's
    /// CollectionChanged is routed to its handler so that user edits reach the engine.
    /// </summary>
    public AudioEngineViewModel()
    {
        // The two-type-argument lookup asks the locator for the IServiceManager registration that
        // is an AudioEngineManager. Unlike GetService below, a missing registration fails here
        // rather than yielding null.
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        // This is the only optional lookup, which is why _audioService is nullable and guarded
        // before use.
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _driverService = AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
        _audioEngineServiceLauncher = AppLocator.Current.GetRequiredService<ILauncherService, AudioEngineLauncherService>();

        // Device name lists and room models start empty and have no change handlers; only the
        // fixed-size collections below are wired to the engine.
        OutputDeviceNames = [];
        InputDeviceNames = [];
        RoomModels = [];
        // Seeding from a zeroed array gives exactly ten 0f slots, one per band. Assigning
        // OutputEqualizerGains[3] = 2.5f then raises a Replace event for index 3 instead of an
        // out-of-range error. ObservableCollection's constructor copies the items without raising
        // CollectionChanged.
        OutputEqualizerGains = new(new float[10]);
        InputEqualizerGains = new(new float[10]);
        // Thirteen fader slots, all 0f; any index-based access must stay within 0 to 12.
        PerChannelFaders = new(new float[13]);
        // Eight bypass flags, all false at start, one per microphone module slot.
        MicModuleBypassStates = new(new bool[8]);
        OutputParametricEQFreqs = new(new float[10]);
        OutputParametricEQBandWidths = new(new float[10]);
        OutputParametricEQGains = new(new float[10]);
        // Filter types are ints and start at 0 for every band; the parametric collections each
        // hold ten bands, matching the graphic EQ size.
        OutputParametricEQTypes = new(new int[10]);
        InputParametricEQFreqs = new(new float[10]);
        InputParametricEQBandWidths = new(new float[10]);
        InputParametricEQGains = new(new float[10]);
        InputParametricEQTypes = new(new int[10]);
        // Button label comes from the localized resource table, so it follows the current UI
        // language.
        MicrophoneTestButtonText = Resources.MicrophoneTest;

        // Handlers are attached only after every collection is filled. This means the initial
        // seeding produces no change notifications, and only later edits are routed to the engine.
        OutputEqualizerGains.CollectionChanged += OutputEqualizerValuesCollectionChanged;
        InputEqualizerGains.CollectionChanged += InputEqualizerValuesCollectionChanged;
        PerChannelFaders.CollectionChanged += PerChannelFadersCollectionChanged;
        MicModuleBypassStates.CollectionChanged += MicModuleBypassStatesCollectionChanged;
        OutputParametricEQFreqs.CollectionChanged += OutputParametricEQFreqsCollectionChanged;
        OutputParametricEQBandWidths.CollectionChanged += OutputParametricEQBandWidthsCollectionChanged;
        OutputParametricEQGains.CollectionChanged += OutputParametricEQGainsCollectionChanged;
        OutputParametricEQTypes.CollectionChanged += OutputParametricEQTypesCollectionChanged;
        InputParametricEQFreqs.CollectionChanged += InputParametricEQFreqsCollectionChanged;
        InputParametricEQBandWidths.CollectionChanged += InputParametricEQBandWidthsCollectionChanged;
        InputParametricEQGains.CollectionChanged += InputParametricEQGainsCollectionChanged;
        InputParametricEQTypes.CollectionChanged += InputParametricEQTypesCollectionChanged;
        // The solo and mute collections are not assigned in this constructor. They must already be
        // non-null when it runs, or this subscription throws NullReferenceException.
        PerChannelSoloStates.CollectionChanged += PerChannelSoloStatesCollectionChanged;
        PerChannelMuteStates.CollectionChanged += PerChannelMuteStatesCollectionChanged;

        // Without an audio service there are no endpoint or volume notifications, so device lists
        // change only through RefreshAudioEndpoints and engine messages.
        if (_audioService != null)
        {
            // Endpoint changes and endpoint volume changes get separate handlers, one for device
            // list changes and one for volume.
            _audioService.OnEndpointsChanged += OnAudioDeviceChanged;
            _audioService.OnEndpointVolumeChanged += OnAudioDeviceVolumeChanged;
        }

        // Called last, once every collection exists and the endpoint events are hooked, so nothing
        // it touches is still null.
        RefreshAudioEndpoints();
    }

    /// <summary>
    /// As async void, any exception from the awaited meter polling is not returned to the caller.
    /// It is raised on the current synchronization context instead.
    /// </summary>
    protected override async void OnActivated()
    {
        // ObservableRecipient's base implementation calls Messenger.RegisterAll(this). With the
        // parameterless base constructor, Messenger is WeakReferenceMessenger.Default, so base
        // OnDeactivated's UnregisterAll also removes the explicit registrations below.
        base.OnActivated();

        // Register all message handlers
        WeakReferenceMessenger.Default.Register<AudioEngineVersionInfoMessage>(this, OnReceivedVersionInfoMessage);
        // WeakReferenceMessenger throws if a recipient registers the same message type twice. This
        // block is safe only because the IsActive setter calls OnActivated just when the value
        // changes to true.
        WeakReferenceMessenger.Default.Register<AudioEngineOutputDeviceNameMessage>(this, OnReceivedOutputDeviceNameMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputDeviceNameMessage>(this, OnReceivedInputDeviceNameMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSpatialStateMessage>(this, OnReceivedSpatialStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSonamiPresetMessage>(this, OnReceivedSonamiPresetMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputEQStateMessage>(this, OnReceivedOutputEQStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputEQGainsMessage>(this, OnReceivedOutputEQGainsMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputEQGainsMessage>(this, OnReceivedInputEQGainsMessage);
        // Meter messages are registered here, before StartMeterPolling at the end of the method
        // begins producing readings.
        WeakReferenceMessenger.Default.Register<AudioEngineMetersMessage>(this, OnReceivedMetersMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicMonitoringStateMessage>(this, OnReceivedMicMonitoringStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicModuleBypassStatesMessage>(this, OnReceivedMicModuleBypassStatesMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicNoiseSuppressionStatesMessage>(this, OnReceivedMicNoiseSuppressionStatesMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicNoiseSuppression1LevelMessage>(this, OnReceivedMicNoiseSuppression1LevelMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicNoiseSuppression1LevelNameMessage>(this, OnReceivedMicNoiseSuppression1LevelNameMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicNoiseSuppression2LevelNameMessage>(this, OnReceivedMicNoiseSuppression2LevelNameMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicMultiBandCompressorMessage>(this, OnReceivedMicMultiBandCompressorMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicInputGainMessage>(this, OnReceivedMicInputGainMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineMicOutputGainMessage>(this, OnReceivedMicOutputGainMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineHeadphoneModelMessage>(this, OnReceivedHeadphoneModelMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineChatSpatialPositionMessage>(this, OnReceivedChatSpatialPositionMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineHeadTrackingAzimuthMessage>(this, OnReceivedHeadTrackingAzimuthMessage);
        WeakReferenceMessenger.Default.Register<AudioEnginePerChannelFadersMessage>(this, OnReceivedPerChannelFadersMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineLimiterStateMessage>(this, OnReceivedLimiterStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineLimiterParametersMessage>(this, OnReceivedLimiterParametersMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSpatialWidthControlMessage>(this, OnReceivedSpatialWidthControlMessage);
        WeakReferenceMessenger.Default.Register<AudioEnginePreGainVolumeMessage>(this, OnReceivedPreGainVolumeMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineBassBoostGainMessage>(this, OnReceivedBassBoostGainMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputParametricEQStateMessage>(this, OnReceivedOutputParametricEQStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputParametricEQSettingsMessage>(this, OnReceivedOutputParametricEQSettingsMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputParametricEQSettingsMessage>(this, OnReceivedInputParametricEQSettingsMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineUpmixStateMessage>(this, OnReceivedUpmixStateMessage);
        // The upmix height message is wired to OnReceivedHeightStateMessage, which is named
        // differently from the other handlers; search for that name when tracing it.
        WeakReferenceMessenger.Default.Register<AudioEngineUpmixHeightStateMessage>(this, OnReceivedHeightStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutput12ChStateMessage>(this, OnReceivedOutput12ChStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSurroundChSwap12StateMessage>(this, OnReceivedSurroundChSwap12StateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSurroundChSwap8StateMessage>(this, OnReceivedSurroundChSwap8StateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineSoftwareOutputMuteStateMessage>(this, OnReceivedSoftwareOutputMuteStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineChatMicEchoCancellationStateMessage>(this, OnReceivedChatMicEchoCancellationStateMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputExperienceMessage>(this, OnReceivedOutputExperienceMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineOutputDistanceMessage>(this, OnReceivedOutputDistanceMessage);
        // Solo and mute state messages feed the same collections whose CollectionChanged handlers
        // were attached in the constructor.
        WeakReferenceMessenger.Default.Register<AudioEnginePerChannelSoloStatesMessage>(this, OnReceivedPerChannelSoloStatesMessage);
        WeakReferenceMessenger.Default.Register<AudioEnginePerChannelMuteStatesMessage>(this, OnReceivedPerChannelMuteStatesMessage);
        // This is the only registration here with no matching _isUpdating flag field.
        WeakReferenceMessenger.Default.Register<AudioEngineInputRecordingStatesMessage>(this, OnReceivedInputRecordingStatesMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputDeEsserParametersMessage>(this, OnReceivedInputDeEsserParametersMessage);
        WeakReferenceMessenger.Default.Register<AudioEngineInputLimiterParametersMessage>(this, OnReceivedInputLimiterParametersMessage);

        // Initialize data
        GetBasicInfo();

        // Awaited last, so the synchronous GetBasicInfo request is issued first and every handler
        // is already registered before polling starts.
        await _audioEngineManager.StartMeterPolling();
    }
}
