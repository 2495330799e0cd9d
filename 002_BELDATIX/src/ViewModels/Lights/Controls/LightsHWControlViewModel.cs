/*
 * Backs a device's hardware lighting tab: it holds the list of hardware effects, the selected
 * effect, an on/off switch and a global brightness, and sends changes to the device through the
 * communication hub manager. Create builds the effect items from the device model's light
 * configuration and seeds each effect's colour and palette from stored data. On activation,
 * devices that can report their preset mode have it read back and the matching effect selected,
 * while a flag stops that selection from being written back. Brightness changes go to the device,
 * raise a one-time battery toast above 50, and are saved to app storage.
 */
using Avalonia;
using Avalonia.Media;
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Colors;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.ViewModels.Effects.Hardware;
using Splat;
using System;
using System.Linq;
using BELDATIX.IPC.Managers;
using System.Threading.Tasks;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
using Action = System.Action;

namespace BELDATIX.ViewModels.Lights.Controls;

/// <summary>
/// 硬件照明控制视图模型
/// </summary>
public partial class LightsHWControlViewModel : ObservableRecipient, IDeviceTabViewModel
{
    #region Constructors
    public LightsHWControlViewModel()
    {
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
            // Design-time only: one sample item per EffectType value so the previewer has a
            // populated list.
            foreach (EffectType effectType in Enum.GetValues<EffectType>())
            {
                Effects.Add(new ListItemInfo
                {
                    IconPath = effectType.GetSvgPath(),
                    Name = effectType.GetHWEffectName(),
                });
            }
            // Assigning CurrentEffect runs OnCurrentEffectChanged, which updates EffectParamView.
            CurrentEffect = Effects[0];
        }

