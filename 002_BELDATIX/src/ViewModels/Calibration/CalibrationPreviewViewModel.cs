/*
 * Builds the calibration preview for one device. Create asks the device model's calibration
 * configuration for the key layout by country code and for the image by country code and SKU
 * color. It wraps both in a CalibrationPreviewConfig, which it returns alongside the device's
 * BaseId.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Device;
using BELDATIX.Configurations;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration;

public partial class CalibrationPreviewViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private CalibrationPreviewConfig _previewConfig;

    /// <summary>
    /// The grid has a 32-pixel top row, a middle row that takes the remaining height, and a
    /// 360-pixel bottom row.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<RowDefinition>? _previewRowDefinitions = new()
    {
        new RowDefinition(32, GridUnitType.Pixel),
        new RowDefinition(1, GridUnitType.Star),
        new RowDefinition(360, GridUnitType.Pixel),
    };

    public CalibrationPreviewViewModel()
    {
        // Sample id for the designer previewer only.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
        }
    }

    public static CalibrationPreviewViewModel Create(DeviceInformation deviceInfo)
    {
        ICalibrationConfiguration configuration = deviceInfo.DeviceModel.GetDeviceCalibrationConfiguration();
        var layouts = configuration.GetCalibrationKeyLayout(deviceInfo.CountryCode);
        var image = configuration.GetCalibrationLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
        var previewConfig = new CalibrationPreviewConfig
        {
            Image = image,
            KeyLayouts = layouts,
        };
        return new CalibrationPreviewViewModel
        {
            BaseId = deviceInfo.BaseId,
            PreviewConfig = previewConfig
        };
    }
}
