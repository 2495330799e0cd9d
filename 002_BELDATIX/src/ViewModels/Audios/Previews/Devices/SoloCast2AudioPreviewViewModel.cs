/*
 * Shows a preview image for one device and tracks whether its input endpoint is muted. Create
 * stores the device information in a static field that every instance reads. It then sets BaseId,
 * the preview config and the mute indicator brush on a new instance. While active, the instance
 * listens to the audio service. Volume events set InputMuted directly, and endpoint list changes
 * trigger a full re-read of the mute state.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using Avalonia.Media.Imaging;
using Avalonia.Controls;
using BELDATIX.Platform.Services.Audio;
using BELDATIX.Commons;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Previews.Devices;

public partial class SoloCast2AudioPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// This field is static, so the most recent Create call decides which product id every instance
    /// matches against.
    /// </summary>
    private static DeviceInformation _devieInfo;
    /// <summary>
    /// It is looked up once in the constructor and used for both event subscription and mute
    /// queries.
    /// </summary>
    private readonly IAudioService? _audioService;

    [ObservableProperty]
    private ulong _baseId;
    
    [ObservableProperty]
    private LightsPreviewConfig? _previewConfig;
    
    [ObservableProperty]
    private bool _inputMuted;
    
    [ObservableProperty]
    private Brush _muteIndicatorBrush;

    public SoloCast2AudioPreviewViewModel()
    {
        _audioService = AppLocator.Current.GetService<IAudioService>();
    }
    
    protected override void OnActivated()
    {
        base.OnActivated();
        // Volume events replace InputMuted only for input endpoints of this device's product.
        _audioService.OnEndpointVolumeChanged += AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged += AudioServiceOnEndpointsChanged;
        // Reads the current state right away, so InputMuted is correct before any event arrives.
        UpdateEnpointMuteState();
    }
    
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _audioService.OnEndpointVolumeChanged -= AudioServiceOnEndpointVolumeChanged;
        _audioService.OnEndpointsChanged -= AudioServiceOnEndpointsChanged;
    }
    
    private void AudioServiceOnEndpointVolumeChanged(AudioEndpoint endpoint, bool muted, int volume, bool triggerBySystem)
    {
        // The null-conditional yields null while _devieInfo is unset, so no endpoint matches then.
        if (endpoint.Type != AudioEndpointType.Input || endpoint.ProductId != _devieInfo?.PID)
        {
            return;
        }
        InputMuted = muted;
    }
    
    private void AudioServiceOnEndpointsChanged()
    {
        UpdateEnpointMuteState();
    }
    
    private void UpdateEnpointMuteState()
    {
        // A virtual device keeps whatever InputMuted already holds.
        if (CommonUtils.IsVirtualDevice(BaseId))
        {
            return;
        }
        
        // When several input endpoints match, the last one that reports a state sets InputMuted.
        var endpoints = _audioService.GetAudioEndpoints().FindAll(x => x.ProductId == _devieInfo?.PID);
        foreach (var endpoint in endpoints)
        {
            if (endpoint.Type == AudioEndpointType.Input)
            {
                if (endpoint.Id == null)
                {
                    // An input endpoint without an id ends the whole scan, so endpoints after it
                    // are not read.
                    return;
                }

                var muteState = _audioService.GetMuteState(endpoint.Id);
                // A null mute state leaves InputMuted unchanged.
                if (muteState.HasValue)
                {
                    InputMuted = muteState.Value;
                }
            }
        }
    }
    
    public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var image = deviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(skuColor);
        if (PreviewConfig is null)
        {
            return;
        }
        PreviewConfig.Image = image;
    }

    public static SoloCast2AudioPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        _devieInfo = deviceInfo;
        var configuration = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
        var lightLayout = configuration.GetAudioLightLayout();
        var bitmap = configuration.GetAudioLayoutImage(deviceInfo.SKUColor);
        // The mute indicator colour follows the SKU colour chosen for the device.
        var muteIndicatorBrush = new SolidColorBrush(configuration.GetMuteIndicatorColor(deviceInfo.SKUColor));
        var previewConfig = new LightsPreviewConfig
        {
            Image = bitmap,
            KeyLayouts = lightLayout,
            EditedMode = false,
            EnableBlurKeys = configuration.EnableBlurKeys,
        };
        
        return new SoloCast2AudioPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = previewConfig,
            MuteIndicatorBrush = muteIndicatorBrush,
        };
    }
}