        // Resolved in both runtime and design mode; every device read and write in this class goes
        // through this manager.
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }
    #endregion

    #region Override Methods
    protected override void OnActivated()
    {
        base.OnActivated();
        // Devices that cannot report their preset mode keep the effect already selected.
        if (!IsSupportGetPresetMode)
        {
            return;
        }

        // 从固件读取当前效果，恢复前端状态（不回写固件）
        var presetModeInfo = _communicationHubManager.GetLightingEffectControlPresetModeInfo(BaseId, 1);
        // Item1 is the firmware's preset mode; Item2 is the layer config passed to the matching
        // effect's restore.
        var presetMode = presetModeInfo.Item1;
        var config = presetModeInfo.Item2;
        // Items whose Content is not an HWEffectViewModelBase never match; with no match the
        // selection is left unchanged.
        var matchingEffect = Effects.FirstOrDefault(e =>
            e.Content is HWEffectViewModelBase vm && vm.PresetMode == presetMode);
        if (matchingEffect == null)
        {
            return;
        }

        // Set before assigning CurrentEffect so OnCurrentEffectChanged updates the view but skips
        // ApplyEffect; finally clears it even if RestoreFromFirmware throws, so later user
        // selections write to the device again.
        _isRestoringFromFirmware = true;
        try
        {
            CurrentEffect = matchingEffect;
            if (matchingEffect.Content is HWEffectViewModelBase hwViewModel)
            {
                hwViewModel.RestoreFromFirmware(config);
            }
        }
        finally
        {
            _isRestoringFromFirmware = false;
        }
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// 延迟一段时间后执行
    /// </summary>
    private static async Task DoSomethingLaterAsync(int delayTime, Action? action)
    {
        // A null action returns at once, without waiting.
        if (action is null)
        {
            return;
        }

        // Callers discard the returned task, so the action runs after the delay without blocking
        // them.
        await Task.Delay(delayTime);
        action();
    }
    #endregion

    #region Public Static Methods
    /// <summary>
    /// 创建硬件照明控制视图模型
    /// </summary>
    public static LightsHWControlViewModel Create(DeviceInformation deviceInfo,
        LightStorageData storageData)
    {
        var lightConfiguration = deviceInfo.DeviceModel.GetDeviceLightConfiguration();
        var supportHWEffectConfiguration
            = lightConfiguration.GetSupportHWEffectConfigurations();
        // Effect items are bound to this device's BaseId and built only from the effects the
        // configuration supports.
        var effects = lightConfiguration.GetSupportHWEffects()
            .CreateHWEffectItems(deviceInfo.BaseId, supportHWEffectConfiguration);

        // 恢复各模式的颜色状态
        foreach (var effectItem in effects)
        {
            if (effectItem.Content is HWEffectViewModelBase hwEffectViewModel)
            {
                // Saved colours are keyed by PresetMode; a mode with no saved entry keeps the
                // defaults from CreateHWEffectItems.
                if (storageData.HWEffectColors.TryGetValue(hwEffectViewModel.PresetMode, out var savedColor))
                {
                    hwEffectViewModel.PaletteCurrentColor = savedColor;
                }
                if (storageData.HWEffectPaletteColors.TryGetValue(hwEffectViewModel.PresetMode, out var savedPaletteColors))
                {
                    // The saved palette is copied into a new collection; the ColorItem objects
                    // themselves are shared with storage.
                    hwEffectViewModel.PaletteColors = new System.Collections.ObjectModel.ObservableCollection<ColorItem>(savedPaletteColors);
                }
                // Every effect shares the same storage object as the control.
                hwEffectViewModel.Storage = storageData;
            }
        }

        // Initializer order matters: generated setters run the change handlers when a value
        // differs from its default. A stored IsLightsOn of false sends black to the already-set
        // BaseId; a non-null stored brightness is sent to the device and saved, since LightStorage
        // is already assigned, and no toast appears because the instance is not yet active.
        var lightsHWControl = new LightsHWControlViewModel
        {
            BaseId = deviceInfo.BaseId,
            LightStorage = storageData,
            IsLightsOn = storageData.IsLightsOn,
            GlobalBrightness = storageData.GlobalBrightness,
            Effects = effects,
            IsSupportGetPresetMode = lightConfiguration.IsSupportGetPresetMode
        };
        return lightsHWControl;
    }
    #endregion

    #region Public Fields
    /// <summary>
    /// Init-only and false by default, so instances not built by Create skip the firmware read.
    /// </summary>
    public bool IsSupportGetPresetMode
    {
        get;
        init;
    }
    #endregion

    #region Private Fields
    /// <summary>
    /// Set once per instance and never reset, so the battery toast appears at most once.
    /// </summary>
    private bool _isBrightnessToastSent;
    /// <summary>
    /// True only inside OnActivated's restore block.
    /// </summary>
    private bool _isRestoringFromFirmware;
    private readonly CommunicationHubManager _communicationHubManager;
    #endregion

    #region Public Properties
    /// <summary>
    /// Equal minimum and maximum pin the size at 816 by 296.
    /// </summary>
    public Size MinSize => new(816, 296);

    public Size MaxSize => new(816, 296);
    #endregion

    #region Observable Properties
    /// <summary>
    /// 设备基准 ID
    /// </summary>
    [ObservableProperty]
    public partial ulong BaseId
    {
        get;
        set;
    }

    /// <summary>
    /// 灯光效果开关
    /// </summary>
    [ObservableProperty]
    public partial bool IsLightsOn
    {
        get;
        set;
    } = true;

    /// <summary>
    /// 全局亮度
    /// </summary>
    [ObservableProperty]
    public partial int? GlobalBrightness
    {
        get;
        set;
    }

    /// <summary>
    /// 灯光存储数据
    /// </summary>
    [ObservableProperty]
    public partial LightStorageData LightStorage
    {
        get;
        set;
    }

    /// <summary>
    /// 灯光效果列表
    /// </summary>
    [ObservableProperty]
    public partial System.Collections.ObjectModel.ObservableCollection<ListItemInfo> Effects
    {
        get;
        set;
    } = [];

    /// <summary>
    /// 当前灯光效果
    /// </summary>
    [ObservableProperty]
    public partial ListItemInfo? CurrentEffect
    {
        get;
        set;
    }

    /// <summary>
    /// 灯光效果参数视图
    /// </summary>
    [ObservableProperty]
    public partial object? EffectParamView
    {
        get;
        set;
    }

    partial void OnIsLightsOnChanged(bool value)
    {
        // Switching the lights off sends a steady black; switching them on puts the current
        // effect back.
        if (value)
        {
            // Only an effect backed by HWEffectViewModelBase is re-applied; otherwise switching on
            // sends nothing.
            if (CurrentEffect?.Content is HWEffectViewModelBase hwEffectViewModel)
            {
                hwEffectViewModel.ApplyEffect(hwEffectViewModel.PresetMode, hwEffectViewModel.PresetModeConfig);
            }
            return;
        }

        // Off is sent as a solid preset with a single black colour and zero duration, plus a
        // second layer config with no colours.
        var presetMode = CommunicationHub.LightingPresetMode.Solid;
        var presetModeConfigDensity = new CommunicationHubManager.LayerConfig
        {
            Duration = 0,
            Direction = CommunicationHub.LightingPresetDirection.Unknown,
            ColorType = CommunicationHub.LightingPresetColorType.OneColorLevel,
            Colors = [Color.FromRgb(0, 0, 0)]
        };

        _communicationHubManager.SetLightingEffectControlPresetModeConfiguration(BaseId, 0x01, presetMode, presetModeConfigDensity, CommunicationHub.LightingPresetTriggerMode.None, 
            new CommunicationHubManager.LayerConfig
            {
                Colors = []
            }
        );
    }

    partial void OnGlobalBrightnessChanged(int? value)
    {
        // A null brightness is ignored: nothing is sent, no message is raised and nothing is
        // saved.
        if (value is not { } brightness)
        {
            return;
        }

        // 亮度发生改变时，发送设备消息
        WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);

        // The cast to byte keeps only the low eight bits, so brightness is expected to stay within
        // 0 to 255.
        _communicationHubManager.SetBrightness(BaseId, (byte)brightness, 0);

        // For example, 50 shows nothing and 51 shows the toast, but only while the tab is active
        // and only the first time.
        if (value > 50 && IsActive && _isBrightnessToastSent == false)
        {
            var toast = new ToastMessage(ToastPriority.High,
                "Heads up! Increasing your headset’s brightness level will reduce its battery life.");
            _isBrightnessToastSent = true;

            WeakReferenceMessenger.Default.Send<AddDeviceToastMessage, ulong>(new AddDeviceToastMessage
            {
                Toast = toast
            }, BaseId);
            // Removal is scheduled 5000 ms later and not awaited, so this handler returns at once.
            _ = DoSomethingLaterAsync(5000, () =>
            {
                WeakReferenceMessenger.Default.Send<RemoveDeviceToastMessage, ulong>(new RemoveDeviceToastMessage
                {
                    Toast = toast
                }, BaseId);
            });
        }

        // The value is persisted only when storage is attached, and the whole app storage is saved
        // on each change.
        if (LightStorage is { } light)
        {
            light.GlobalBrightness = brightness;
            StorageCenter.Instance.SaveAppStorage();
        }
    }

    partial void OnCurrentEffectChanged(ListItemInfo? value)
    {
        if (value is null)
        {
            return;
        }

        // The parameter view follows the selection even during a firmware restore; only the device
        // write is skipped.
        EffectParamView = value.Content;

        // 从固件恢复时不回写，避免覆盖固件已设置的效果
        if (_isRestoringFromFirmware)
        {
            return;
        }

        // 灯效更新时，立即生效应触发
        if (value.Content is HWEffectViewModelBase hwEffectViewModel)
        {
            hwEffectViewModel.ApplyEffect(hwEffectViewModel.PresetMode, hwEffectViewModel.PresetModeConfig);
        }
    }
    #endregion
}
