/*
 * Drives a live lighting preview for one device, identified by BaseId. Create builds the preview
 * config from the device's light configuration: the layout image and the key layouts. On
 * activation it publishes a preset status to the shell and registers RefreshLayouts as the gamepad
 * service's frame handler. Deactivation clears that status and unregisters the handler. Each frame
 * buffer becomes a position-to-color map, and every key whose position is in it is recolored, with
 * opacity taken from the global brightness requested over the messenger. UpdatePreviewImage swaps
 * only the image and leaves the key layouts in place.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Controls.Previews;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Messages.Lights;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.DeviceSpecific.ClutchTachi;
using Color = Avalonia.Media.Color;
using Point = Avalonia.Point;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Lights.ClutchTachi;

public partial class LightPreviewViewModel : PreviewViewModelBase
{
    /// <summary>
    /// Key for the gamepad service and messenger calls, so it must be set before activation because
    /// OnActivated reads it.
    /// </summary>
    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private LightsPreviewConfig _previewConfig;

    [ObservableProperty] private PresetStatusViewModel _presetStatus;

    /// <summary>
    /// Default rows for the preview grid; Create replaces them with the device configuration's
    /// rows.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<RowDefinition> _previewRowDefinitions = new()
    {
        new RowDefinition(new GridLength(32, GridUnitType.Pixel)),
        new RowDefinition(new GridLength(1, GridUnitType.Star)),
        new RowDefinition(new GridLength(360, GridUnitType.Pixel))
    };

    public LightPreviewViewModel()
    {
        // Sample data for the designer only; at runtime PreviewConfig stays null until Create sets
        // it.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            var config = new ClutchTachiConfiguration();
            PreviewConfig = new LightsPreviewConfig()
            {
                Image = config.GetLightLayoutImage(default(CommunicationHub.CountryCode), default(CommunicationHub.SKUColor)),
                KeyLayouts = config.GetLightKeyLayout(default(CommunicationHub.CountryCode)),
                EditedMode = false
            };
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // If no service is registered, the profile is null, no preset text is set and no frame
        // handler is registered.
        var giPService = Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Gamepad.IGIPService>();

        var deviceProfile = giPService?.GetCurrentDeviceProfile(BaseId);
        // The status view model is created once and reused across activations, so without a
        // profile it keeps its earlier text.
        if (PresetStatus == null)
        {
            PresetStatus = new PresetStatusViewModel()
            {
                BaseId = BaseId
            };
        }

        if (deviceProfile != null)
        {
            PresetStatus.Text = $"PRESET {deviceProfile.ProfileId}";
        }

        // The shell shows this status while the preview is active; the empty message sent on
        // deactivation removes it.
        WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage() { ViewModel = PresetStatus });

        Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Gamepad.IGIPService>()
            ?.RegisterFrameHandler(BaseId, RefreshLayouts);
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage());

        // The same method group as in registration must be passed here for the handler to be found
        // and removed.
        Splat.AppLocator.Current.GetService<BELDATIX.Platform.Services.Gamepad.IGIPService>()
            ?.UnregisterFrameHandler(BaseId, RefreshLayouts);
    }

    private void RefreshLayouts(byte[] responseBuffers)
    {
        // The request goes out on the BaseId channel; if nothing replies, brightness falls back to
        // 100, which is full opacity.
        var brightness = WeakReferenceMessenger.Default
            .Send<RequestGlobalBrightnessMessage, ulong>(new RequestGlobalBrightnessMessage(), BaseId);

        var currentBrightness = brightness.HasReceivedResponse ? brightness.Response : 100;

        // Empty frames or a missing config change nothing, though the brightness request above has
        // already been sent.
        if (responseBuffers.Length == 0 || PreviewConfig == null)
        {
            return;
        }

        var frames = CommonUtils.ConvertFrames(responseBuffers);

        foreach (var light in PreviewConfig.KeyLayouts)
        {
            var lightPoint = (light.Context as LightKeyCode)?.Position;
            // Keys without a LightKeyCode context, or whose position is not in this frame, keep
            // their previous fill.
            if (lightPoint != null && frames.TryGetValue((Point)lightPoint, out var value))
            {
                // Brightness becomes the alpha channel, not an RGB scale: 50 gives 255 × 50 / 100
                // = 127.5, which Math.Round turns into 128.
                var brightnessOpacity = (byte)Math.Round(255d * currentBrightness / 100);
                light.FillColor = new Color(brightnessOpacity, value.R, value.G, value.B);
            }
        }
    }

    public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor,
        BELDATIX.Common.Device.DeviceInformation deviceInfo)
    {
        // The image is chosen by the device's country code and the SKU color passed in, not the
        // one stored in deviceInfo.
        var bitmap = deviceInfo.DeviceModel.GetDeviceLightConfiguration()
            .GetLightLayoutImage(deviceInfo.CountryCode, skuColor);
        // Without a config, for example if Create was never used, the loaded bitmap is discarded.
        if (PreviewConfig != null)
        {
            PreviewConfig.Image = bitmap;
        }
    }

    public static LightPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var config = deviceInfo.DeviceModel.GetDeviceLightConfiguration();
        // The key layout depends only on the country code, while the image also depends on the SKU
        // color.
        var keyLayout = config.GetLightKeyLayout(deviceInfo.CountryCode);
        var bitmap = config.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);

        var lightsPreviewConfig = new LightsPreviewConfig()
        {
            Image = bitmap,
            KeyLayouts = keyLayout,
            EditedMode = false,
            EnableBlurKeys = config.EnableBlurKeys
        };

        return new LightPreviewViewModel()
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = lightsPreviewConfig,
            PreviewRowDefinitions = config.PreviewRowDefinitions
        };
    }
}
