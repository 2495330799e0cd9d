/*
 * View model for a device's sensor tab. It holds the polling rate, the DPI levels and their
 * colors, lift-off distance, angle snap, angle tune and motion sync. Create builds an instance
 * from the device information, its model's sensor configuration and the stored data. After that,
 * the generated property-changed hooks push each edit to the device and save app storage.
 * Polling-rate, DPI and color edits go through SetDPISettingsToServer, and the other settings go
 * through SetSensorAdditionalCustomizationToServer. Incoming DPI switch notifications with a
 * matching BaseId move the active level. Two flags stop those updates from being sent straight
 * back.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Configurations;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Models;
using BELDATIX.Models.Storages.Sensor;
using BELDATIX.Models.Storages.Settings;
using CommunicationHub;
using Serilog;
using Splat;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Sensors;

public partial class SensorControlViewModel : ObservableRecipient, IDeviceTabViewModel
{
    /// <summary>
    /// These are the only angles ConvertAngleTuneAngle maps to a distinct setting; any other value
    /// becomes zero degrees.
    /// </summary>
    public double[] AngleTuneValues { get; } = [-30, -10, 0, 15, 30];
    private readonly CommunicationHubManager _communicationHubManager;

    /// <summary>
    /// While true, OnPaletteCurrentColorChanged ignores palette changes. It starts true, so palette
    /// changes are ignored until the first level item is selected, which resets it to false.
    /// </summary>
    private bool _triggeredByLevelItemSelection = true;
    /// <summary>
    /// True only inside ReceivedDpiSwitchNotification. While it is set, SetDPISettingsToServer
    /// saves storage but does not send the change back to the device.
    /// </summary>
    private bool _triggeredByNotification;
    /// <summary>
    /// Taken from the sensor configuration in Create and passed with every settings call to the
    /// device.
    /// </summary>
    private uint _currentProfileIndex;

    /// <summary>
    /// Notifications whose message BaseId differs from this value are dropped. It is also sent in
    /// each DPIChangedMessage.
    /// </summary>
    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private SensorStorageData _sensorStorage;

    // Sensor Configurations
    private DeviceSettingsStorageData _deviceSettingsStorage;

    /// <summary>
    /// The true defaults only matter in design mode; Create overwrites all four support flags from
    /// the sensor configuration.
    /// </summary>
    [ObservableProperty] private bool _isAngleSnapSupported = true;
    [ObservableProperty] private bool _isAngleTuneSupported;

    [ObservableProperty] private bool _isLODSupported = true;
    [ObservableProperty] private bool _isMotionSyncSupported = true;
    [ObservableProperty] private ObservableCollection<DropdownInfo> _pollingRateItems = [];
    [ObservableProperty] private DropdownInfo _selectedPollingRateItem;
    [ObservableProperty] private bool _isPollingRateEnabled = true;

    // Dpi
    [ObservableProperty] private ObservableCollection<ISensorRadioButtonsItem> _dpiLevelItems = [];

    [ObservableProperty] private ISensorRadioButtonsItem _dpiLevelItemActive;
    [ObservableProperty] private ISensorRadioButtonsItem _dpiLevelItemSelected;

    /// <summary>
    /// TextBoxEnter uses the first and last entries as the lower and upper clamp bounds, so the
    /// list is read as ascending and needs at least two entries.
    /// </summary>
    [ObservableProperty] private ObservableCollection<int> _dpiIntervals = 
        [200, 400, 800, 1600, 2400, 3200, 6400, 9600, 12800, 16000, 26000];

    /// <summary>
    /// Typed DPI values are rounded to the nearest multiple of this step.
    /// </summary>
    [ObservableProperty] private int _dpiStep = 50;

    // Palette
    [ObservableProperty] private ObservableCollection<ColorItem> _paletteColors =
    [
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(255, 0, 0) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(255, 102, 0) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(247, 181, 0) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(109, 212, 0) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(68, 215, 182) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(50, 197, 255) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(0, 145, 255) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(98, 54, 255) } }),
        new(ColorType.Solid, new ObservableCollection<ColorStop> { new() { Color = Color.FromRgb(182, 32, 224) } })
    ];

    /// <summary>
    /// Mirrors the selected level's color. A user edit here is written back to that level and sent
    /// to the device.
    /// </summary>
    [ObservableProperty] private ColorItem _paletteCurrentColor;
    
    [ObservableProperty] private ObservableCollection<DropdownInfo> _liftOffDistanceItems = [];
    [ObservableProperty] private DropdownInfo _selectedLiftOffDistanceItem;
    
    // Angle Snapping
    [ObservableProperty] private bool? _angleSnapEnable;

    // Angle Tune
    [ObservableProperty] private double? _currentAngleTuneAngle = 0;
    private bool? _angleTuneEnable = false; // Only set either during construction or set from SensorStorage. This is not designed for run-time changing.

    [ObservableProperty] private bool? _motionSyncEnable;

    /// <summary>
    /// Object-initializer assignments in Create run after this constructor, so their change hooks
    /// fire with the hub manager already resolved and subscribed.
    /// </summary>
    public SensorControlViewModel()
    {
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        _communicationHubManager.OnReceivedNotificationMessage += CommunicationHubManager_OnReceivedNotificationMessage;

        // For Debug/Design purposes
        if (Design.IsDesignMode)
        {
            // Sample data for the designer only; it is never sent to a device.
            var pollingRates = new ObservableCollection<UniversalPollingRate>
            {
                UniversalPollingRate.Rate125Hz,
                UniversalPollingRate.Rate500Hz,
                UniversalPollingRate.Rate1KHz,
                UniversalPollingRate.Rate2KHz,
                UniversalPollingRate.Rate4KHz,
                UniversalPollingRate.Rate8KHz
            };
            PollingRateItems = GetPollingRateData(pollingRates);
            SelectedPollingRateItem = PollingRateItems.First();
            
            DpiLevelItems = new ObservableCollection<ISensorRadioButtonsItem>
            {
                new SensorLevelItem(1, false, 400, 400, 400, true, Color.FromRgb(255, 0, 48)),
                new SensorLevelItem(2, false, 800, 800, 800, true, Color.FromRgb(255, 102, 0)),
                new SensorLevelItem(3, false, 1600, 1600, 1600, true, Color.FromRgb(247, 181, 0)),
                new SensorLevelItem(4, false, 3200, 3200, 3200, true, Color.FromRgb(109, 212, 0)),
                new SensorLevelItem(5, false, 6400, 6400, 6400, true, Color.FromRgb(68, 215, 182))
            };
            DpiLevelItemActive = DpiLevelItems.First();
            DpiLevelItemSelected = DpiLevelItems.First();

            LiftOffDistanceItems =
            [
                new DropdownInfo
                {
                    DisplayName = SensorLiftDistanceConfigExtension.GetDisplayName(SensorLiftDistanceConfig.Lift1mm),
                    TargetType = SensorLiftDistanceConfig.Lift1mm
                },
                new DropdownInfo
                {
                    DisplayName = SensorLiftDistanceConfigExtension.GetDisplayName(SensorLiftDistanceConfig.Lift2mm),
                    TargetType = SensorLiftDistanceConfig.Lift2mm
                }
            ];
            SelectedLiftOffDistanceItem = LiftOffDistanceItems.First();

            AngleSnapEnable = true;
            MotionSyncEnable = true;
        }
    }

    /// <summary>
    /// Parses the buffer as a FlatBuffers Message and ignores messages for other devices.
    /// DpiSwitchNotification is the only notification handled. Its DpiIndex is used directly as a
    /// position in DpiLevelItems.
    /// </summary>
    private void CommunicationHubManager_OnReceivedNotificationMessage(Notification notification, byte[] buffers)
    {
        var message = Message.GetRootAsMessage(new ByteBuffer(buffers));
        if (BaseId != message.BaseId)
        {
            return;
        }

        switch (notification)
        {
            case Notification.DpiSwitchNotification:
                var dpiSwitchNotification = message.ActionAsIncomingNotification().NotificationAsDpiSwitchNotification();
                var switchItem = DpiLevelItems[(int)dpiSwitchNotification.DpiIndex];

                ReceivedDpiSwitchNotification(switchItem);
                break;
        }
    }

    protected override void OnActivated()
    {
        // The polling-rate dropdown is disabled when the device offers only one rate. The
        // selection is reset to the active level each time the tab is activated.
        IsPollingRateEnabled = PollingRateItems.Count > 1;
        DpiLevelItemSelected = DpiLevelItemActive;

        base.OnActivated();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }

    private void LevelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only DPI value and enabled-state edits resend settings here; color edits arrive through
        // OnPaletteCurrentColorChanged instead.
        if (e.PropertyName is nameof(SensorLevelItem.X) or nameof(SensorLevelItem.IsEnabled))
            SetDPISettingsToServer();
    }

    [RelayCommand]
    public void TextBoxEnter(string text)
    {
        // Text that does not parse resets the selected level to 800. For example, with DpiStep 50,
        // 1234 becomes 25 steps, so 1250. The value 1225 gives 24.5, which Math.Round rounds to
        // even, so 1200. The result is then clamped to the first and last intervals.
        if (DpiLevelItemSelected == null || DpiIntervals.Count < 2) return;

        if (int.TryParse(text, out var number))
        {
            number = (int)Math.Round(number / (double)DpiStep) * DpiStep;
            number = Math.Clamp(number, DpiIntervals.First(), DpiIntervals.Last());

            // If the normalized value equals the current X, assigning it raises no change.
            // Clearing and restoring the selection instead raises change notifications, so bound
            // views re-read the level's value.
            if (DpiLevelItemSelected.X == number)
            {
                var selectedIndex = DpiLevelItems.IndexOf(DpiLevelItemSelected);
                DpiLevelItemSelected = null;
                DpiLevelItemSelected = DpiLevelItems[selectedIndex];
            }
            else
                DpiLevelItemSelected.X = number;
        }
        else
            DpiLevelItemSelected.X = 800;
    }

    public Size MinSize => new(816, 296);
    public Size MaxSize => new(912, 296);

    public void ReceivedDpiSwitchNotification(ISensorRadioButtonsItem? switchItem)
    {
        // Setting the active level fires OnDpiLevelItemActiveChanged, which selects the level and
        // calls SetDPISettingsToServer. The flag makes that call save only. The DPIChangedMessage
        // is then sent here, using the palette color set from the new selection.
        _triggeredByNotification = true;
        DpiLevelItemActive = switchItem;

        if (switchItem != null && PaletteCurrentColor != null)
            WeakReferenceMessenger.Default.Send(new DPIChangedMessage
            {
                DpiLevel = switchItem.X,
                DpiColor = PaletteCurrentColor.SolidColor,
                BaseId = BaseId
            });

        _triggeredByNotification = false;
    }

    private void SetDPISettingsToServer()
    {
        // Nothing is sent or saved until there are polling rates, DPI levels and an active level.
        // If no polling rate is selected, 1 kHz is sent.
        if (PollingRateItems.Count <= 0 ||
            DpiLevelItems.Count <= 0 ||
            DpiLevelItemActive == null) return;
        var pollingRate = SelectedPollingRateItem?.TargetType is UniversalPollingRate rate ? rate : UniversalPollingRate.Rate1KHz;
        var activeIndex = (byte)DpiLevelItems.IndexOf(DpiLevelItemActive);
        
        // DPIChangedMessage is broadcast only when the active and selected levels are the same
        // item, so editing a non-active level does not announce a DPI change.
        if (!_triggeredByNotification)
        {
            if (DpiLevelItemActive != null && DpiLevelItemSelected != null && PaletteCurrentColor != null && DpiLevelItemActive == DpiLevelItemSelected)
                WeakReferenceMessenger.Default.Send(new DPIChangedMessage
                {
                    DpiLevel = DpiLevelItemActive.X,
                    DpiColor = PaletteCurrentColor.SolidColor,
                    BaseId = BaseId
                });

            _communicationHubManager.SetDPISettings(BaseId, pollingRate, DpiLevelItems, activeIndex, _currentProfileIndex);
            Log.Debug("SetMouseDPISettingsToServer");
        }

        // The polling-rate index is stored only when the selection is found in PollingRateItems.
        // The active DPI index is stored on every call.
        if (SensorStorage != null)
        {
            var pollingRatesSelectedIndex = SelectedPollingRateItem == null ? -1 : PollingRateItems.IndexOf(SelectedPollingRateItem);
            if (pollingRatesSelectedIndex >= 0 && _deviceSettingsStorage != null)
            {
                _deviceSettingsStorage.PollingRatesSelectedIndex = pollingRatesSelectedIndex;
            }
            SensorStorage.DpiLevelItemsSelectedIndex = activeIndex;
            StorageCenter.Instance.SaveAppStorage();
            Log.Debug("Save MouseDPISettingsToServer");
        }
    }

    public static SensorControlViewModel Create(DeviceInformation deviceInfo, SensorStorageData sensorStorage, DeviceSettingsStorageData deviceSettingsStorage)
    {
        // Sensor Configurations
        var sensorConfiguration = deviceInfo.DeviceModel.GetSensorConfiguration();

        // An empty polling-rate list is rejected. A stored polling-rate index that is out of range
        // is reset to 0 and written back to the settings storage.
        var pollingRates = GetPollingRateData(sensorConfiguration.GetSupportedPollingRates(deviceInfo.IsDongle));
        if (pollingRates.Count == 0)
        {
            throw new InvalidOperationException("Sensor configuration requires at least one supported polling rate.");
        }

        var selectedPollingRateIndex = deviceSettingsStorage.PollingRatesSelectedIndex;
        if (selectedPollingRateIndex < 0 || selectedPollingRateIndex >= pollingRates.Count)
        {
            selectedPollingRateIndex = 0;
            deviceSettingsStorage.PollingRatesSelectedIndex = selectedPollingRateIndex;
        }

        var selectedPollingRateItem = pollingRates[selectedPollingRateIndex];
        var profileIndex = sensorConfiguration.ProfileIndex;

        // Stored values
        var dpiLevelItems = new ObservableCollection<ISensorRadioButtonsItem>(sensorStorage.DpiLevelItems);

        var dpiLevelItemActive = dpiLevelItems[sensorStorage.DpiLevelItemsSelectedIndex];

        var liftOffDistanceItems = new ObservableCollection<DropdownInfo>(
            sensorStorage.LiftDistanceConfigs.Select(config => new DropdownInfo
            {
                DisplayName = SensorLiftDistanceConfigExtension.GetDisplayName(config),
                TargetType = config
            }));

        var selectedLiftOffDistanceItem = liftOffDistanceItems[sensorStorage.LiftDistanceConfigsSelectedIndex];

        var angleSnapEnable = sensorStorage.AngleSnapEnable; 
        var motionSyncEnable = sensorStorage.MotionSyncEnable;

        var angleTuneEnable = sensorConfiguration.IsAngleTuneSupported;
        var currentAngleTuneAngle = sensorStorage.AngleTuneAngle;
        
        // Initializer assignments run in textual order and trigger the change hooks. Setting
        // SelectedPollingRateItem sends nothing because DpiLevelItems is still empty. Setting
        // DpiLevelItemActive then sends DPI settings and the message. Additional customization is
        // sent only once both AngleSnapEnable and MotionSyncEnable hold values. Storage is not
        // saved during creation because SensorStorage is assigned after these.
        return new SensorControlViewModel
        {
            BaseId = deviceInfo.BaseId,
            _currentProfileIndex = profileIndex,
            // Polling Rate
            PollingRateItems = pollingRates,
            SelectedPollingRateItem = selectedPollingRateItem,

            // DPI
            DpiLevelItems = dpiLevelItems,
            DpiLevelItemActive = dpiLevelItemActive,
            DpiLevelItemSelected = dpiLevelItemActive,
            DpiStep = sensorConfiguration.DpiStep,

            // LOD
            LiftOffDistanceItems = liftOffDistanceItems,
            SelectedLiftOffDistanceItem = selectedLiftOffDistanceItem,

            // Angle Tune
            _angleTuneEnable = angleTuneEnable,
            CurrentAngleTuneAngle = currentAngleTuneAngle,

            // Other
            AngleSnapEnable = angleSnapEnable,
            MotionSyncEnable = motionSyncEnable,

            // Data Model
            SensorStorage = sensorStorage,
            _deviceSettingsStorage = deviceSettingsStorage,

            // Sensor Configurations
            IsMotionSyncSupported = sensorConfiguration.IsMotionSyncSupported,
            IsAngleSnapSupported = sensorConfiguration.IsAngleSnapSupported,
            IsAngleTuneSupported = sensorConfiguration.IsAngleTuneSupported,
            IsLODSupported = sensorConfiguration.IsLODSupported,
            DpiIntervals = sensorConfiguration.DpiIntervals,
        };
    }

    private void SetSensorAdditionalCustomizationToServer()
    {
        // The send is skipped while lift-off items are empty or either switch, or the angle-tune
        // flag, is still null. If no lift-off item is selected, 1 mm is sent.
        var angleTuneAngle = ConvertAngleTuneAngle(CurrentAngleTuneAngle);

        if (LiftOffDistanceItems.Count <= 0) return;
        if (!AngleSnapEnable.HasValue) return;
        if (!MotionSyncEnable.HasValue) return;
        if (!_angleTuneEnable.HasValue) return;
        
        var liftOffDistance = SelectedLiftOffDistanceItem?.TargetType is SensorLiftDistanceConfig distance
            ? distance
            : SensorLiftDistanceConfig.Lift1mm;

        _communicationHubManager.SetSensorAdditionalCustomization(
            BaseId,
            AngleSnapEnable.Value,
            angleTuneAngle,
            _angleTuneEnable.Value,
            liftOffDistance,
            MotionSyncEnable.Value,
            _currentProfileIndex
        );

        Log.Debug("SetSensorAdditionalCustomizationToServer");

        // Save
        if (SensorStorage != null && CurrentAngleTuneAngle.HasValue)
        {
            SensorStorage.LiftDistanceConfigsSelectedIndex = SensorStorage.LiftDistanceConfigs.IndexOf(liftOffDistance);
            SensorStorage.AngleSnapEnable = AngleSnapEnable.Value;
            SensorStorage.MotionSyncEnable = MotionSyncEnable.Value;
            SensorStorage.AngleTuneAngle = CurrentAngleTuneAngle.Value;
            SensorStorage.AngleTuneEnable = _angleTuneEnable.Value;
            StorageCenter.Instance.SaveAppStorage();
            Log.Debug("Save SensorAdditionalCustomizationToServer");
        }
    }

    // Angle tune
    internal SensorAngleTuneConfig ConvertAngleTuneAngle(double? sliderAngle)
    {
        // Values must match a case exactly. For example, 14.9 falls to the default and is sent as
        // zero degrees.
        if (sliderAngle == null)
        {
            Log.Debug("Angle Adjumsnt is NULL");
            return SensorAngleTuneConfig.ZeroDegree;
        }

        switch (sliderAngle)
        {
            case 0:
                return SensorAngleTuneConfig.ZeroDegree;

            case 15:
                return SensorAngleTuneConfig.Positive15Degree;

            case 30:
                return SensorAngleTuneConfig.Positive30Degree;

            case -10:
                return SensorAngleTuneConfig.Negative10Degree;

            case -30:
                return SensorAngleTuneConfig.Negative30Degree;

            default:
                Log.Debug("Angle Adjumsnt is Out of bound with value {value}", sliderAngle);
                return SensorAngleTuneConfig.ZeroDegree;
        }
    }
    // Polling rate
    private static ObservableCollection<DropdownInfo> GetPollingRateData(ObservableCollection<UniversalPollingRate> universalPollingRates)
    {
        // Keeps the input order. An empty input gives an empty collection, which Create rejects.
        return
        [
            ..universalPollingRates.Select(pollingRate => new DropdownInfo
            {
                DisplayName = pollingRate.GetDisplayName(),
                TargetType = pollingRate
            })
        ];
    }

    partial void OnSelectedPollingRateItemChanged(DropdownInfo value)
    {
        // A cleared selection is not sent.
        if (value != null)
            SetDPISettingsToServer();
    }

    partial void OnDpiLevelItemsChanged(ObservableCollection<ISensorRadioButtonsItem> oldValue, ObservableCollection<ISensorRadioButtonsItem> newValue)
    {
        // Unsubscribes from the old items, so a replaced collection's levels no longer trigger
        // sends. Every item is cast to SensorLevelItem.
        if (oldValue != null && oldValue.Count > 0)
        {
            foreach (var levelItem in oldValue.Cast<SensorLevelItem>())
                levelItem.PropertyChanged -= LevelItem_PropertyChanged;
        }

        if (newValue != null && newValue.Count > 0)
        {
            foreach (var levelItem in newValue.Cast<SensorLevelItem>())
                levelItem.PropertyChanged += LevelItem_PropertyChanged;
        }
    }

    partial void OnDpiLevelItemActiveChanged(ISensorRadioButtonsItem value)
    {
        // Making a level active also selects it, which refreshes the palette color before the
        // settings are sent.
        if (value == null) return;

        DpiLevelItemSelected = value;
        SetDPISettingsToServer();
    }

    partial void OnDpiLevelItemSelectedChanged(ISensorRadioButtonsItem value)
    {
        if (value is not SensorLevelItem levelItem) return;

        // The flag stops OnPaletteCurrentColorChanged from writing this color back to the level
        // and resending it.
        _triggeredByLevelItemSelection = true;
        PaletteCurrentColor = new ColorItem(ColorType.Solid, new ObservableCollection<ColorStop> { new(levelItem.Color, 0, false) });
        _triggeredByLevelItemSelection = false;
    }

    partial void OnPaletteCurrentColorChanged(ColorItem value)
    {
        // Palette changes caused by selecting a level are ignored. User changes recolor the
        // selected level and resend the DPI settings.
        if (value == null || _triggeredByLevelItemSelection) return;

        if (DpiLevelItemSelected is SensorLevelItem levelItem)
        {
            levelItem.Color = value.SolidColor;
            SetDPISettingsToServer();
        }
    }

    partial void OnSelectedLiftOffDistanceItemChanged(DropdownInfo value)
    {
        // A cleared selection is not sent.
        if (value != null)
            SetSensorAdditionalCustomizationToServer();
    }

    partial void OnAngleSnapEnableChanged(bool? value)
    {
        // Null values are not sent.
        if (value.HasValue)
            SetSensorAdditionalCustomizationToServer();
    }

    partial void OnCurrentAngleTuneAngleChanged(double? oldValue, double? newValue)
    {
        // Only real changes to a non-null angle are sent.
        if (oldValue != newValue && newValue.HasValue)
            SetSensorAdditionalCustomizationToServer();
    }

    partial void OnMotionSyncEnableChanged(bool? value)
    {
        // Null values are not sent.
        if (value.HasValue)
            SetSensorAdditionalCustomizationToServer();
    }
}
