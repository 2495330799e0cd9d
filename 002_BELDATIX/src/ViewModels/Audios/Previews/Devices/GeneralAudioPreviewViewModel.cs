/*
 * Shows a generic audio device preview whose key colours follow frames from the light engine.
 * Create reads layouts and image from the device's audio configuration and sets BaseId.
 * OnActivated subscribes RefreshLayouts under that BaseId and OnDeactivated removes it.
 * UpdatePreviewImage swaps only the picture when the colour variant changes.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using Splat;
using System;
using System.Runtime.CompilerServices;
using BELDATIX.Common.Device;
using BELDATIX.Messages.Lights;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Previews.Devices
{
    public partial class GeneralAudioPreviewViewModel : PreviewViewModelBase
    {
        /// <summary>
        /// Key for the frame handler registration and the brightness request, read when the view
        /// model activates.
        /// </summary>
        [ObservableProperty] private ulong _baseId;
        [ObservableProperty] private LightsPreviewConfig _previewConfig;
        private readonly LightEngineManager _lightEngineManager;
        
        public GeneralAudioPreviewViewModel()
        {
            // Designer only: a sample image with no key layouts, so RefreshLayouts has nothing to
            // recolour there.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                var audioConfig = new Cloud3SWirelessConfiguration(CommunicationHub.Products.CloudIIISWireless);
                var audioBitmap = audioConfig.GetAudioLayoutImage(CommunicationHub.SKUColor.Unknown);
                PreviewConfig = new LightsPreviewConfig
                {
                    Image          = audioBitmap,
                    KeyLayouts     = [],
                    EditedMode     = false,
                    EnableBlurKeys = false
                };
            }

            _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        }
        
        protected override void OnActivated()
        {
            base.OnActivated();
            // Paired with UnregisterFrameHandler in OnDeactivated, which passes the same BaseId
            // and method.
            _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
        }
        
        /// <summary>
        /// Frames are applied on the UI thread. Each key's alpha is brightness scaled from 0
        /// to 100 onto 0 to 255, for example 40 gives 102, while RGB comes straight from the frame.
        /// </summary>
        private void RefreshLayouts(byte[] frameBuffer)
        {
            var brightnessMsg = WeakReferenceMessenger.Default
                                                      .Send<RequestGlobalBrightnessMessage, ulong>(
                                                           new RequestGlobalBrightnessMessage(), BaseId);
            // A missing reply counts as full brightness. The request is sent before the
            // empty-buffer check, so every frame triggers one, empty or not.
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
            // Taken from PreviewConfig before handing off to the UI thread, so the callback works
            // on this list even if PreviewConfig is later replaced.
            var keyLayouts = PreviewConfig.KeyLayouts;

            CommonUtils.RunOnUIThread(() =>
            {
                foreach (var light in keyLayouts)
                {
                    if (light.Context is not Common.Lights.LightKeyCode context)
                    {
                        continue;
                    }

                    // Positions absent from the converted frame leave that key's colour untouched,
                    // so frames need not cover every key.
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
            var bitmap = deviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(skuColor);
            // Null-conditional assignment: with no PreviewConfig the new image is dropped.
            PreviewConfig?.Image = bitmap;
        }
        
        public static GeneralAudioPreviewViewModel Create(DeviceInformation deviceInfo)
        {
            var audioConfig = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
            // Both layout and image come from the audio configuration, and the image follows the
            // device's SKU colour.
            var keyLayouts = audioConfig.GetAudioLightLayout();
            var bitmap     = audioConfig.GetAudioLayoutImage(deviceInfo.SKUColor);

            var previewConfig = new LightsPreviewConfig
            {
                Image          = bitmap,
                KeyLayouts     = keyLayouts,
                EditedMode     = false,
                EnableBlurKeys = audioConfig.EnableBlurKeys
            };

            // The constructor runs first, so in design mode these values replace its sample
            // config.
            return new GeneralAudioPreviewViewModel
            {
                BaseId        = deviceInfo.BaseId,
                PreviewConfig = previewConfig
            };
        }
    }
}
