/*
 * Drives a headset preview whose keys are recoloured either from lighting frames or from a
 * hardware equalizer indicator. Create builds the preview from device information. OnActivated
 * subscribes RefreshLayouts to the light engine and the indicator handler to the messenger, both
 * keyed by BaseId, and OnDeactivated removes both. The indicator handler only stores two fields,
 * and RefreshLayouts reads them to choose between painting the active equalizer band and copying
 * frame colours. Both the writes and the reads are handed to CommonUtils.RunOnUIThread.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Audios.Devices;
using BELDATIX.Messages.Lights;
using Splat;
using System;
using System.Runtime.CompilerServices;

namespace BELDATIX.ViewModels.Audios.Previews.Devices
{
    public partial class CloudAlpha2WirelessAudioPreviewViewModel : PreviewViewModelBase
    {
        /// <summary>
        /// Token for both subscriptions and for the brightness request, read when the view model
        /// activates.
        /// </summary>
        [ObservableProperty] private ulong _baseId;
        [ObservableProperty] private Bitmap _audioImageSource;
        [ObservableProperty] private LightsPreviewConfig _previewConfig;
        [ObservableProperty] private bool _isShowDeck = true;

        /// <summary>
        /// Set only by the indicator message handler. While the flag is true and the index is
        /// non-zero, RefreshLayouts ignores frames and lights one band of seven keys, and index 0
        /// means no band.
        /// </summary>
        private bool _isRunningEqualizerIndicator;
        private int _activatedEqualizerIndex;
        private readonly LightEngineManager _lightEngineManager;
        
        public CloudAlpha2WirelessAudioPreviewViewModel()
        {
            // Designer-only branch that fills the bindings with a fixed sample device so the view
            // renders without real device information.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                BaseId = 0x770124;
                var countryCode = CommunicationHub.CountryCode.KEY_104_US;
                var skuColor = CommunicationHub.SKUColor.Unknown;
                var audioConfig = new CloudAlpha2WirelessConfiguration();
                PreviewConfig = new LightsPreviewConfig
                {
                    Image = audioConfig.GetLightLayoutImage(countryCode, skuColor),
                    KeyLayouts = audioConfig.GetLightKeyLayout(countryCode),
                    EditedMode = false,
                    EnableBlurKeys = audioConfig.EnableBlurKeys
                };
                AudioImageSource = audioConfig.GetAudioLayoutImage(skuColor);
            }

            _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The BaseId token limits delivery to indicator messages sent for this device, and
            // Unregister in OnDeactivated drops every token for this message type at once.
            WeakReferenceMessenger.Default.Register<Alpha2HardwareEqualizerIndicatorMessage, ulong>(this, BaseId,
                OnReceivedAlpha2HardwareEqualizerIndicatorMessage);
            _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            WeakReferenceMessenger.Default.Unregister<Alpha2HardwareEqualizerIndicatorMessage>(this);
            _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
        }

        private void RefreshLayouts(byte[] frameBuffer)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Indicator mode: frameBuffer is ignored and the band chosen by
                // _activatedEqualizerIndex is painted across the key layout.
                if (_isRunningEqualizerIndicator && _activatedEqualizerIndex != 0)
                {
                    if (PreviewConfig == null)
                    {
                        return;
                    }

                    // Bands are seven keys wide and the index is 1-based, so index 1 covers keys 0
                    // to 6 and index 3 covers 14 to 20. Every key outside the band is set to
                    // opaque black.
                    var firstIndex = (_activatedEqualizerIndex - 1) * 7;
                    var lastIndex  = (_activatedEqualizerIndex - 1) * 7 + 6;
                    for (var i = 0; i < PreviewConfig.KeyLayouts.Count; i++)
                    {
                        if (i >= firstIndex && i <= lastIndex)
                        {
                            PreviewConfig.KeyLayouts[i].FillColor = new Color(255, 247, 173, 0);
                        }
                        else
                        {
                            PreviewConfig.KeyLayouts[i].FillColor = new Color(255, 0, 0, 0);
                        }
                    }
                }
                else
                {
                    // Frame mode. The brightness request is sent before the empty-buffer check, so
                    // it goes out for every frame. With no reply, brightness counts as 100, giving
                    // full alpha.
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

                    // Keys whose Context is not a LightKeyCode, or whose position has no entry in
                    // the frame map, keep their previous colour.
                    foreach (var light in PreviewConfig.KeyLayouts)
                    {
                        if (light.Context is not Common.Lights.LightKeyCode context)
                        {
                            continue;
                        }

                        if (!frames.TryGetValue(context.Position, out var renderColor))
                        {
                            continue;
                        }

                        // Brightness scales only alpha while RGB comes straight from the frame: 50
                        // gives 127.5, which Math.Round takes to 128.
                        var a = (byte)Math.Round(255.0 * brightness / 100.0);
                        light.FillColor = new Color(a, renderColor.R, renderColor.G, renderColor.B);
                    }
                }
            });
        }

        private void OnReceivedAlpha2HardwareEqualizerIndicatorMessage(object recipient,
                                                                       Alpha2HardwareEqualizerIndicatorMessage message)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // Stored without repainting, so the new indicator state shows only when the next
                // frame reaches RefreshLayouts.
                _isRunningEqualizerIndicator = message.IsRunningEqualizerIndicator;
                _activatedEqualizerIndex     = message.ActivatedEqualizerIndex;
            });
        }
        
        public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, Common.Device.DeviceInformation deviceInfo)
        {
            // Both images are replaced, the light image chosen by country code and colour. Key
            // layouts stay as they were, and a null PreviewConfig skips the light image.
            AudioImageSource = deviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(skuColor);
            var bitmap = deviceInfo.DeviceModel.GetDeviceLightConfiguration().GetLightLayoutImage(deviceInfo.CountryCode, skuColor);
            PreviewConfig?.Image = bitmap;
        }
        public static CloudAlpha2WirelessAudioPreviewViewModel Create(Common.Device.DeviceInformation deviceInformation)
        {
            // Key layouts come from the light configuration per country code, while EnableBlurKeys
            // is taken from the audio configuration.
            var lightConfig = deviceInformation.DeviceModel.GetDeviceLightConfiguration();
            var keyLayouts  = lightConfig.GetLightKeyLayout(deviceInformation.CountryCode);
            var bitmap      = lightConfig.GetLightLayoutImage(deviceInformation.CountryCode, deviceInformation.SKUColor);
            var audioConfig = deviceInformation.DeviceModel.GetDeviceAudioConfiguration();
            var bitmap2     = audioConfig.GetAudioLayoutImage(deviceInformation.SKUColor);

            var previewConfig = new LightsPreviewConfig
            {
                Image          = bitmap,
                KeyLayouts     = keyLayouts,
                EditedMode     = false,
                EnableBlurKeys = audioConfig.EnableBlurKeys
            };

            // The constructor runs first, so in design mode these values replace its sample ones.
            return new CloudAlpha2WirelessAudioPreviewViewModel
            {
                BaseId          = deviceInformation.BaseId,
                PreviewConfig   = previewConfig,
                AudioImageSource    = bitmap2,
            };
        }
    }
}
