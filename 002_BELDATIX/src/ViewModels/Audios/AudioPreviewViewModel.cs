/*
 * Wraps a device-specific preview view model, chosen by device model in Create, and runs a
 * microphone test that cycles through record, replay and idle with each button click. While
 * recording, engine meter messages feed InputMeter. Activation listens for audio engine device
 * changes and decides whether the test button shows. Deactivation or a device change resets the
 * button and stops recording and replay in the audio engine.
 */
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.ViewModels.Audios.Previews;
using BELDATIX.ViewModels.Audios.Previews.Devices;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios;

public partial class AudioPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Serves two purposes: the messenger token for the DeviceMessage request, and the value
    /// compared with the engine's input device base id.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Holds the device-specific preview from Create. It is null for models that the switch does
    /// not list.
    /// </summary>
    [ObservableProperty]
    private object _content;

    [ObservableProperty]
    private MicrophoneState _micTestBtnState;

    [ObservableProperty]
    private string _micTestBtnText;

    [ObservableProperty]
    private bool _isMicTestBtnVisible;

    [ObservableProperty]
    private int _inputMeter;

    private readonly AudioEngineManager _audioEngineManager;

    public AudioPreviewViewModel()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();

        // Starts idle with the button hidden. Only CheckAndUpdateMicTestButtonVisible can make it
        // visible.
        ResetMicTestBtn();
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        WeakReferenceMessenger.Default.Register<AudioEngineDeviceChangedMessage>(this, OnReceivedAudioEngineDeviceChangedMessage);

        CheckAndUpdateMicTestButtonVisible();
    }

    protected override async void OnDeactivated()
    {
        base.OnDeactivated();

        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage>(this);

        ResetMicTestBtn();
        await _audioEngineManager.StopInputRecord();
        await _audioEngineManager.StopInputReplay();
    }

    [RelayCommand]
    public async Task MicTestBtnClick(string param)
    {
        // Each click moves the state one step, Normal to Record to Playback and back to Normal.
        // The label and the audio engine calls follow the new state.
        switch (MicTestBtnState)
        {
            case MicrophoneState.Normal:
                MicTestBtnState = MicrophoneState.Record;
                MicTestBtnText = Resources.Recording;

                // WeakReferenceMessenger throws if the same recipient registers twice for one
                // message type. Unregistering first lets a repeated Normal click register cleanly.
                WeakReferenceMessenger.Default.Unregister<AudioEngineMetersMessage>(this);
                WeakReferenceMessenger.Default.Register<AudioEngineMetersMessage>(this, OnReceivedMetersMessage);

                await _audioEngineManager.StartInputRecord();
                break;

            case MicrophoneState.Record:
                MicTestBtnState = MicrophoneState.Playback;
                MicTestBtnText = Resources.Playing;

                // Meters are only tracked while recording, so the replay and idle states drop the
                // subscription.
                WeakReferenceMessenger.Default.Unregister<AudioEngineMetersMessage>(this);

                await _audioEngineManager.StopInputRecord();
                await _audioEngineManager.StartInputReplay();
                break;

            case MicrophoneState.Playback:
                MicTestBtnState = MicrophoneState.Normal;
                MicTestBtnText = Resources.MicrophoneTest;

                WeakReferenceMessenger.Default.Unregister<AudioEngineMetersMessage>(this);
                await _audioEngineManager.StopInputReplay();
                break;
        }
    }

    private void OnReceivedAudioEngineDeviceChangedMessage(object recipient, AudioEngineDeviceChangedMessage message)
    {
        // The reset and the visibility check change bound properties, so they run on the UI
        // thread. Any running record or replay is stopped so the test restarts from Normal.
        CommonUtils.RunOnUIThread(async () =>
        {
            ResetMicTestBtn();
            await _audioEngineManager.StopInputRecord();
            await _audioEngineManager.StopInputReplay();
            CheckAndUpdateMicTestButtonVisible();
        });
    }

    private async void CheckAndUpdateMicTestButtonVisible()
    {
        // Sends the request on the BaseId token. Only a responder registered under that token can
        // answer it.
        var deviceMessage = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);

        if (deviceMessage.HasReceivedResponse)
        {
            var deviceModelUtils = deviceMessage.Response.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration();

            // The button is shown only in mic-only mode, and only when the engine's input device
            // is this device. In every other case the visibility is left as it was, and the reset
            // paths leave it false.
            if (deviceModelUtils.AudioEngineIsMicOnlyMode)
            {
                var microphoneBaseId = await _audioEngineManager.GetInputDeviceBaseId();
                IsMicTestBtnVisible = microphoneBaseId == BaseId;
            }
        }
    }

    private void OnReceivedMetersMessage(object recipient, AudioEngineMetersMessage message)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            // Takes the first entry of the meter values, truncates it toward zero, and adds 60.
            // For example, -45.7 becomes -45 and then 15.
            InputMeter = (int)message.Value.Item2[0] + 60;
        });
    }

    private void ResetMicTestBtn()
    {
        MicTestBtnText = Resources.MicrophoneTest;
        MicTestBtnState = MicrophoneState.Normal;
        IsMicTestBtnVisible = false;
    }

    public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
    {
        // This forwards only when Content is a PreviewViewModelBase. A null Content, from an
        // unlisted model, skips the update without any effect.
        if (Content is PreviewViewModelBase previewViewModel)
            previewViewModel.UpdatePreviewImage(skuColor, deviceInfo);
    }

    public static AudioPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        // Several product families share GeneralAudioPreviewViewModel. Any model without a match
        // gets null, so the wrapper still exists but shows no device content.
        object viewModel = deviceInfo.DeviceModel switch
        {
            // QuadCast
            Products.QuadCast2S => QuadCast2SAudioPreviewViewModel.Create(deviceInfo),

            // SoloCast
            Products.SoloCast2 => SoloCast2AudioPreviewViewModel.Create(deviceInfo),

            // CloudAlpha2 Wireless
            Products.CloudAlpha2Wireless => CloudAlpha2WirelessAudioPreviewViewModel.Create(deviceInfo),

            // FlipCast
            Products.FlipCast => FlipCastAudioPreviewViewModel.Create(deviceInfo),

            // CloudAlpha
            Products.CloudIII or Products.CloudIIIDTS or Products.CloudIIISWireless or Products.CloudIIISWirelessDTS => GeneralAudioPreviewViewModel.Create(deviceInfo),

            // Granite
            Products.CloudIIIWireless or Products.CloudIIIWirelessDTS or Products.CloudIIISWirelessInstantPair => GeneralAudioPreviewViewModel.Create(deviceInfo),

            // ScreenBar
            Products.CloudFlight2PCPS or Products.CloudFlight2PCPSInstantPair or Products.CloudXFlight2Xbox or Products.CloudAlphaAir => GeneralAudioPreviewViewModel.Create(deviceInfo),

            // Thesis cable products
            Products.CloudStinger3WirelessPC or Products.CloudXStinger3WirelessXbox => GeneralAudioPreviewViewModel.Create(deviceInfo),

            // SoloCast2 Pro
            Products.SoloCast2Pro => SoloCast2ProAudioPreviewViewModel.Create(deviceInfo),

            _ => null
        };

        // BaseId is set here in the initializer, after the constructor has run. A view model made
        // with plain new has BaseId 0 until someone assigns it.
        return new AudioPreviewViewModel()
        {
            BaseId = deviceInfo.BaseId,
            Content = viewModel
        };
    }
}
