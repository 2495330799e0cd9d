/*
 * Shows a live lighting preview for one device. Create builds the layout image and key shapes from
 * the device's audio configuration. While the view model is active, the light engine pushes frame
 * buffers that recolour each key. Brightness is fetched for each frame from whichever recipient
 * answers the messenger request for this BaseId, and it becomes the alpha channel of every updated
 * key colour.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Configurations.Microphones;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Lights;
using Avalonia.Media.Imaging;
using Avalonia.Controls;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Previews.Devices;

public partial class QuadCast2SAudioPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Serves as the light engine key and as the token for the brightness request.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;
    
    [ObservableProperty]
    private LightsPreviewConfig? _previewConfig;

    private readonly LightEngineManager _lightEngineManager;
    
    public QuadCast2SAudioPreviewViewModel()
    {
        // In the designer, sample data is filled in so the preview renders. When the model is
        // built through Create, its initializer replaces BaseId and PreviewConfig after this
        // constructor runs.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
            var countryCode = CountryCode.KEY_104_US;
            var skuColor = SKUColor.BlackBlack;
            var configuration = new QuadCast2SConfiguration();
            PreviewConfig = new LightsPreviewConfig
            {
                Image = configuration.GetLightLayoutImage(countryCode, skuColor),
                KeyLayouts = configuration.GetLightKeyLayout(countryCode),
                EditedMode = false,
            };
        }
        
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Registration here and removal in OnDeactivated both pass BaseId and this method, so they
        // pair up only if BaseId has not changed in between.
        _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
    }
    
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
    }

    private void RefreshLayouts(byte[] frameBuffer)
    {
        var globalBrightnessResponse = WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(new RequestGlobalBrightnessMessage(), BaseId);
        // With no responder, the preview uses full brightness.
        var globalBrightness = globalBrightnessResponse.HasReceivedResponse ? globalBrightnessResponse.Response : 100;

        // An empty buffer or a missing config leaves every key colour as it was.
        if (frameBuffer.Length > 0 && PreviewConfig is not null)
        {
            var frames = CommonUtils.ConvertFrames(frameBuffer);
            var keyLayouts = PreviewConfig.KeyLayouts;

            // Frames arrive off the UI thread, while the key colours are bound to the view.
            CommonUtils.RunOnUIThread(() =>
            {
                foreach (var keyElement in keyLayouts)
                {
                    // A key without a light key code, or whose position has no entry in this
                    // frame, keeps its previous fill.
                    if (keyElement.Context is LightKeyCode lightKeyCode && frames.TryGetValue(lightKeyCode.Position, out var color))
                    {
                        // The brightness percent maps to alpha: 100 gives 255, and 50 gives 127.5,
                        // which Math.Round takes to 128.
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
        // The image is loaded first but is dropped when no preview config exists.
        if (PreviewConfig is null)
        {
            return;
        }
        PreviewConfig.Image = image;
    }
    
    /// <summary>
    /// The object initializer runs after the parameterless constructor, so its BaseId and
    /// PreviewConfig replace any design-mode values.
    /// </summary>
    public static QuadCast2SAudioPreviewViewModel Create(DeviceInformation deviceInfo)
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
        
        return new QuadCast2SAudioPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = previewConfig,
        };
    }
}
