/*
 * Shows and edits a wireless device's low-battery warning threshold. On activation it asks the
 * messenger for the device behind BaseId and, if that device is alive, loads the current threshold
 * from the communication hub. User edits then flow through the change handler into an 80 ms
 * one-shot timer that writes the threshold back. The _isFromDevice flag separates the two
 * directions, and Create must set BaseId before activation, because the lookup uses it.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using Serilog;
using Splat;

namespace BELDATIX.ViewModels.Settings.Subpanels;
internal partial class LowPowerThresholdPanelViewModel : ObservableRecipient
{
    private readonly CommunicationHubManager _communicationHubManager;
    [ObservableProperty] private ulong _baseId;
    /// <summary>
    /// Set by Create when the profile index is non-zero, and passed as the persistence flag on
    /// every threshold write.
    /// </summary>
    private bool _saveToDevice = false;
    /// <summary>
    /// Raised while the device value is loaded, so assigning CurrentThreshold there does not start
    /// a write back to the device.
    /// </summary>
    private bool _isFromDevice = false;
    [ObservableProperty] private int? _currentThreshold = 10;
    [ObservableProperty] private double? _width = 234;
    [ObservableProperty] private double? _height = 59;
    private System.Threading.Timer? _delayUpdateTimer;
    public LowPowerThresholdPanelViewModel()
    {
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    protected override void OnActivated()
    {
        base.OnActivated();

        _isFromDevice = true;
        // Request message keyed by BaseId; HasReceivedResponse is false unless a recipient
        // registered for that token replies.
        var channelResult = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        if (!Design.IsDesignMode && channelResult.HasReceivedResponse && CommonUtils.IsDeviceAlive(channelResult.Response.DeviceInfo))
        {
            // If the read returns null, or the device is absent or not alive, CurrentThreshold
            // keeps its previous value, initially 10.
            var batteryInfo = _communicationHubManager.GetWirelessRFBatteryInformation(BaseId, 1);
            if (batteryInfo is not null)
            {
                CurrentThreshold = batteryInfo.Value.LowBatteryWarningThreshold;
            }
        }
        _isFromDevice = false;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }

    partial void OnCurrentThresholdChanged(int? oldValue, int? newValue)
    {
        if(oldValue != newValue && newValue is not null && !_isFromDevice)
        {
            StartOrResetDelayUpdateTimer(async (obj) =>
            {
                // Writes the captured newValue rather than the live property, so each timer sends
                // the value from the change that created it.
                _communicationHubManager.SetWirelessRFBatteryConfiguration(BaseId, (byte)newValue, _saveToDevice);
            });
        }
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Stopping the pending timer means only the last edit within 80 ms is written; for
        // example, 10 to 11 to 12 in quick succession sends only 12.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new System.Threading.Timer(callback, null, 80, 0);
    }

    public static LowPowerThresholdPanelViewModel Create(ulong baseID, double width, double height, uint profileIndex)
    {
        return new LowPowerThresholdPanelViewModel()
        {
            BaseId = baseID,
            Width = width,
            Height = height,
            _saveToDevice = profileIndex != 0x00
        };
    }
}
