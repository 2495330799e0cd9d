/*
 * Drives a device's lighting preview: Create builds a LightsPreviewConfig from the device's light
 * configuration, and while active the view model answers preview-config requests tagged with
 * BaseId and receives raw light frames for that same id. Each frame is converted to per-position
 * colours and painted onto the matching key layouts, with alpha taken from the global brightness.
 * UpdatePreviewImage swaps only the background image when the colour variant changes. Registration
 * in OnActivated and removal in OnDeactivated both key on BaseId, so BaseId must be set before
 * activation and kept unchanged until deactivation.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Media;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages.Lights;
using BELDATIX.Platform.Services.Gamepad;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Settings.ClutchTachi;

internal partial class SettingsPreviewViewModel : PreviewViewModelBase
{
    #region Definitions
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private LightsPreviewConfig _previewConfig;
    #endregion

    #region Initializations
    /// <summary>
    /// Fallback layout of a 32-pixel row, a star row and a 360-pixel row; Create replaces it with
    /// the device configuration's own rows.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<RowDefinition> _previewRowDefinitions = [
        new RowDefinition(new GridLength(32, GridUnitType.Pixel)),
        new RowDefinition(new GridLength(1, GridUnitType.Star)),
        new RowDefinition(new GridLength(360, GridUnitType.Pixel))];

    public SettingsPreviewViewModel()
    {
        
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // BaseId is the messenger token, so only senders using the same device id get this preview
        // config as their reply.
        WeakReferenceMessenger.Default.Register<LightPreviewConfigMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            msg.Reply(PreviewConfig);
        });
        var sendLightFrameService =
            AppLocator.Current.GetService<IGIPService>();

        sendLightFrameService?.RegisterFrameHandler(
                BaseId,
                RefreshLayouts);

        // Reset on every activation, so a reused instance never reopens in edit mode.
        if (PreviewConfig != null)
            PreviewConfig.EditedMode = false;
    }
    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        WeakReferenceMessenger.Default.Unregister<LightPreviewConfigMessage, ulong>(this, BaseId);
        var sendLightFrameService =
            AppLocator.Current.GetService<IGIPService>();

        sendLightFrameService?.UnregisterFrameHandler(
                BaseId,
                RefreshLayouts);
    }

    private void RefreshLayouts(byte[] responseBuffers)
    {
        var globalResponse = WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(new(), BaseId);
        // Without a brightness reply the colours are drawn fully opaque, as if brightness were
        // 100.
        int globalBrightness = globalResponse.HasReceivedResponse ? globalResponse.Response : 100;

        if (responseBuffers.Length == 0 || PreviewConfig is null)
            return;

        var sendDic = CommonUtils.ConvertFrames(responseBuffers);

        foreach (var keyLayout in PreviewConfig.KeyLayouts)
        {
            // Keys without a LightKeyCode context, or whose position is absent from the frame,
            // keep their previous fill.
            if (keyLayout.Context is LightKeyCode code && sendDic.TryGetValue(code.Position, out var c))
            {
                // Brightness percent becomes alpha: 100 gives 255, and 50 gives 127.5, which
                // Math.Round takes to the even value 128.
                byte fixedAlpha = (byte)Math.Round(255.0 * globalBrightness / 100.0);
                keyLayout.FillColor = new Color(fixedAlpha, c.R, c.G, c.B);
            }
        }
    }
    #endregion

    #region Methods
    public override void UpdatePreviewImage(
        SKUColor skuColor,
        DeviceInformation deviceInfo)
    {
        // The image is resolved from the device's country code and the passed colour, not from
        // deviceInfo.SKUColor.
        var image = deviceInfo.DeviceModel.GetDeviceLightConfiguration().GetLightLayoutImage(deviceInfo.CountryCode, skuColor);

        if (PreviewConfig is null)
            return;

        PreviewConfig.Image = image;
    }

    internal static SettingsPreviewViewModel Create(
        DeviceInformation deviceInfo)
    {
        var lightConfiguration = deviceInfo.DeviceModel.GetDeviceLightConfiguration();
        var lightKeyLayout = lightConfiguration.GetLightKeyLayout(deviceInfo.CountryCode);
        var image = lightConfiguration.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);

        var PreviewConfig = new LightsPreviewConfig()
        {
            Image = image,
            KeyLayouts = lightKeyLayout,
            EditedMode = false,
            EnableBlurKeys = lightConfiguration.EnableBlurKeys
        };

        return new SettingsPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = PreviewConfig,
            PreviewRowDefinitions = lightConfiguration.PreviewRowDefinitions,
        };
    }
    #endregion
}
