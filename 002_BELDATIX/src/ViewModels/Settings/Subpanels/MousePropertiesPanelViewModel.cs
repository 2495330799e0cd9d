/*
 * Mirrors three OS mouse settings (sensitivity 1–20, double-click speed 1–11 and enhanced pointer
 * precision) into observable properties. On activation each value is read from the mouse
 * properties service, with _isFromOS set so those assignments are not written back. User edits
 * pass through the matching change handler, which checks the same range and then schedules the
 * service setter on a shared 50 ms one-shot timer. The service can also open the system's mouse
 * settings through a generated command.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Platform.Services.Mouse;
using Serilog;
using Splat;

namespace BELDATIX.ViewModels.Settings.Subpanels;
internal partial class MousePropertiesPanelViewModel : ObservableRecipient
{
    [ObservableProperty] private ulong? _baseId;
    private readonly IMousePropertiesService _mousePropertiesService;
    private System.Threading.Timer? _delayUpdateTimer;
    [ObservableProperty] private int? _currentMouseSensitivity = 10;
    [ObservableProperty] private int? _currentDoubleClickSpeed = 10;
    [ObservableProperty] private double? _width = 322;
    [ObservableProperty] private double? _height = 265;
    [ObservableProperty] private bool? _isPrecisionEnabled = false;
    /// <summary>
    /// Shared by all three Sync methods; true only while a value read from the OS is being
    /// assigned.
    /// </summary>
    private bool _isFromOS = false;
    public MousePropertiesPanelViewModel()
    {
        _mousePropertiesService = AppLocator.Current.GetService<IMousePropertiesService>()!;
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        SyncDoubleClickSpeed();
        SyncMouseSensitivity();
        SyncIsPrecisionEnabled();
    }

    public void SyncMouseSensitivity()
    {
        _isFromOS = true;
        var sensitivity = _mousePropertiesService.GetMouseSensitivity();
        // A reading outside 1–20 is ignored, so the property keeps its previous value, which
        // starts at 10.
        if (sensitivity >= 1 && sensitivity <= 20)
        {
            CurrentMouseSensitivity = sensitivity;
        }
        _isFromOS = false;
    }

    public void SyncDoubleClickSpeed()
    {
        _isFromOS = true;
        var speed = _mousePropertiesService.GetMouseDoubleClickSpeed();
        if (speed >= 1 && speed <= 11)
        {
            CurrentDoubleClickSpeed = speed;
        }
        _isFromOS = false;
    }

    public void SyncIsPrecisionEnabled()
    {
        _isFromOS = true;
        var isPrecisionEnabled = _mousePropertiesService.GetEnhancedMousePrecision();
        // A null reading, meaning the state is unknown, leaves IsPrecisionEnabled unchanged.
        if (isPrecisionEnabled != null)
        {
            IsPrecisionEnabled = isPrecisionEnabled;
        }
        _isFromOS = false;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }
    /// <summary>
    /// The toolkit generates OpenMousePropertiesSettingCommand from this method for binding.
    /// </summary>
    [RelayCommand]
    public void OpenMousePropertiesSetting()
    {
        _mousePropertiesService.OpenMousePropertiesSetting();
    }

    partial void OnCurrentMouseSensitivityChanged(int? oldValue, int? newValue)
    {
        // A comparison with a null int? is false, so null is already excluded; a value such as 25
        // fails the range check and is never sent to the OS.
        if (!_isFromOS && oldValue != newValue && newValue >= 1 && newValue <= 20 && newValue is not null)
        {
            StartOrResetDelayUpdateTimer((obj) =>
            {
                _mousePropertiesService.SetMouseSensitivity(newValue.Value);
            });
        }
    }

    partial void OnCurrentDoubleClickSpeedChanged(int? oldValue, int? newValue)
    {
        // Same pattern as sensitivity, but with the 1–11 range that SyncDoubleClickSpeed accepts.
        if (!_isFromOS && oldValue != newValue && newValue >= 1 && newValue <= 11 && newValue is not null)
        {
            StartOrResetDelayUpdateTimer((obj) =>
            {
                _mousePropertiesService.SetMouseDoubleClickSpeed(newValue.Value);
            });
        }        
    }

    partial void OnIsPrecisionEnabledChanged(bool? oldValue, bool? newValue)
    {
        if (!_isFromOS && oldValue != newValue && newValue is not null)
        {
            StartOrResetDelayUpdateTimer((obj) =>
            {
                _mousePropertiesService.SetEnhancedMousePrecision(newValue.Value);
            });
        }
    }

    /// <summary>
    /// All three properties share this single timer, so a change to one property within 50 ms
    /// replaces the pending write for another.
    /// </summary>
    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new System.Threading.Timer(callback, null, 50, 0);
    }

    public static MousePropertiesPanelViewModel Create(ulong baseID, double width, double height)
    {
        return new MousePropertiesPanelViewModel()
        {
            BaseId = baseID,
            Width = width,
            Height = height,
        };
    }
}
