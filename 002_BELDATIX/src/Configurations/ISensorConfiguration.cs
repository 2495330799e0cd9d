/*
 * Declares the sensor options a mouse model exposes (polling rates, DPI step and presets, and
 * feature flags) next to its lit-area layout, and a separate settings-page contract of panels,
 * device-panel rows and a preview view model. By default motion sync, angle snap and LOD are on
 * and angle tune is off, and the default collections are rebuilt on every read.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations;


public interface  ISensorConfiguration
{
    bool EnableBlurKeys { get; }
    ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle);
    
    Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor);
    ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode);
    
    public bool IsMotionSyncSupported => true;

    public bool IsAngleSnapSupported => true;

    public bool IsLODSupported => true;

    public bool IsAngleTuneSupported => false;

    public int DpiStep => 50;

    public ObservableCollection<RowDefinition> PreviewRowDefinitions => new()
    {
        new RowDefinition(32, GridUnitType.Pixel),
        new RowDefinition(1, GridUnitType.Star),
        new RowDefinition(360, GridUnitType.Pixel)                                 
    };
    
    /// <summary>
    /// Eleven ascending presets from 200 to 26000; each read returns a fresh collection that can be
    /// edited on its own.
    /// </summary>
    public ObservableCollection<int> DpiIntervals => new()
    {
        200,
        400,
        800,
        1600,
        2400,
        3200,
        6400, 
        9600,
        12800,
        16000,
        26000
    };

    public uint ProfileIndex => 0;
}



public interface  ISettingConfiguration
{
    Dictionary<ViewModels.Settings.PlaceHolder, PanelInformation> PanelPairs { get; }

    DevicePanelInformation DevicePanelInformation { get; }

    ObservableRecipient GetPreviewViewModel(Common.Device.DeviceInformation deviceInfo);

    /// <summary>
    /// A model that lists no rates gets an empty collection; a public method with this signature in
    /// the implementing class takes its place.
    /// </summary>
    public ObservableCollection<UniversalPollingRate> GetSupportedPollingRates(bool isDongle)
    {
        return [];  }

    public uint ProfileIndex => 0;
}
