/*
 * Shows a device's sensor layout image and tints each mapped key from the light frames the light
 * engine sends for it. Layout and image come from the device's sensor configuration rather than
 * its light configuration. While active, it replies to LightPreviewConfigMessage on the BaseId
 * channel with PreviewConfig and has RefreshLayouts registered as LightEngineManager's frame
 * handler for that id.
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

namespace BELDATIX.ViewModels.Sensors;

public partial class SensorPreviewViewModel : PreviewViewModelBase
{
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private LightsPreviewConfig _previewConfig;

    private readonly LightEngineManager _lightEngineManager;

    /// <summary>
    /// Rows of 32 pixels, the leftover space and 360 pixels are only a default; Create substitutes
    /// the sensor configuration's rows.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<RowDefinition> _previewRowDefinitions = new ObservableCollection<RowDefinition>
    {
        new RowDefinition(new GridLength(32, GridUnitType.Pixel)),
        new RowDefinition(new GridLength(1, GridUnitType.Star)),
        new RowDefinition(new GridLength(360, GridUnitType.Pixel))
    };

    public SensorPreviewViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            var countryCode = CommunicationHub.CountryCode.KEY_104_TW;
            var skuColor = CommunicationHub.SKUColor.WhiteWhite;
            var sensorConfig = new AlloyRiseConfiguration();
            PreviewConfig = new LightsPreviewConfig
            {
                Image = sensorConfig.GetLightLayoutImage(countryCode, skuColor),
                KeyLayouts = sensorConfig.GetLightKeyLayout(countryCode),
                EditedMode = false
            };
        }

        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    /// <summary>
    /// Both the message registration and the frame handler use BaseId as their key, and
    /// OnDeactivated removes them with whatever BaseId holds then, so the id has to be fixed before
    /// activation and stay the same while active.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();
        WeakReferenceMessenger.Default.Register<LightPreviewConfigMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            msg.Reply(PreviewConfig);
        });
        _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);

        // Each time the preview becomes active it leaves edit mode.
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
        // The brightness request is sent once per frame, even for an empty one; when nobody
        // answers, 100 is used.
        var getBrightness = WeakReferenceMessenger.Default.Send(new RequestGlobalBrightnessMessage(), BaseId);
        int brightness = getBrightness.HasReceivedResponse ? getBrightness.Response : 100;

        // An empty buffer or a missing config skips the update, leaving all key colours as they
        // were.
        if (responseBuffers.Length > 0 && PreviewConfig is not null)
        {
            var colorFrames = CommonUtils.ConvertFrames(responseBuffers);
            foreach (var element in PreviewConfig.KeyLayouts)
            {
                if (element.Context is not BELDATIX.Common.Lights.LightKeyCode lightKeyCode) continue;

                // Only keys whose LightKeyCode position appears in the converted frame change
                // colour; the others keep their last fill.
                if (colorFrames.TryGetValue(lightKeyCode.Position, out var newColor))
                {
                    // Alpha carries the brightness: 100 yields 255 and 40 yields 102, while the
                    // colour channels pass through as received.
                    byte alpha = (byte)Math.Round(0xFF * brightness / 100.0);
                    element.FillColor = new Avalonia.Media.Color(alpha, newColor.R, newColor.G, newColor.B);
                }
            }
        }
    }

    public override void UpdatePreviewImage(CommunicationHub.SKUColor skuColor, DeviceInformation deviceInfo)
    {
        var imageHolder = deviceInfo.DeviceModel
            .GetSensorConfiguration()
            .GetLightLayoutImage(deviceInfo.CountryCode, skuColor);

        // A null PreviewConfig makes this a no-op.
        PreviewConfig?.Image = imageHolder;
    }

    public static SensorPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        var sensorConfig = deviceInfo.DeviceModel.GetSensorConfiguration();

        var keyLayouts = sensorConfig.GetLightKeyLayout(deviceInfo.CountryCode);
        var imageHolder = sensorConfig.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);

        // EnableBlurKeys comes from the sensor configuration here, while the design-time config
        // leaves it at its default.
        var lightConfig = new LightsPreviewConfig
        {
            Image = imageHolder,
            KeyLayouts = keyLayouts,
            EditedMode = false,
            EnableBlurKeys = sensorConfig.EnableBlurKeys
        };

        return new SensorPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = lightConfig,
            PreviewRowDefinitions = sensorConfig.PreviewRowDefinitions
        };
    }
}
