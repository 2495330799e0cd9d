/*
 * Keeps a four-entry SOCD mode picker in step with the device profile in both directions. On
 * activation it asks over the messenger, with BaseId as token, for the calibration preview layout
 * and deactivates its keys. It then reads the profile from the GIP service and listens for
 * profile-change messages on the same token until deactivation. Device values reach the picker
 * through UpdateSOCD, which raises a flag so the change hook does not write them back. A user
 * choice goes through OnSelectedModeIndexChanged, which refreshes the title and tip and sends the
 * mapped status to the device.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Calibration;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Models.Keys;
using BELDATIX.Platform.Services.Gamepad;
using Splat;
using System.Collections.ObjectModel;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi;

/// <summary>
/// SOCD 按键优先模式校准视图模型
/// </summary>
internal partial class CalibrationSOCDViewModel : ObservableRecipient
{
    [ObservableProperty] public partial ulong BaseId { get; set; }


    [ObservableProperty]
    public partial string[] Modes { get; set; } =
        {
            Resources.SOCDClassicSubtitle,
            Resources.SOCDSecondSubtitle,
            Resources.SOCDNoneSubtitle,
            Resources.SOCDCapcomSubtitle
        };

    [ObservableProperty]
    public partial int SelectedModeIndex { get; set; }

    [ObservableProperty]
    public partial string CurrentMode { get; set; }

    [ObservableProperty]
    public partial string ModeTip { get; set; }


    [ObservableProperty]
    public partial ObservableCollection<TestBenchItem>? TestItems { get; set; } = [];

    private GIPDeviceProfile _deviceProfile;
    private bool _updatingFromDevice;

    public CalibrationSOCDViewModel()
    {
        // SelectedModeIndex is still 0 here, so the title and tip start on the Classic texts
        // before any device data arrives.
        UpdateCurrentModeUI(SelectedModeIndex);
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        var request = WeakReferenceMessenger.Default.Send(new RequestMessage<CalibrationPreviewConfig>(), BaseId);
        var cLayout = request.HasReceivedResponse ? request.Response : null;
        cLayout?.KeyLayouts.ForEach(o => o.IsActive = false);
        // Without a response there is no layout to change.
        if (cLayout is not null)
        {
            cLayout.FreeSelectionMode = false;
        }
        // This is null if the service is not registered or returns no profile; UpdateSOCD then
        // leaves the picker unchanged.
        _deviceProfile = AppLocator.Current.GetService<IGIPService>()?.GetCurrentDeviceProfile(BaseId)!;
        UpdateSOCD();

        WeakReferenceMessenger.Default.Register<ValueChangedMessage<GIPDeviceProfile>, ulong>(
       this,
       BaseId,
       (_, msg) =>
       {
           var change = msg.Value;
           // Only basic-info updates trigger a reload; other profile changes are ignored here. The
           // reload runs on the UI thread because it sets bound properties.
           if (change.IsBasicInfoUpdated)
           {
               CommonUtils.RunOnUIThread(() =>
               {
                   _deviceProfile = AppLocator.Current.GetService<IGIPService>()?.GetCurrentDeviceProfile(BaseId)!;
                   UpdateSOCD();
               });
           }
       });
    }

    protected override void OnDeactivated()
    {
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId);
        base.OnDeactivated();
    }

    private void UpdateSOCD()
    {
        if (_deviceProfile == null)
        {
            return;
        }

        // Set before SelectedModeIndex changes so OnSelectedModeIndexChanged returns early instead
        // of sending the status it just read back to the device.
        _updatingFromDevice = true;

        // 设备 → 下拉框索引映射
        int index = _deviceProfile!.SOCDStatus switch
        {
            GIPSOCDStatus.Capcom => 3,
            GIPSOCDStatus.SecondaryPriority => 0,
            GIPSOCDStatus.Legacy => 1,
            _ => 2
        };

        // Example: a Legacy profile gives index 1, and ApplySOCDToDevice maps 1 back to Legacy.
        SelectedModeIndex = index;
        // Called directly because the generated setter skips the change hook when the index is
        // unchanged, and the hook is muted anyway while the flag is set.
        UpdateCurrentModeUI(index);

        _updatingFromDevice = false;
    }

    internal static CalibrationSOCDViewModel Create(ulong baseId)
    {
        return new CalibrationSOCDViewModel
        {
            BaseId = baseId
        };
    }

    // 下拉框变化 → 自动调用（ObservableProperty 自带）
    partial void OnSelectedModeIndexChanged(int value)
    {
        if (_updatingFromDevice)
        {
            return;
        }

        UpdateCurrentModeUI(value);
        ApplySOCDToDevice(value);
    }

    private void UpdateCurrentModeUI(int index)
    {
        // 只改数据，不订阅、不发通知、不操作设备
        CurrentMode = index switch
        {
            0 => Resources.SOCDClassicTitle,
            1 => Resources.SOCDSecondTitle,
            2 => Resources.SOCDNoneTitle,
            3 => Resources.SOCDCapcomTitle,
            _ => string.Empty
        };

        ModeTip = index switch
        {
            0 => Resources.SOCDClassicHelper,
            1 => Resources.SOCDSecondHelper,
            2 => Resources.SOCDNoneHelper,
            3 => Resources.SOCDCapcomHelper,
            _ => string.Empty
        };
    }

    // 修改设备按键模式
    private void ApplySOCDToDevice(int index)
    {

        // Any index other than 0, 1 and 3 is sent as Off, including 2 and out-of-range values.
        GIPSOCDStatus gIPSOCD = index switch
        {
            0 => GIPSOCDStatus.SecondaryPriority,
            1 => GIPSOCDStatus.Legacy,
            3 => GIPSOCDStatus.Capcom,
            _ => GIPSOCDStatus.Off
        };

        // Does nothing if the GIP service is not registered.
        AppLocator.Current.GetService<IGIPService>()?.ChangeSOCDStatus(BaseId, gIPSOCD);
    }
}
