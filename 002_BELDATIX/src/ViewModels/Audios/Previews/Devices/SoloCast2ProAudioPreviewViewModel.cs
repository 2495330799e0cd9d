/*
 * Combines the live key lighting from the light engine with input mute tracking for one device.
 * The constructor resolves the audio service and the light engine manager, then reads the mute
 * state once. Activation registers the frame handler and subscribes to the audio events, and
 * deactivation undoes both. Mute state is matched to endpoints by a fixed product id rather than
 * by the device information passed to Create. Each frame recolours the preview keys on the UI
 * thread, using the requested global brightness as alpha.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations.Microphones;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Lights;
using Avalonia.Media.Imaging;
using Avalonia.Controls;
using BELDATIX.Platform.Services.Audio;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Previews.Devices;

public partial class SoloCast2ProAudioPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Both the volume handler and UpdateMuteState filter endpoints by this fixed product id.
    /// </summary>
    private const ushort AUDIO_DECIVE_PID = 712;

    /// <summary>
    /// Serves as the light engine key, the brightness request token and the input to the
    /// virtual-device check.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;
    
    [ObservableProperty]
    private bool _inputMuted;
    
    private readonly IAudioService _audioService;
    
    [ObservableProperty]
    private LightsPreviewConfig? _previewConfig;

    private readonly LightEngineManager _lightEngineManager;

    public SoloCast2ProAudioPreviewViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        // When the model is built through Create, the initializer has not run yet, so BaseId is
        // still 0 here. OnActivated reads the state again once BaseId is set.
        UpdateMuteState();
    }

    /// <summary>
    /// Unlike the volume change, only input endpoints affect InputMuted here. Only endpoints with
    /// the fixed product id count, and virtual devices keep their last known state.
    /// </summary>
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        if (endpoint.Type == AudioEndpointType.Input && endpoint.ProductId == AUDIO_DECIVE_PID && !CommonUtils.IsVirtualDevice(BaseId))
        {
            InputMuted = muted;
        }
    }
    
    private void AudioServiceOnEndpointsChanged()
    {
        // A changed endpoint list may add or drop the device's input, so the state is re-read in
        // full.
        UpdateMuteState();
    }
    
    protected override void OnActivated()
    {
        base.OnActivated();
        // Unregistration in OnDeactivated uses the same BaseId and method, so the two pair up only
        // if BaseId stays unchanged meanwhile.
        _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        // Catches up on changes made while inactive, because the handlers were unsubscribed then.
        UpdateMuteState();
    }
    
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
    }
    
    private void UpdateMuteState()
    {
        // A virtual device keeps its last InputMuted value.
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }
        
        // Several input endpoints may match, and the last one that reports a state wins.
        var endpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == AUDIO_DECIVE_PID);
        foreach (var endpoint in endpoints)
        {
            if (endpoint.Type == AudioEndpointType.Input)
            {
                if (endpoint.Id == null)
                {
                    // An input endpoint without an id stops the scan, so later endpoints are
                    // skipped.
                    return;
                }

                var muteState = _audioService.GetMuteState(endpoint.Id);
                if (muteState.HasValue)
                {
                    InputMuted = muteState.Value;
                }
            }
        }
    }
    
    private void RefreshLayouts(byte[] frameBuffer)
    {
        var globalBrightnessResponse = WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(new RequestGlobalBrightnessMessage(), BaseId);
        // Without a reply, the preview uses full brightness.
        var globalBrightness = globalBrightnessResponse.HasReceivedResponse ? globalBrightnessResponse.Response : 100;

        // An empty buffer or a missing config leaves the keys unchanged.
        if (frameBuffer.Length > 0 && PreviewConfig is not null)
        {
            var frames = CommonUtils.ConvertFrames(frameBuffer);
            var keyLayouts = PreviewConfig.KeyLayouts;

            // Frames arrive off the UI thread, while the key colours are bound to the view.
            CommonUtils.RunOnUIThread(() =>
            {
                foreach (var keyElement in keyLayouts)
                {
                    // A key that lacks a light key code, or a colour at its position in this
                    // frame, keeps its previous fill.
                    if (keyElement.Context is LightKeyCode lightKeyCode && frames.TryGetValue(lightKeyCode.Position, out var color))
                    {
                        // The percent maps to alpha: 100 gives 255, and 50 gives 127.5, which
                        // Math.Round takes to 128.
                        var opacity = (byte)Math.Round(255d * globalBrightness / 100d);
                        keyElement.FillColor = new Color(opacity, color.R, color.G, color.B);
                    }
                }
            });
        }
    }

    public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var image = deviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(skuColor);
        // The freshly loaded image is discarded when there is no config.
        if (PreviewConfig is null)
        {
            return;
        }
        PreviewConfig.Image = image;
    }

    public static SoloCast2ProAudioPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var configuration = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
        var lightLayout = configuration.GetAudioLightLayout();
        var bitmap = configuration.GetAudioLayoutImage(deviceInfo.SKUColor);
        var previewConfig = new LightsPreviewConfig
        {
            Image = bitmap,
            KeyLayouts = lightLayout,
            EditedMode = false,
            EnableBlurKeys = configuration.EnableBlurKeys,
        };
        
        // The initializer sets BaseId and PreviewConfig after the constructor has already queried
        // the mute state.
        return new SoloCast2ProAudioPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = previewConfig,
        };
    }
}
