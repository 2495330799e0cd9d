/*
 * Hosts the calibration tab for one device as a list of three child pages: actuation point, rapid
 * trigger and SOCD mode, each built for the same BaseId. Assigning BaseId rebuilds the list and
 * selects the first page, and activation selects the first page again. Deactivation resets the UI
 * state of the actuation-point and rapid-trigger pages. A global reset is broadcast as a message
 * keyed by BaseId to whichever recipients listen on that token.
 */
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Device;
using System.Collections.ObjectModel;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Common.Items;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi;

/// <summary>
/// Tachi 按键校准主视图模型
/// 控制按键校准功能的整体布局和切换逻辑
/// </summary>
internal partial class CalibrationsControlViewModel : ObservableRecipient, IDeviceTabViewModel
{

    [ObservableProperty] public partial ulong BaseId { get; set; }


    [ObservableProperty]
    private ListItemInfo? _currentView;

    [ObservableProperty]
    private ObservableCollection<ListItemInfo> _views = null!;

    public CalibrationsControlViewModel()
    {
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Views stays null if BaseId never changed from its default, so the null-conditional count
        // guards the index.
        if (Views?.Count > 0)
        {
            CurrentView = Views[0];
        }
    }

    protected override void OnDeactivated()
    {
        //如果子页面是校准页面，则强制退出校准按键模式，防止底层按键状态没有重置
        if (Views != null)
        {
            foreach (var item in Views)
            {
                switch (item.Content)
                {
                    case CalibrationActuationPointViewModel ap:
                        ap.ResetUiState();
                        break;
                    case CalibrationRapidTriggerViewModel rt:
                        rt.ResetUiState();
                        break;
                }
            }
        }
        base.OnDeactivated();
    }

    //全局重置
    [RelayCommand]
    public void ResetCalibration()
    {
        // BaseId is the token, so only recipients registered for this device receive ResetAll.
        WeakReferenceMessenger.Default.Send(
            new ValueChangedMessage<CalibrationSelectionAction>(CalibrationSelectionAction.ResetAll), BaseId);
    }

    public static CalibrationsControlViewModel Create(DeviceInformation deviceInfo)
    {
        // Setting BaseId in the initializer runs OnBaseIdChanged, which builds Views.
        var viewModel = new CalibrationsControlViewModel
        {
            BaseId = deviceInfo.BaseId
        };

        return viewModel;
    }

    /// <summary>
    /// The generated setter calls this only when the value changes. Each call replaces Views with
    /// new child view models, and the old ones are dropped.
    /// </summary>
    partial void OnBaseIdChanged(ulong value)
    {
        Views = new ObservableCollection<ListItemInfo>
        {
            new ListItemInfo
            {
                Name = Resources.ActuationPointSubtitle,
                Content = CalibrationActuationPointViewModel.Create(value)
            },

            new ListItemInfo
            {
                Name = Resources.RapidTriggerSubtitle,
                Content = CalibrationRapidTriggerViewModel.Create(value)
            },

            new ListItemInfo
            {
                Name = Resources.SOCDModeSubtitle,
                Content = CalibrationSOCDViewModel.Create(value)
            }
        };
        CurrentView = Views[0];
    }

    //页面大小控制
    public Size MinSize => new Size(660, 296);
    /// <summary>
    /// Minimum and maximum are equal, so the tab is fixed at 660 by 296.
    /// </summary>
    public Size MaxSize => new Size(660, 296);
}
