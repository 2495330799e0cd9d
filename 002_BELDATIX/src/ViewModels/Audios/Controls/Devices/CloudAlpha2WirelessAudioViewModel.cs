/*
 * Keeps a wireless headset's audio settings in sync with a headset service in both directions. The
 * settings are output, input and sidetone volume, the three mute states, game-chat balance and the
 * three onboard hardware EQ slots. Device values arrive through GetBasicInfo and through IPC
 * notifications, and both paths go through the "Silently" setters, which raise a per-property
 * ignore flag so the generated change handlers do not write those values back. User edits reach
 * the partial On...Changed handlers, which rebuild the whole configuration in
 * ApplyGenericAudioSettings; volume and balance changes are debounced by a 50 ms timer, while mute
 * and preset changes are sent at once. Create is the path that supplies the audio configuration,
 * BaseId and both feature controllers, which OnActivated and the EQ commands use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.Extensions;
using BELDATIX.FeatureControllers;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Audios;
using BELDATIX.Messages.Audios.Devices;
using BELDATIX.Messages.Drivers;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Audio.Devices;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.Platform.Services.Audio;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls.Devices;

/// <summary>
/// ViewModel class dedicated to handling <b>Cloud Alpha 2 Wireless</b> audio-related operations.
/// </summary>
public partial class CloudAlpha2WirelessAudioViewModel : ObservableRecipient, IDeviceTabViewModel
{
    #region Private member
    /// <summary>
    /// Firmware threshold for hardware EQ: CheckFirmwareVersion compares the device's
    /// PrimaryFirmwareVersion against it, and a version equal to or above it enables and selects
    /// the hardware EQ panel.
    /// </summary>
    private const int HW_EQ_MINIMAL_SUPPORT_FW_MCU_VERSION = 24870;
    /// <summary>
    /// The audio configuration of the device.
    /// </summary>
    private readonly IAudioConfiguration _audioConfiguration;
    /// <summary>
    /// This service is used for monitoring Audio Endpoints changed events.
    /// </summary>
    private readonly IAudioService _audioService;
    /// <summary>
    /// The socket manager is responsible for communicating with the <b>BELDATIX Headset Service</b>.
    /// </summary>
    private readonly CommunicationHubManager _communicationHubManager;
    /// <summary>
    /// The audio input endpoint snapshot. Can therefore not be used for applying configurations.
    /// </summary>
    private AudioEndpoint? _inputEndpointSnapshot;
    /// <summary>
    /// The audio output endpoint snapshot. Can therefore not be used for applying configurations.
    /// </summary>
    private AudioEndpoint? _outputEndpointSnapshot;
    /// <summary>
    /// Timer used for debouncing settings updates.
    /// </summary>
    private Timer? _delayUpdateTimer;
    /// <summary>
    /// Flags to ignore silently updates.
    /// </summary>
    private bool _ignoreOutputVolumeUpdate;
    /// <summary>
    /// Each of these flags is true only while one assignment runs inside the UI-thread callback of
    /// the matching Update...Silently method, and only the matching On...Changed handler reads it.
    /// </summary>
    private bool _ignoreInputVolumeUpdate;
    private bool _ignoreSidetoneVolumeUpdate;
    private bool _ignoreGameChatBalanceUpdate;
    private bool _ignoreOutputMutedUpdate;
    private bool _ignoreInputMutedUpdate;
    private bool _ignoreSidetoneMutedUpdate;
    /// <summary>
    /// For the preset index, the flag skips only ApplyGenericAudioSettings; the indicator message
    /// in OnSelectedHardwareEqPresetIndexChanged is still sent.
    /// </summary>
    private bool _ignoreSelectedHardwareEqPresetIndexUpdate;

    private object _endpointSnapshotGuard = new object();
    /// <summary>
    /// Stays true until the end of the first OnActivated, so the firmware check, which overwrites
    /// SelectedEqTypeIndex, runs once; later activations keep whatever EQ type is selected.
    /// </summary>
    private bool _isViewModelActiveFirstTime = true;
    #endregion

    #region Public properties
    /// <summary>
    /// Device identity: used as the messenger token for every send and registration here, and
    /// notifications whose message BaseId differs are dropped.
    /// </summary>
    [ObservableProperty] 
    private ulong _baseId;
    /// <summary>
    /// False from the constructor; becomes true only when CheckFirmwareVersion gets a reply whose
    /// firmware version meets the threshold.
    /// </summary>
    [ObservableProperty]
    private bool _enableHardwareEqualizerPanel;
    /// <summary>
    /// Derived in OnSelectedEqTypeIndexChanged as SelectedEqTypeIndex == 0, and also reported to
    /// the device as the indicator state.
    /// </summary>
    [ObservableProperty]
    private bool _showHardwareEqPanel = false;
    /// <summary>
    /// Order matters: index 0 is Hardware and index 1 is Software, matching how SelectedEqTypeIndex
    /// is interpreted.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<string> _eqTypeList;
    [ObservableProperty]
    private int _selectedEqTypeIndex;
    /// <summary>
    /// Three fixed slots that match the device's playback EQ indices 1 to 3; GetBasicInfo and
    /// UpdateHardwareEqPresetList address them by position 0, 1 and 2.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<IEqualizerPreset> _hardwareEqPresetList;
    /// <summary>
    /// Zero-based, while the device index is one-based: a device PlaybackEQIndex of 2 gives 1
    /// ("Gaming"), and -1 is sent back as 0.
    /// </summary>
    [ObservableProperty]
    private int _selectedHardwareEqPresetIndex;
    /* Output */
    [ObservableProperty]
    private int _outputVolume;
    /* Input */
    [ObservableProperty]
    private int _inputVolume;
    /* Sidetone */
    [ObservableProperty]
    private int _sidetoneVolume;
    /* Game-Chat balance */
    [ObservableProperty]
    private int _gameChatBalance;
    /* Mute states */
    [ObservableProperty]
    private bool _outputMuted;
    [ObservableProperty]
    private bool _inputMuted;
    [ObservableProperty]
    private bool _sidetoneMuted;
    /// <summary>
    /// Its IsEqualizerEnabled is switched off whenever the hardware EQ panel is shown.
    /// </summary>
    [ObservableProperty]
    private AudioEngineOutputFeatureController _outputFeatureController;
    [ObservableProperty]
    private AudioEngineInputFeatureController _inputFeatureController;
    /// <summary>
    /// Opens the EQ editor as an overlay through the messenger, keyed by BaseId. The editor
    /// receives the whole preset list and the gain ranges for OnboardOutputSimple from
    /// _audioConfiguration; completion comes back as an EqualizerEditCompletedMessage.
    /// </summary>
    [RelayCommand]
    public void EditHardwareEqualizer(Alpha2EqualizerPreset preset)
    {
        // Adding presets and renaming them are disabled because the list must keep exactly the
        // three device slots.
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
        {
            OverlayViewModel = AudioSimpleEqualizerEditViewModel.Create(
                baseId: BaseId,
                allEqPresets: HardwareEqPresetList,
                selectedPreset: preset,
                gainRanges: _audioConfiguration.GetSupportedEqualizerGainRanges()[EqualizerType.OnboardOutputSimple],
                allowAddNewPreset: false, 
                allowEditPresetName: false),
            IsShowTab = false
        }, BaseId);
    }

    /// <summary>
    /// Restores the preset's values, then writes its currently selected band collection to the
    /// device slot identified by its profile byte, EQ type and EQ index. It then reruns the
    /// preset-index handler so the indicator and generic settings are sent again.
    /// </summary>
    [RelayCommand]
    public void ResetHardwareEqualizer(Alpha2EqualizerPreset preset)
    {
        // Reset the preset
        preset.Reset();
        
        // Apply onboard configuration
        ObservableCollection<EqualizerBand> bands = preset.BandsCollection[preset.SelectedBandCollectionIndex];
        // Bands are read after Reset, so the device receives the restored gains.
        _communicationHubManager.SetOnboardEQConfiguration(
            BaseId,
            preset.UniversalOnboardProfileLowByte,
            preset.UniversalOnboardProfileHighByte,
            preset.UniversalOnboardEqType,
            preset.UniversalOnboardEqIndex,
            bands,
            false);
        
        // Sync UI
        OnSelectedHardwareEqPresetIndexChanged(0, SelectedHardwareEqPresetIndex);
    }
    #endregion

    #region Properties required by IDeviceTabViewModel
    /// <summary>
    /// The height is fixed at 296 while the width may range from 816 to 912.
    /// </summary>
    public Size MinSize => new Size(816, 296);
    public Size MaxSize => new Size(912, 296);
    #endregion

    #region Constructors
    /// <summary>
    /// Resolves the audio and IPC services from the Splat locator, then builds the EQ type list,
    /// the three hardware presets and the initial selection state; _audioConfiguration is set only
    /// by the private overload.
    /// </summary>
    public CloudAlpha2WirelessAudioViewModel()
    {
        // Setup audio-specific services
        _audioService = Splat.AppLocator.Current.GetService<IAudioService>();
        // GetRequiredService is used here, while the audio service is fetched with plain
        // GetService.
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        
        // Setup data collections
        EqTypeList = new ObservableCollection<string>
        {
            Resources.Hardware,
            Resources.Software
        };
        
        // Ten bands from 32 Hz to 20 kHz; this list is the default for POSITION 2 and movieBands
        // for POSITION 3, while POSITION 1 sets no defaults. UpdateHardwareEqPresetList relies on
        // ten bands per slot.
        List<EqualizerBand> musicBands = new List<EqualizerBand>
        {
            new EqualizerBand { Frequency = 32, Gain = 2.0 },
            new EqualizerBand { Frequency = 63, Gain = 2.0 },
            new EqualizerBand { Frequency = 125, Gain = 1.0 },
            new EqualizerBand { Frequency = 250, Gain = 1.0 },
            new EqualizerBand { Frequency = 500, Gain = 1.0 },
            new EqualizerBand { Frequency = 1000, Gain = 2.0 },
            new EqualizerBand { Frequency = 2000, Gain = 3.0 },
            new EqualizerBand { Frequency = 4000, Gain = 4.0 },
            new EqualizerBand { Frequency = 8000, Gain = 3.0 },
            new EqualizerBand { Frequency = 20000, Gain = 2.0 },
        };
        // Same ten frequencies as musicBands with different gains.
        List<EqualizerBand> movieBands = new List<EqualizerBand>
        {
            new EqualizerBand { Frequency = 32, Gain = -2.0 },
            new EqualizerBand { Frequency = 63, Gain = -1.0 },
            new EqualizerBand { Frequency = 125, Gain = -1.0 },
            new EqualizerBand { Frequency = 250, Gain = -1.0 },
            new EqualizerBand { Frequency = 500, Gain = 0.0 },
            new EqualizerBand { Frequency = 1000, Gain = 1.0 },
            new EqualizerBand { Frequency = 2000, Gain = 2.0 },
            new EqualizerBand { Frequency = 4000, Gain = 2.0 },
            new EqualizerBand { Frequency = 8000, Gain = 1.0 },
            new EqualizerBand { Frequency = 20000, Gain = 0.0 },
        };
        // Each slot carries the profile low byte (0x01, 0x02, 0x04) and EQ index (1 to 3) that
        // GetBasicInfo uses to query it and ResetHardwareEqualizer uses to write it.
        HardwareEqPresetList = new ObservableCollection<IEqualizerPreset>
        {
            // POSITION 1
            new Alpha2EqualizerPreset
            {
                // Names and labels are fixed literals rather than localized resources.
                Name = "Music",
                Label = "POSITION 1",
                EqualizerType = EqualizerType.OnboardOutputSimple,
                UniversalOnboardProfileLowByte = 0x01,
                UniversalOnboardProfileHighByte = 0x00,
                UniversalOnboardEqType = EQType.Playback,
                UniversalOnboardEqIndex = 0x01
            },
            // POSITION 2
            new Alpha2EqualizerPreset
            {
                Name = "Gaming",
                Label = "POSITION 2",
                EqualizerType = EqualizerType.OnboardOutputSimple,
                UniversalOnboardProfileLowByte = 0x02,
                UniversalOnboardProfileHighByte = 0x00,
                UniversalOnboardEqType = EQType.Playback,
                UniversalOnboardEqIndex = 0x02,
                DefaultEqualizerBands = musicBands
            },
            // POSITION 3
            new Alpha2EqualizerPreset
            {
                Name = "Voice Chat",
                Label = "POSITION 3",
                EqualizerType = EqualizerType.OnboardOutputSimple,
                UniversalOnboardProfileLowByte = 0x04,
                UniversalOnboardProfileHighByte = 0x00,
                UniversalOnboardEqType = EQType.Playback,
                UniversalOnboardEqIndex = 0x03,
                DefaultEqualizerBands = movieBands
            }
        };
        
        // Setup initial states
        SelectedHardwareEqPresetIndex = -1;
        // Software stays the default EQ type until CheckFirmwareVersion finds hardware EQ support.
        SelectedEqTypeIndex = 1;
        // The hardware panel stays hidden and disabled until the firmware check says otherwise.
        EnableHardwareEqualizerPanel = false;
        ShowHardwareEqPanel = false;
    }

    /// <summary>
    /// Reachable only through Create, which supplies the device's audio configuration after the
    /// parameterless constructor has run.
    /// </summary>
    private CloudAlpha2WirelessAudioViewModel(IAudioConfiguration audioConfiguration) : this()
    {
        _audioConfiguration = audioConfiguration;
    }
    #endregion

    #region Activation & deactivation handlers
    /// <summary>
    /// Attaches the IPC, endpoint and messenger handlers, activates both feature controllers, runs
    /// the firmware check on the first activation only, and then fetches current device values. The
    /// handlers are attached before the fetch so changes reported meanwhile are also applied.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();

        // Subscribe required events
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        // The hub raises notifications for every device; OnReceivedDeviceNotificationMessage
        // filters them by BaseId.
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;

        // Subscribe messages
        WeakReferenceMessenger.Default.Register<DriverInstallationResultMessage>(this, OnReceivedDriverInstallationResultMessage);
        // Registered with BaseId as token, so only edit completions sent for this device arrive.
        WeakReferenceMessenger.Default.Register<EqualizerEditCompletedMessage, ulong>(this, BaseId, OnReceivedEqualizerEditCompletedMessage);
        
        // Checks for sub-features availability
        OutputFeatureController.IsActive = true;
        InputFeatureController.IsActive = true;
        
        // Only if view model is new-activated (which means first time navigate to this view model)
        // Check firmware availability at first
        if (_isViewModelActiveFirstTime)
        {
            // Runs before GetBasicInfo, so the EQ type and panel state are settled before device
            // values come in.
            CheckFirmwareVersion();
        }
        
        // Get required basic information
        GetBasicInfo();
        
        // Ignore for next activation
        if (_isViewModelActiveFirstTime)
        {
            _isViewModelActiveFirstTime = false;
        }
    }

    /// <summary>
    /// Reverses OnActivated: detaches the same handlers and deactivates both feature controllers.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        // Unsubscribe required events
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
        _communicationHubManager.OnReceivedNotificationMessage -= OnReceivedDeviceNotificationMessage;
        
        // Unsubscribe messages
        WeakReferenceMessenger.Default.Unregister<DriverInstallationResultMessage>(this);
        WeakReferenceMessenger.Default.Unregister<EqualizerEditCompletedMessage>(this);
        
        // Cleanups
        {
            // Deactivation is mirrored for both controllers, matching OnActivated.
            OutputFeatureController.IsActive = false;
            InputFeatureController.IsActive = false;
        }
    }
    #endregion

    #region Events Handler for audio endpoint changed
    /// <summary>
    /// Any change in audio endpoints triggers a full refresh of device values.
    /// </summary>
    private void AudioServiceOnEndpointsChanged()
    {
        GetBasicInfo();
    }
    #endregion

    #region IPC Event Handlers
    /// <summary>
    /// This handler is responsible for receiving North-bound notification message from service.
    /// </summary>
    private void OnReceivedDeviceNotificationMessage(Notification notificaiton, byte[] payload)
    {
        // The payload is a FlatBuffers Message; its BaseId is checked before the notification
        // union is unpacked.
        Message message = Message.GetRootAsMessage(new ByteBuffer(payload));
        if (message.BaseId != BaseId)
        {
            return;
        }
        
        // Each case unpacks its own notification type and routes the value through a silent
        // setter, so values the device reports are shown without being sent back.
        switch (notificaiton)
        {
            case Notification.PlaybackLevelChangedNotification:
                PlaybackLevelChangedNotification outputVolNotification = message.ActionAsIncomingNotification().NotificationAsPlaybackLevelChangedNotification();
                UpdateOutputVolumeSilently(outputVolNotification.Level);
                break;
            case Notification.MicrophoneGainLevelChangedNotification:
                MicrophoneGainLevelChangedNotification inputVolNotification = message.ActionAsIncomingNotification().NotificationAsMicrophoneGainLevelChangedNotification();
                UpdateInputVolumeSilently(inputVolNotification.GainLevel);
                break;
            case Notification.SidetoneLevelChangedNotification:
                SidetoneLevelChangedNotification sidetoneVolNotification = message.ActionAsIncomingNotification().NotificationAsSidetoneLevelChangedNotification();
                UpdateSidetoneVolumeSilently(sidetoneVolNotification.CurrentLevel);
                break;
            case Notification.ChatMixLevelChangedNotification:
                ChatMixLevelChangedNotification chatMixLevelChangedNotification = message.ActionAsIncomingNotification().NotificationAsChatMixLevelChangedNotification();
                // The raw mix byte is centred on 128; see ParseChatMixLevel.
                int gameChatBalance = ParseChatMixLevel(chatMixLevelChangedNotification.MixLevel);
                UpdateGameChatBalanceSilently(gameChatBalance);
                break;
            case Notification.PlaybackMuteNotification:
                PlaybackMuteNotification outputMutedNotification = message.ActionAsIncomingNotification().NotificationAsPlaybackMuteNotification();
                UpdateOutputMutedSilently(outputMutedNotification.IsMuted);
                break;
            case Notification.MicrophoneMuteNotification:
                MicrophoneMuteNotification inputMutedNotification = message.ActionAsIncomingNotification().NotificationAsMicrophoneMuteNotification();
                UpdateInputMutedSilently(inputMutedNotification.IsMuted);
                break;
            case Notification.SidetoneMuteStateChangedNotification:
                SidetoneMuteStateChangedNotification sidetoneMutedNotification = message.ActionAsIncomingNotification().NotificationAsSidetoneMuteStateChangedNotification();
                // The device reports whether sidetone is on, while the view model tracks whether
                // it is muted, hence the negation.
                UpdateSidetoneMutedSilently(!sidetoneMutedNotification.IsOn);
                break;
            case Notification.PlaybackEqChangedNotification:
                PlaybackEqChangedNotification playbackEqChangedNotification = message.ActionAsIncomingNotification().NotificationAsPlaybackEqChangedNotification();
                // Device EQ index is one-based: 3 becomes 2 (POSITION 3), and 0 becomes -1 (no
                // selection).
                UpdateSelectedHardwareEqPresetIndexSilently(playbackEqChangedNotification.Index - 1);
                break;
            case Notification.WirelessRFDongleStatusNotification:
                WirelessRFDongleStatusNotification wirelessRFDongleStatusNotification = message.ActionAsIncomingNotification().NotificationAsWirelessRFDongleStatusNotification();
                // Only a reconnect triggers a refresh; a disconnect notification is ignored.
                if (wirelessRFDongleStatusNotification.Connected)
                {
                    GetBasicInfo();
                }
                break;
        }
    }
    #endregion

    #region Settings View Threads
    /// <summary>
    /// Updates the output volume silently, without triggering property change handlers.
    /// </summary>
    /// <param name="vol"></param>
    private void UpdateOutputVolumeSilently(int vol)
    {
        // The flag is set and cleared in the same UI-thread callback because the generated setter
        // runs its change handler synchronously during the assignment. If the value is unchanged,
        // the handler does not run and the flag simply resets. Marshalling is needed because
        // callers run on thread-pool or IPC threads.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputVolumeUpdate = true;
            OutputVolume = vol;
            _ignoreOutputVolumeUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the input volume silently, without triggering property change handlers.
    /// </summary>
    /// <param name="vol"></param>
    private void UpdateInputVolumeSilently(int vol)
    {
        // Same silent pattern as UpdateOutputVolumeSilently, guarding OnInputVolumeChanged.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputVolumeUpdate = true;
            InputVolume = vol;
            _ignoreInputVolumeUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the sidetone volume silently, without triggering property change handlers.
    /// </summary>
    /// <param name="vol"></param>
    private void UpdateSidetoneVolumeSilently(int vol)
    {
        // Same silent pattern, guarding OnSidetoneVolumeChanged.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSidetoneVolumeUpdate = true;
            SidetoneVolume = vol;
            _ignoreSidetoneVolumeUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the game-chat balance silently, without triggering property change handlers.
    /// </summary>
    /// <param name="vol"></param>
    private void UpdateGameChatBalanceSilently(int vol)
    {
        // Expects the already-converted balance in [-5,5], not the raw mix byte.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreGameChatBalanceUpdate = true;
            GameChatBalance = vol;
            _ignoreGameChatBalanceUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the speaker mute state silently, without triggering property change handlers.
    /// </summary>
    /// <param name="muted"></param>
    private void UpdateOutputMutedSilently(bool muted)
    {
        // Same silent pattern, guarding OnOutputMutedChanged.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreOutputMutedUpdate = true;
            OutputMuted = muted;
            _ignoreOutputMutedUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the microphone mute state silently, without triggering property change handlers.
    /// </summary>
    /// <param name="muted"></param>
    private void UpdateInputMutedSilently(bool muted)
    {
        // Same silent pattern, guarding OnInputMutedChanged.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreInputMutedUpdate = true;
            InputMuted = muted;
            _ignoreInputMutedUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the sidetone mute state silently, without triggering property change handlers.
    /// </summary>
    /// <param name="muted"></param>
    private void UpdateSidetoneMutedSilently(bool muted)
    {
        // Receives the muted state, already inverted from the device's sidetone-enabled value.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSidetoneMutedUpdate = true;
            SidetoneMuted = muted;
            _ignoreSidetoneMutedUpdate = false;
        });
    }
    
    /// <summary>
    /// Updates the selection index of the hardware EQ preset list without updating the hardware EQ changes.
    /// </summary>
    /// <param name="index"></param>
    private void UpdateSelectedHardwareEqPresetIndexSilently(int index)
    {
        // Only the apply step is suppressed; the indicator message still goes out from the change
        // handler.
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSelectedHardwareEqPresetIndexUpdate = true;
            SelectedHardwareEqPresetIndex = index;
            _ignoreSelectedHardwareEqPresetIndexUpdate = false;
        });
    }

    /// <summary>
    /// Update the preset <see cref="ObservableCollection{T}"/> of <see cref="HardwareEqPresetList"/>.
    /// However, it does not apply any configurations.
    /// </summary>
    /// <param name="eq0"></param>
    /// <param name="eq1"></param>
    /// <param name="eq2"></param>
    private void UpdateHardwareEqPresetList(
        OnboardEQInformationResponse eq0, 
        OnboardEQInformationResponse eq1,
        OnboardEQInformationResponse eq2)
    {
        // Copies ten band gains into the first band collection of each slot, in the same order
        // GetBasicInfo queried them (eq0 to POSITION 1, and so on). A band missing from a response
        // sets that gain to 0, and each slot must already hold at least ten bands.
        CommonUtils.RunOnUIThread(() =>
        {
            for (int i = 0; i < 10; i++)
            {
                HardwareEqPresetList[0].BandsCollection[0][i].Gain = eq0.Bands(i)?.GainLevelValue ?? 0;
                HardwareEqPresetList[1].BandsCollection[0][i].Gain = eq1.Bands(i)?.GainLevelValue ?? 0;
                HardwareEqPresetList[2].BandsCollection[0][i].Gain = eq2.Bands(i)?.GainLevelValue ?? 0;
            }
        });
    }
    #endregion

    #region Messages Events Handler
    /// <summary>
    /// A driver installation result can change the available device state, so values are fetched
    /// again.
    /// </summary>
    private void OnReceivedDriverInstallationResultMessage(object recipient, DriverInstallationResultMessage message)
    {
        GetBasicInfo();
    }

    /// <summary>
    /// Only onboard simple EQ edits matter here; rerunning the preset-index handler with the
    /// current index resends the indicator and the generic settings, including PlaybackEQIndex.
    /// </summary>
    private void OnReceivedEqualizerEditCompletedMessage(object recipient, EqualizerEditCompletedMessage message)
    {
        if (message.EqualizerType == EqualizerType.OnboardOutputSimple)
        {
            OnSelectedHardwareEqPresetIndexChanged(0, SelectedHardwareEqPresetIndex);
        }
    }
    #endregion

    #region Handler Methods
    /// <summary>
    /// Gets the basic information of the device with BaseId, refreshes values for UI to consume.
    /// <br/> Note that this method will run asynchronous.
    /// </summary>
    private async void GetBasicInfo()
    {
        // The blocking IPC queries run on the thread pool, off the UI thread; every UI update is
        // marshalled back by the silent setters and UpdateHardwareEqPresetList.
        await Task.Run(() =>
        {
            // Get basic generic audio settings
            CommunicationHubManager.AudioConfigurationResponse? audioConfigurationResponse = _communicationHubManager.GetGenericAudioSettingsConfiguration(BaseId);
            // With no response, the generic values keep their previous state, but the EQ slots are
            // still queried.
            if (audioConfigurationResponse.HasValue)
            {
                UpdateOutputVolumeSilently(audioConfigurationResponse.Value.PlaybackLevel);
                UpdateInputVolumeSilently(audioConfigurationResponse.Value.MicrophoneLevel);
                UpdateSidetoneVolumeSilently(audioConfigurationResponse.Value.SidetoneLevel);
                UpdateGameChatBalanceSilently(ParseChatMixLevel(audioConfigurationResponse.Value.ChatMixLevel));
                UpdateOutputMutedSilently(!audioConfigurationResponse.Value.PlaybackUnmuted);
                UpdateInputMutedSilently(audioConfigurationResponse.Value.MicrophoneMuted);
                UpdateSidetoneMutedSilently(!audioConfigurationResponse.Value.SidetoneEnabled);
                // Converts the one-based device index to a zero-based list index, so 1 becomes 0.
                UpdateSelectedHardwareEqPresetIndexSilently(audioConfigurationResponse.Value.PlaybackEQIndex - 1);
            }

            // Get onboard EQs
            OnboardEQInformationResponse? eq0 = _communicationHubManager.GetOnboardEQConfiguration(
                baseId: BaseId,
                desiredProfile: ((GeneralEqualizerPreset)HardwareEqPresetList[0]).UniversalOnboardProfileLowByte!.Value,
                eQType: EQType.Playback,
                eQIndex: ((GeneralEqualizerPreset)HardwareEqPresetList[0]).UniversalOnboardEqIndex!.Value);
            // Each query casts the slot to GeneralEqualizerPreset and reads its nullable profile
            // and index bytes, which the constructor sets for all three slots.
            OnboardEQInformationResponse? eq1 = _communicationHubManager.GetOnboardEQConfiguration(
                baseId: BaseId,
                desiredProfile: ((GeneralEqualizerPreset)HardwareEqPresetList[1]).UniversalOnboardProfileLowByte!.Value,
                eQType: EQType.Playback,
                eQIndex: ((GeneralEqualizerPreset)HardwareEqPresetList[1]).UniversalOnboardEqIndex!.Value);
            // Third slot, POSITION 3, queried with the same pattern.
            OnboardEQInformationResponse? eq2 = _communicationHubManager.GetOnboardEQConfiguration(
                baseId: BaseId,
                desiredProfile: ((GeneralEqualizerPreset)HardwareEqPresetList[2]).UniversalOnboardProfileLowByte!.Value,
                eQType: EQType.Playback,
                eQIndex: ((GeneralEqualizerPreset)HardwareEqPresetList[2]).UniversalOnboardEqIndex!.Value);
            // The slots are updated only when all three responses arrive; a partial result changes
            // nothing.
            if (eq0.HasValue && eq1.HasValue && eq2.HasValue)
            {
                UpdateHardwareEqPresetList(eq0.Value, eq1.Value, eq2.Value);
            }
        });
    }

    /// <summary>
    /// Sends a DeviceMessage request keyed by BaseId and reads the reply synchronously. Without a
    /// reply, the Software default and the disabled panel remain. Otherwise a firmware version of
    /// 24870 selects Hardware and enables the panel, while 24869 selects Software. Setting the
    /// index to 0 runs OnSelectedEqTypeIndexChanged.
    /// </summary>
    private void CheckFirmwareVersion()
    {
        DeviceMessage? deviceMessage = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        if (deviceMessage.HasReceivedResponse)
        {
            // The version comparison is inclusive, so a version equal to the threshold counts as
            // supported.
            bool hasHwEqSupport = deviceMessage.Response.DeviceInfo.PrimaryFirmwareVersion >= HW_EQ_MINIMAL_SUPPORT_FW_MCU_VERSION;
            
            SelectedEqTypeIndex = hasHwEqSupport ? 0 : 1;
            EnableHardwareEqualizerPanel = hasHwEqSupport;
        }
    }

    /// <summary>
    /// Start or resets the delayed update timer used for debouncing settings changes before applying them.
    /// </summary>
    /// <param name="callback"></param>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Stops any pending timer so that only the last change in a burst is applied; with changes
        // arriving every 20 ms, one apply happens 50 ms after the final change.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        // A due time of 50 ms with period 0 fires the callback once, on a thread-pool thread.
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    /// <summary>
    /// Helper method to parse raw chat mix levels from <see cref="CommunicationHubManager.AudioConfigurationResponse.ChatMixLevel"/>
    /// to Game-Chat Balance value in range of <b>[-5,5]</b>.
    /// </summary>
    /// <param name="mixLevel"></param>
    /// <returns></returns>
    private int ParseChatMixLevel(byte mixLevel)
    {
        // Raw values 123 to 133 map linearly around 128: 123 gives -5, 128 gives 0 and 133 gives
        // 5; anything outside that range reads as the centre, 0.
        if (mixLevel >= 123 && mixLevel <= 133)
        {
            return mixLevel - 128;
        }

        return 0;
    }

    /// <summary>
    /// Helper method to convert the Game-Chat Balance value in range of <b>[-5,5]</b> to raw chat mix level
    /// in range of <b>[123, 133]</b>.
    /// </summary>
    /// <param name="level">Game-Chat Balance value in range of <b>[-5,5]</b>.</param>
    /// <returns></returns>
    private byte ToRawChatMixLevel(int level)
    {
        // Inverse of ParseChatMixLevel: -5 gives 123 and 5 gives 133, while values outside [-5,5]
        // are sent as the centre, 128.
        if (level >= -5 && level <= 5)
        {
            return (byte)(128 + level);
        }

        return 128;
    }

    #region Applier methods
    /// <summary>
    /// Constructs a <see cref="CommunicationHubManager.AudioConfiguration"/> instance using the current values
    /// from properties, and calls <see cref="CommunicationHubManager.SetGenericAudioSettingsConfiguration"/>
    /// to apply changes through IPC.
    /// </summary>
    private void ApplyGenericAudioSettings()
    {
        // Every apply sends the full set built from current properties, so any single change
        // resends all values. Polar pattern, filters, balance, microphone EQ index and lighting
        // are sent as fixed constants. Volumes are cast to byte, and a preset index of -1 becomes
        // 0.
        CommunicationHubManager.AudioConfiguration configuration = new CommunicationHubManager.AudioConfiguration
        {
            MicrophoneMuted = InputMuted,
            MicrophoneLevel = (byte)InputVolume,
            MicrophonePolarPattern = PolarPattern.Cardioid,
            HighPassEnabled = false,
            LowPassEnabled = false,
            SidetoneEnabled = !SidetoneMuted,
            SidetoneLevel = (byte)SidetoneVolume,
            BalanceEnabled = false,
            BalanceLevel = 0,
            ChatMixLevel = ToRawChatMixLevel(GameChatBalance),
            PlaybackUnmuted = !OutputMuted,
            PlaybackLevel = (byte)OutputVolume,
            PlaybackEQIndex = (byte)(SelectedHardwareEqPresetIndex + 1),
            MicrophoneEQIndex = 0,
            ReverseMuteUnmuteLighting = false
        };
        // Sends the configuration to the device identified by BaseId.
        _communicationHubManager.SetGenericAudioSettingsConfiguration(
            baseId: BaseId,
            audioConfiguration: configuration);
    }
    #endregion
    #endregion
    
    /// <summary>
    /// Reads the device model's audio configuration, ensures the common microphone EQ presets exist
    /// in storage, and only then creates both feature controllers from it. The object initializer
    /// sets BaseId and the controllers after the constructor body has run.
    /// </summary>
    public static CloudAlpha2WirelessAudioViewModel Create(
        DeviceInformation deviceInformation,
        AudioStorageData audioStorage)
    {
        IAudioConfiguration configuration = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
        // Must run before the input controller is created, so the controller sees the shared
        // presets.
        AudioEngineInputFeatureController.CreateCommonMicEqualizerPresets(audioStorage);

        AudioEngineOutputFeatureController outputFeatureController =
            AudioEngineOutputFeatureController.Create(deviceInformation.BaseId, configuration, audioStorage);
        AudioEngineInputFeatureController inputFeatureController =
            AudioEngineInputFeatureController.Create(deviceInformation.BaseId, configuration, audioStorage);

        // The private constructor stores the configuration that EditHardwareEqualizer uses for
        // gain ranges.
        return new CloudAlpha2WirelessAudioViewModel(configuration)
        {
            BaseId = deviceInformation.BaseId,
            OutputFeatureController = outputFeatureController,
            InputFeatureController = inputFeatureController
        };
    }
    
    #region When shown & hidden
    /// <summary>
    /// Index 0 shows the hardware panel and turns off the software EQ through the backing field;
    /// switching back to Software does not turn it on again. The indicator message carries the
    /// one-based preset index, so -1 is sent as 0.
    /// </summary>
    partial void OnSelectedEqTypeIndexChanged(int oldValue, int newValue)
    {
        ShowHardwareEqPanel = newValue == 0;
        if (ShowHardwareEqPanel)
        {
            // Writes the backing field directly, so it is read only when the panel is shown; this
            // does not happen while the constructor selects Software.
            _outputFeatureController.IsEqualizerEnabled = false;
        }
        
        // Notify the device that it should toggle the indicator light
        WeakReferenceMessenger.Default.Send<Alpha2HardwareEqualizerIndicatorMessage, ulong>(new Alpha2HardwareEqualizerIndicatorMessage
        {
            IsRunningEqualizerIndicator = ShowHardwareEqPanel,
            ActivatedEqualizerIndex = SelectedHardwareEqPresetIndex + 1
        }, BaseId);
    }
    
    /// <summary>
    /// Always tells the device which slot is active, even for silent updates, so presets chosen on
    /// the device still update the indicator. Only user-driven changes are applied through
    /// ApplyGenericAudioSettings.
    /// </summary>
    partial void OnSelectedHardwareEqPresetIndexChanged(int oldValue, int newValue)
    {
        // Notify the device that it should toggle the indicator light
        WeakReferenceMessenger.Default.Send<Alpha2HardwareEqualizerIndicatorMessage, ulong>(new Alpha2HardwareEqualizerIndicatorMessage
        {
            IsRunningEqualizerIndicator = ShowHardwareEqPanel,
            ActivatedEqualizerIndex = newValue + 1
        }, BaseId);
        
        // Stops here if it was a silent update
        if (_ignoreSelectedHardwareEqPresetIndexUpdate)
        {
            // A device-reported preset change is already in effect, so sending it back is skipped.
            return;
        }

        // The new preset index reaches the device as PlaybackEQIndex = index + 1.
        ApplyGenericAudioSettings();
    }
    #endregion

    #region Output: Volume, balance & mute
    /// <summary>
    /// User changes are debounced; the timer callback runs off the UI thread, so the apply is
    /// marshalled back before reading properties.
    /// </summary>
    partial void OnOutputVolumeChanged(int oldValue, int newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreOutputVolumeUpdate)
        {
            return;
        }

        // Each new change replaces the pending timer, so only the last value in a burst is sent.
        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Update service level to match the value
                ApplyGenericAudioSettings();
            });
        });
    }
    #endregion
    #region Input: Volume, balance & mute
    /// <summary>
    /// Same debounced apply as OnOutputVolumeChanged.
    /// </summary>
    partial void OnInputVolumeChanged(int oldValue, int newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreInputVolumeUpdate)
        {
            return;
        }

        // Shares the one debounce timer, so a quick change to another debounced property cancels
        // this pending apply; the later apply still sends all values.
        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Update service level to match the value
                ApplyGenericAudioSettings();
            });
        });
    }
    #endregion
    #region Sidetone: Volume, & mute
    /// <summary>
    /// Same debounced apply as the other volume handlers.
    /// </summary>
    partial void OnSidetoneVolumeChanged(int oldValue, int newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreSidetoneVolumeUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Update service level to match the value
                ApplyGenericAudioSettings();
            });
        });
    }
    #endregion
    #region Game-Chat Balance
    /// <summary>
    /// The balance is converted to the raw mix byte by ToRawChatMixLevel inside the apply.
    /// </summary>
    partial void OnGameChatBalanceChanged(int oldValue, int newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreGameChatBalanceUpdate)
        {
            return;
        }

        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Update service level to match the value
                ApplyGenericAudioSettings();
            });
        });
    }
    #endregion
    #region Output: Mute
    /// <summary>
    /// Mute toggles are applied at once, without the debounce timer.
    /// </summary>
    partial void OnOutputMutedChanged(bool oldValue, bool newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreOutputMutedUpdate)
        {
            return;
        }

        ApplyGenericAudioSettings();
    }
    #endregion
    #region Input: Mute
    /// <summary>
    /// Same immediate apply as OnOutputMutedChanged.
    /// </summary>
    partial void OnInputMutedChanged(bool oldValue, bool newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreInputMutedUpdate)
        {
            return;
        }

        ApplyGenericAudioSettings();
    }
    #endregion
    #region Sidetone: Mute
    /// <summary>
    /// Sent as SidetoneEnabled = !SidetoneMuted in the apply.
    /// </summary>
    partial void OnSidetoneMutedChanged(bool oldValue, bool newValue)
    {
        // Stops here if it was a silent update
        if (_ignoreSidetoneMutedUpdate)
        {
            return;
        }
        
        ApplyGenericAudioSettings();
    }
    #endregion
}
