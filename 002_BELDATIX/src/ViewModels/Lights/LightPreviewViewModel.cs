/*
 * Shows a device's key layout image and recolours each key from live light frames. While active,
 * it answers LightPreviewConfigMessage on its BaseId channel with PreviewConfig, which is how
 * LightEffectLibViewModel.Create gets the key layout. It also receives frames from
 * LightEngineManager through RefreshLayouts. Create builds the config from the device's light
 * configuration, and UpdatePreviewImage swaps only the image for a given SKU colour.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Keyboards;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Lights;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Lights;

public partial class LightPreviewViewModel : PreviewViewModelBase
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private LightsPreviewConfig _previewConfig;

    private readonly LightEngineManager _lightEngineManager;

    /// <summary>
    /// Default rows of 32 pixels, the remaining space and 360 pixels; Create replaces them with the
    /// rows from the device's light configuration.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<RowDefinition> _previewRowDefinitions = new ObservableCollection<RowDefinition>
    {
        new RowDefinition(new GridLength(32, GridUnitType.Pixel)),
        new RowDefinition(new GridLength(1, GridUnitType.Star)),
        new RowDefinition(new GridLength(360, GridUnitType.Pixel))
    };

    public LightPreviewViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            var countryCode = CommunicationHub.CountryCode.KEY_104_TW;
            var skuColor = CommunicationHub.SKUColor.WhiteWhite;

            var pairConfig = new AlloyRiseConfiguration();
            PreviewConfig = new LightsPreviewConfig
            {
                Image = pairConfig.GetLightLayoutImage(countryCode, skuColor),
                KeyLayouts = pairConfig.GetLightKeyLayout(countryCode),
                EditedMode = false
            };
        }

        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    /// <summary>
    /// The registration and the frame handler are keyed by the current BaseId, and OnDeactivated
    /// removes them by the same value, so BaseId must be set before activation and left unchanged
    /// until deactivation.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();
        WeakReferenceMessenger.Default.Register<LightPreviewConfigMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            msg.Reply(PreviewConfig);
        });
        _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);

        // Each activation returns the preview to non-edit mode.
        if (PreviewConfig is not null)
            PreviewConfig.EditedMode = false;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        WeakReferenceMessenger.Default.Unregister<LightPreviewConfigMessage, ulong>(this, BaseId);
        _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
    }

    private void RefreshLayouts(byte[] responseBuffers)
    {
        // Brightness is asked for on every frame; with no responder it falls back to 100, which
        // gives full opacity.
        var getBrightness = WeakReferenceMessenger.Default.Send(new RequestGlobalBrightnessMessage(), BaseId);
        int brightness = getBrightness.HasReceivedResponse ? getBrightness.Response : 100;

        if (responseBuffers.Length > 0 && PreviewConfig is not null)
        {
            var colorFrames = CommonUtils.ConvertFrames(responseBuffers);
            foreach (var element in PreviewConfig.KeyLayouts)
            {
                // Layout elements without a LightKeyCode context, and positions the frame has no
                // colour for, keep their previous fill.
                if (element.Context is not BELDATIX.Common.Lights.LightKeyCode lightKeyCode) continue;

                if (colorFrames.TryGetValue(lightKeyCode.Position, out var newColor))
                {
                    // Brightness scales alpha only: 100 gives 255, and 50 gives 127.5, which
                    // rounds to even as 128; the RGB channels are copied unchanged.
                    byte alpha = (byte)Math.Round(0xFF * brightness / 100.0);
                    element.FillColor = new Avalonia.Media.Color(alpha, newColor.R, newColor.G, newColor.B);
                }
            }
        }
    }

    public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var imageHolder = deviceInfo.DeviceModel
            .GetDeviceLightConfiguration()
            .GetLightLayoutImage(deviceInfo.CountryCode, skuColor);

        // Nothing happens if PreviewConfig is null, and the key layout stays as it was.
        PreviewConfig?.Image = imageHolder;
    }

    public static LightPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var lightConfig = deviceInfo.DeviceModel.GetDeviceLightConfiguration();

        var keyLayouts = lightConfig.GetLightKeyLayout(deviceInfo.CountryCode);
        var imageHolder = lightConfig.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);

        // Unlike the design-time config, this one takes EnableBlurKeys from the light
        // configuration.
        var previewConfig = new LightsPreviewConfig
        {
            Image = imageHolder,
            KeyLayouts = keyLayouts,
            EditedMode = false,
            EnableBlurKeys = lightConfig.EnableBlurKeys
        };

        return new LightPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = previewConfig,
            PreviewRowDefinitions = lightConfig.PreviewRowDefinitions
        };
    }
}
