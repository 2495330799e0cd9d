/*
 * Shows a preview whose key colours follow lighting frames and which tracks the mute state of
 * capture endpoints matching AUDIO_DECIVE_PID. Create builds the preview from the audio
 * configuration and sets BaseId. OnActivated registers RefreshLayouts with the light engine and
 * subscribes to the audio service's volume and endpoint events, and OnDeactivated undoes all
 * three. InputMuted is set by full queries in UpdateMuteState and by single volume-change events
 * in between.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Common.Device;
using BELDATIX.Messages.Lights;
using Serilog;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Previews.Devices;

public partial class FlipCastAudioPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Compared with the ProductId of each audio endpoint to pick out this device's endpoints.
    /// </summary>
    private const ushort AUDIO_DECIVE_PID = 0x09C0;
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private bool _inputMuted;
    private readonly IAudioService _audioService;
    [ObservableProperty] private LightsPreviewConfig _previewConfig;
    private readonly LightEngineManager _lightEngineManager;

    public FlipCastAudioPreviewViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        // BaseId still holds its default here, since Create assigns it afterwards. OnActivated
        // repeats the query with the assigned value.
        UpdateMuteState();
    }
    
    /// <summary>
    /// Only capture endpoints with this device's product id affect InputMuted, and virtual devices
    /// keep their last known state.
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
        // The endpoint set changed, so the mute state is read again in full rather than waiting
        // for a volume event.
        UpdateMuteState();
    }
    
    protected override void OnActivated()
    {
        base.OnActivated();
        _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged      += AudioServiceOnEndpointsChanged;
        // Queried on activation because mute changes made while the handlers were unsubscribed
        // were not observed.
        UpdateMuteState();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged      -= AudioServiceOnEndpointsChanged;
    }

    private void UpdateMuteState()
    {
        // The same virtual-device rule as the volume handler, applied to the full query.
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }
        
        var audioEndpoints = _audioService
                            .GetAudioEndpoints()
                            .FindAll(x => x.ProductId is AUDIO_DECIVE_PID);
        foreach (var item in audioEndpoints)
        {
            if (item.Type != AudioEndpointType.Input)
            {
                continue;
            }

            // An input endpoint without an Id ends the whole scan, so later matching endpoints are
            // not read. With several input endpoints, each readable state overwrites the previous
            // one and the last wins. A null mute state leaves InputMuted unchanged.
            if (item.Id == null)
            {
                return;
            }

            var muted = _audioService.GetMuteState(item.Id);
            if (muted.HasValue)
            {
                InputMuted = muted.Value;
            }
        }
    }

    /// <summary>
    /// Key colours are applied on the UI thread. Brightness 100 maps to alpha
    /// 255, and a missing reply counts as 100.
    /// </summary>
    private void RefreshLayouts(byte[] frameBuffer)
    {
        // Brightness is requested and the frame converted on the calling thread, and only the
        // colour assignment loop is posted to the UI thread.
        var brightnessMsg = WeakReferenceMessenger.Default
                                                  .Send<RequestGlobalBrightnessMessage, ulong>(
                                                       new RequestGlobalBrightnessMessage(), BaseId);
        var brightness = brightnessMsg.HasReceivedResponse ? brightnessMsg.Response : 100;
        if (frameBuffer.Length == 0)
        {
            return;
        }

        if (PreviewConfig == null)
        {
            return;
        }

        var frames = CommonUtils.ConvertFrames(frameBuffer);
        // Captured before posting, so the posted loop paints this layout even if PreviewConfig is
        // replaced before it runs.
        var keyLayouts = PreviewConfig.KeyLayouts;

        Dispatcher.UIThread.Post(() =>
        {
            foreach (var light in keyLayouts)
            {
                if (light.Context is not Common.Lights.LightKeyCode context)
                {
                    continue;
                }

                // Keys without a LightKeyCode context or without a frame entry keep their previous
                // colour.
                if (!frames.TryGetValue(context.Position, out var renderColor))
                {
                    continue;
                }

                var a = (byte)Math.Round(255.0 * brightness / 100.0);
                light.FillColor = new Color(a, renderColor.R, renderColor.G, renderColor.B);
            }
        });
    }
    
    public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, DeviceInformation deviceInfo)
    {
        // Only the audio image changes and key layouts stay. With a null PreviewConfig the fetched
        // bitmap is not assigned.
        var bitmap = deviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(skuColor);
        PreviewConfig?.Image = bitmap;
    }
    
    public static FlipCastAudioPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var audioConfig = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
        // Key layouts come from the audio configuration, not from a per-country light layout.
        var keyLayouts = audioConfig.GetAudioLightLayout();
        var bitmap     = audioConfig.GetAudioLayoutImage(deviceInfo.SKUColor);

        var previewConfig = new LightsPreviewConfig
        {
            Image          = bitmap,
            KeyLayouts     = keyLayouts,
            EditedMode     = false,
            EnableBlurKeys = audioConfig.EnableBlurKeys
        };

        return new FlipCastAudioPreviewViewModel
        {
            BaseId        = deviceInfo.BaseId,
            PreviewConfig = previewConfig
        };
    }
}
