/*
 * Declares the calibration configuration contract: a layout image chosen by country code and
 * colour, a key layout by country code, default presets, and child view models built from stored
 * calibration data.
 */
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.General;
using BELDATIX.Models.Storages.Calibration;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Configurations;

public interface ICalibrationConfiguration
{
    Bitmap GetCalibrationLayoutImage(CountryCode countryCode, SKUColor skuColor);
    ObservableCollection<CalibrationElement> GetCalibrationKeyLayout(CountryCode countryCode);
    /// <summary>
    /// The returned defaults are derived from the given device information.
    /// </summary>
    ObservableCollection<CalibrationStoragePresetBase> CreateDefaultPresets(DeviceInformation deviceInfo);
    DeviceOverviewChilds CreateChildViewModels(CalibrationStorageData calibrationStorage, DeviceInformation deviceInfo);
}
