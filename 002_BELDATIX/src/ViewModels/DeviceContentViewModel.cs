/*
 * Runs one device's content page: a set of feature tabs with a preview pane, an optional overlay
 * that can hide tabs and preview, and a queue of toast notifications of which one is shown at a
 * time. Create builds the tabs from the device's supported features, and BaseId ties the page to
 * that device. OnActivated registers messenger handlers, most filtered to BaseId, and runs the
 * firmware, audio engine and connection checks. OnDeactivated removes registrations, clears toasts
 * and overlay, and resets audio engine polling. The checks fetch device info by sending a
 * DeviceMessage with BaseId as token and add or remove toasts in ToastList, whose change handler
 * recomputes CurrentShownToast.
 */
using System.Collections.ObjectModel;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Configurations;
using BELDATIX.Extensions;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Keys;
using BELDATIX.ViewModels.Lights;
using BELDATIX.ViewModels.Lights.Controls;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Lights;
using BELDATIX.Messages.Services;
using Serilog;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using BELDATIX.Common.Messages.General;
using CommunicationHub;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.Services.Drivers;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels;

public partial class DeviceContentViewModel : ObservableRecipient
{
    // MARK: Properties

    [ObservableProperty]
    private ulong _baseId;

    // MARK: - Preview

    [ObservableProperty] 
    private ObservableObject _overlayContentViewModel;

    /// <summary>
    /// Set from the selected tab's PreviewContentViewModel in OnCurrentTabChanged, and cleared to
    /// null when no tab is selected.
    /// </summary>
    [ObservableProperty]
    private ObservableObject _previewViewModel;

    /// <summary>
    /// Overwritten by NavigateDeviceContentOverlayMessage and put back to true by DismissOverlay.
    /// </summary>
    [ObservableProperty] 
    private bool _isShowPreview = true; // default true

    // MARK: - Tabs

    [ObservableProperty] 
    private ObservableCollection<DeviceTabItem> _tabItems = new();
    
    /// <summary>
    /// MinTabSize and MaxTabSize are computed from this tab's content, so a tab change must also
    /// raise change notifications for both sizes, or bound layouts would keep the old limits.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MinTabSize),nameof(MaxTabSize))]
    
    private DeviceTabItem _currentTab;
    
    /// <summary>
    /// Lowered by overlay messages or by CheckDeviceConnection when the device is not alive;
    /// DismissOverlay restores it to true.
    /// </summary>
    [ObservableProperty] 
    private bool _isShowTab = true; // default enable

    // MARK: - Toasts

    [ObservableProperty] 
    private ObservableCollection<ToastMessage> _toastList = [];
    
    /// <summary>
    /// Most code does not set this directly: ToastListCollectionChanged recomputes it on every
    /// change to ToastList.
    /// </summary>
    [ObservableProperty] 
    private ToastMessage _currentShownToast;

    /// <summary>
    /// A new value on every read; MinTabSize and MaxTabSize add its horizontal sum (24) and
    /// vertical sum (22) to the content size.
    /// </summary>
    public Thickness TabPadding 
        => new(12, 10, 12, 12);

    /// <summary>
    /// Content minimum plus padding plus a fixed 42 in height; e.g. a 300x200 minimum gives
    /// 300+12+12 = 324 wide and 200+42+10+12 = 264 tall.
    /// </summary>
    public Size MinTabSize
    {
        get
        {
            if (CurrentTab is null || CurrentTab.Content is not IDeviceTabViewModel deviceTabViewModel)
            {
                // With no tab or content that is not an IDeviceTabViewModel, only padding and the
                // fixed 42 remain: 24 wide, 64 tall.
                return new Size(TabPadding.Left + TabPadding.Right, 42 + TabPadding.Top + TabPadding.Bottom);
            }
            Size minSize = deviceTabViewModel.MinSize;
            return new Size(minSize.Width + TabPadding.Left + TabPadding.Right, 
                minSize.Height + 42 + TabPadding.Top + TabPadding.Bottom);
        }
    }
    
    /// <summary>
    /// Same padding rule as MinTabSize applied to the content maximum; if the content reports NaN,
    /// the sum stays NaN.
    /// </summary>
    public Size MaxTabSize
    {
        get
        {
            if (CurrentTab is null || CurrentTab.Content is not IDeviceTabViewModel deviceTabViewModel)
            {
                // NaN in both dimensions when there is no tab content to take a limit from.
                return new Size(double.NaN, double.NaN);
            }
            Size maxSize = deviceTabViewModel.MaxSize;
            return new Size(maxSize.Width + TabPadding.Left + TabPadding.Right, 
                maxSize.Height + 42 + TabPadding.Top + TabPadding.Bottom);
        }
    }

    // MARK: Services
    
    private readonly CommunicationHubManager _communicationHubManager;
    
    /// <summary>
    /// Used for mic auto-sleep, meter polling, and reading and switching the engine's input and
    /// output devices.
    /// </summary>
    private readonly AudioEngineManager _audioEngineManager;
    /// <summary>
    /// Only its Status is read, to decide whether the driver-install toast is needed.
    /// </summary>
    private readonly IDriverService _audioEngineDriverService;
    
    // MARK: Private attributes
    
    private ToastMessage? _currentAudioEngineStatusToast;
    /// <summary>
    /// Built once by CheckDeviceConnection and reused, so the Contains checks in that method and in
    /// the reconnect handler find this same instance.
    /// </summary>
    private ToastMessage? _loseConnectionToast;

    // MARK: Constructor
    
    public DeviceContentViewModel()
    {
        // Sample id, toast and three tabs for the designer; the services below are still resolved
        // in every mode.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076; // just for the design-time dump
            ToastList.Add(new ToastMessage("Test"));
            CurrentShownToast = ToastList[0];
            TabItems.Add(new DeviceTabItem() {
                BaseId = BaseId,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-device-config-lights.svg",
                Content = new LightsSWControlViewModel(),
                PreviewContentViewModel = new LightPreviewViewModel()
            });
            TabItems.Add(new DeviceTabItem() {
                BaseId = BaseId,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-device-config-keys.svg",
                Content = new KeysControlViewModel(),
                PreviewContentViewModel = new KeyPreviewViewModel()
            });
            TabItems.Add(new DeviceTabItem() {
                BaseId = BaseId,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-device-config-audios.svg",
                Content = new LightsSWControlViewModel(),
                PreviewContentViewModel = new AudioPreviewViewModel()
            });
        }
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        _audioEngineDriverService = AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
    }

    // MARK: Commands

    [RelayCommand]
    public void ToastActionClicked()
    {
        // Only a toast that has a call-to-action is consumed here; one without an action stays in
        // the list.
        CommonUtils.RunOnUIThread(() =>
        {
            if (CurrentShownToast is not null && CurrentShownToast.CTAButtonAction is not null)
            {
                CurrentShownToast.CTAButtonAction?.Invoke();
                // The toast is captured before CurrentShownToast is cleared so it can still be
                // removed; the removal then fires ToastListCollectionChanged, which picks the next
                // toast to show.
                ToastMessage clickedToast = CurrentShownToast;
                CurrentShownToast = null;
                ToastList.Remove(clickedToast);
            }
        });
    }

    /// <summary>
    /// Closing removes the shown toast without running its action; the list change then promotes
    /// the next toast.
    /// </summary>
    [RelayCommand]
    public void ToastCloseClicked()
    {
        CommonUtils.RunOnUIThread(() =>
        {
            if (CurrentShownToast is not null)
            {
                ToastMessage closedToast = CurrentShownToast;
                CurrentShownToast = null;
                ToastList.Remove(closedToast);
            }
        });
    }

    /// <summary>
    /// Handlers registered here capture BaseId as it is at activation, so BaseId must already be
    /// set, as Create does.
    /// </summary>
    protected override async void OnActivated()
    {
        base.OnActivated();
        
        ToastList.CollectionChanged += ToastListCollectionChanged;
        
        // Registered with BaseId as token, so only overlay messages sent for this device arrive
        // here.
        WeakReferenceMessenger.Default.Register<NavigateDeviceContentOverlayMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                IsShowTab = msg.IsShowTab;
                IsShowPreview = msg.IsShowPreview;
                OverlayContentViewModel = msg.OverlayViewModel;
            });
        });

        // Toasts are ignored when null or when the list already contains them, so re-sending the
        // same toast does not duplicate it.
        WeakReferenceMessenger.Default.Register<AddDeviceToastMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                if (msg.Toast is not null && !ToastList.Contains(msg.Toast))
                {
                    ToastList.Add(msg.Toast);
                }
            });
        });
        
        // Matched with Equals, so an equal toast instance sent by another sender still removes the
        // stored one.
        WeakReferenceMessenger.Default.Register<RemoveDeviceToastMessage, ulong>(this, BaseId, (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                ToastMessage? toastToRemove = ToastList.FirstOrDefault(t => t.Equals(msg.Toast));
                if (toastToRemove is not null)
                {
                    ToastList.Remove(toastToRemove);
                }
            });
        });
        
        // Registered without a token: an audio device change anywhere makes every active page
        // recheck its audio status.
        WeakReferenceMessenger.Default.Register<AudioEngineDeviceChangedMessage>(this, async (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(async () => { CheckAudioEngineStatus(); });
        });
        
        // This message carries no token, so the BaseId comparison below filters it to this device.
        WeakReferenceMessenger.Default.Register<WirelessDeviceConnectedMessage>(this, (recipient, message) =>
        {
            var (baseId, isConnected) = message.Value;
            
            if (BaseId == baseId)
            {
                // Reconnect only clears state if a lost-connection toast was ever created; the
                // overlay is dismissed and the shell gray-out lifted.
                if (isConnected && _loseConnectionToast is not null)
                {
                    if (ToastList.Contains(_loseConnectionToast))
                    {
                        ToastList.Remove(_loseConnectionToast);
                    }
                    DismissOverlay();
                    SetGrayOut(false);
                }
                else
                {
                    // Disconnects, and connects before any toast exists, fall through to a full
                    // connection check, which grays out only if the device is not alive.
                    CheckDeviceConnection();
                }
            }
        });
        
        WeakReferenceMessenger.Default.Register<WirelessDeviceBatteryLevelMessage>(this, (recipient, message) =>
        {
        });

        WeakReferenceMessenger.Default.Register<WirelessDeviceChargingMessage>(this, (recipient, message) =>
        {
        });
        
        // Routes by which manager changed: an audio engine connect rechecks audio, a hub connect
        // rechecks firmware and connection, and a hub disconnect rechecks only the connection.
        WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (r, m) =>
        {
            var (serviceManager, isConnected) = m.Value;
            if (serviceManager is AudioEngineManager && isConnected)
            {
                CommonUtils.RunOnUIThread(async () => { CheckAudioEngineStatus(); });
            }
            else if (serviceManager is CommunicationHubManager && isConnected)
            {
                CommonUtils.RunOnUIThread(async () =>
                {
                    CheckFirmwareAvailable();
                    CheckDeviceConnection();
                    CheckStandaloneFirmwareAvailable();
                });
            }
            else if (serviceManager is CommunicationHubManager && !isConnected)
            {
                CommonUtils.RunOnUIThread(async () => { CheckDeviceConnection(); });
            }
        });
        
        WeakReferenceMessenger.Default.Register<DriverStatusChangedMessage>(this, (r, m) =>
        {
            CommonUtils.RunOnUIThread(async () => { CheckAudioEngineStatus(); });
        });
        
        // self-response on startup
        DeviceMessage deviceMessage = WeakReferenceMessenger.Default.Send(new DeviceMessage() {}, BaseId);
        // Startup checks run only when a responder answered for BaseId and the device is not
        // virtual; otherwise no toast or gray-out is raised at activation.
        if (deviceMessage.HasReceivedResponse &&
            !deviceMessage.Response.DeviceInfo.IsVirtualDevice)
        {
            CheckFirmwareAvailable();
            CheckAudioEngineStatus();
            CheckDeviceConnection();
            CheckStandaloneFirmwareAvailable();
        }
    }

    /// <summary>
    /// Compares the device's running firmware against the model's required minimum and adds a
    /// download toast when it is older; e.g. current 10 against minimum 12 adds the toast, 12
    /// against 12 does not.
    /// </summary>
    private void CheckStandaloneFirmwareAvailable()
    {
        CommonUtils.RunOnUIThread(() =>
        {
            DeviceMessage message = WeakReferenceMessenger.Default.Send(new DeviceMessage(), BaseId);
            if (message.HasReceivedResponse)
            {
                DeviceInformation deviceInfo = message.Response.DeviceInfo;
                // A dongle is judged by its primary firmware version, other devices by their
                // secondary version, matching the IsDongle flag passed to
                // MinimumRequiredFirmwareVersion.
                uint currentFirmwareVersion = deviceInfo.IsDongle ? deviceInfo.PrimaryFirmwareVersion : deviceInfo.SecondaryFirmwareVersion;
                
                uint minimumRequriedVersion = deviceInfo.DeviceModel
                    .GetGeneralConfiguration().MinimumRequiredFirmwareVersion(deviceInfo.IsDongle);
                
                if (currentFirmwareVersion < minimumRequriedVersion)
                {
                    ToastList.Add(new ToastMessage(
                        ToastPriority.Medium, 
                        $"Your {deviceInfo.DeviceModel.GetDisplayName()} needs an important firmware update to function properly.", 
                        true, 
                        "Download", 
                        () =>
                    {
                        // The toast action opens this address in a browser; a null start info or a
                        // launch exception is only logged, so a click never throws into the UI.
                        string link = "https://downloads.example/firmware/gamepad_firmware_updater.zip";
                        try
                        {
                            var psi = CommonUtils.GetLaunchBrowserProcessStartInfo(link);
                            if (psi != null)
                            {
                                Process.Start(psi);
                            }
                            else
                            {
                                Log.Error($"Failed to create ProcessStartInfo: {link}");
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, $"Failed to open link: {link}");
                        }
                    }));
                }
            }
        });
    }

    /// <summary>
    /// Teardown order: toasts and overlay are cleared and the shell gray-out lifted before the
    /// audio engine is returned to mic auto-sleep with meter polling stopped.
    /// </summary>
    protected override async void OnDeactivated()
    {
        base.OnDeactivated();

        ToastList.CollectionChanged -= ToastListCollectionChanged;
        
        WeakReferenceMessenger.Default.Unregister<NavigateDeviceContentOverlayMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<AddDeviceToastMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<RemoveDeviceToastMessage, ulong>(this, BaseId);
        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage, ulong>(this, BaseId);
        // BaseIdDevice
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceConnectedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceBatteryLevelMessage>(this);
        WeakReferenceMessenger.Default.Unregister<WirelessDeviceChargingMessage>(this);
        // Global
        WeakReferenceMessenger.Default.Unregister<RequestGlobalBrightnessMessage, ulong>(this, BaseId);

        DismissAllToast();
        DismissOverlay();
        SetGrayOut(false);
        // Awaited in sequence, so polling stops only after auto-sleep has been re-enabled.
        await _audioEngineManager.SetMicAutoSleepEnabledAsync(true);
        await _audioEngineManager.StopMeterPolling();
    }
    
    // MARK: Internal functions

    // MARK: - Tabs

    partial void OnCurrentTabChanged(DeviceTabItem oldValue, DeviceTabItem newValue)
    {
        // With no tab selected the preview is cleared and the overlay and shell are left as they
        // are.
        if (newValue is null)
        {
            PreviewViewModel = null;
            return;
        }
        // An overlay belongs to the previous tab, so it is dismissed before the new preview is
        // shown and the shell is told about the new item.
        DismissOverlay();
        PreviewViewModel = newValue.PreviewContentViewModel;
        WeakReferenceMessenger.Default.Send(new NavigateShellContentMessage() {
            Item = newValue
        });
    }

    // MARK: - Toasts

    partial void OnToastListChanged(ObservableCollection<ToastMessage> oldValue, ObservableCollection<ToastMessage> newValue)
    {
        // Moves the collection-changed handler when the whole ToastList is replaced, so
        // CurrentShownToast keeps tracking the list actually in use.
        if (oldValue is not null)
        {
            oldValue.CollectionChanged -= ToastListCollectionChanged;
        }
        if (newValue is not null)
        {
            newValue.CollectionChanged += ToastListCollectionChanged;
        }
    }

    /// <summary>
    /// Shows the toast with the lowest Priority value; OrderBy is stable, so among equal priorities
    /// the earliest added wins. An empty list clears the shown toast.
    /// </summary>
    private void ToastListCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (ToastList.Count == 0)
        {
            CurrentShownToast = null;
        }
        else
        {
            List<ToastMessage> prioritySortedList = ToastList.OrderBy(x => x.Priority).ToList();
            CurrentShownToast = prioritySortedList.First();
        }
    }

    /// <summary>
    /// Builds one tab per supported feature, each with its content and preview view models from
    /// CreateChildViewModels, and returns a page keyed by the device's BaseId. A null deviceInfo
    /// throws ArgumentNullException.
    /// </summary>
    public static DeviceContentViewModel Create(DeviceInformation deviceInfo, DeviceStorageData deviceStorage)
    {
        if (deviceInfo == null)
        {
            throw new ArgumentNullException("DeviceInformation can't be null while creating DeviceContentViewModel");
        }
        
        ObservableCollection<DeviceTabItem> tabs = [];
        
        // Only the first settings entry in the device storage is consulted; with none, the page
        // behaves as not in hardware mode.
        DeviceSettingsStorageData? deviceSetting = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>()
            .FirstOrDefault();
        List<ConfigFeature> supportedFeatures = new List<ConfigFeature>();
        if (deviceSetting is not null && deviceSetting.IsHardwareMode)
        {
            // In hardware mode the Keys feature gets no tab; all other features keep the device's
            // order.
            supportedFeatures.AddRange(deviceInfo.SupportedFeatures.Where(f => f != ConfigFeature.Keys));
        }
        else
        {
            supportedFeatures.AddRange(deviceInfo.SupportedFeatures);
        }

        foreach (var feature in supportedFeatures)
        {
            var (vm, preview) = feature.CreateChildViewModels(deviceInfo, deviceStorage);
            tabs.Add(new DeviceTabItem()
            {
                BaseId = deviceInfo.BaseId,
                IconPath = feature.GetSvgPath(),
                FeatureType = feature,
                Content = vm,
                PreviewContentViewModel = preview
            });
        }

        // BaseId and TabItems are set after the constructor runs, so the design-mode sample data
        // in the constructor does not apply to pages made here.
        return new DeviceContentViewModel() {
            BaseId = deviceInfo.BaseId,
            TabItems = tabs,
        };
    }

    /// <summary>
    /// Clearing ToastList also fires the change handler, which sets CurrentShownToast to null again
    /// for the empty list.
    /// </summary>
    private void DismissAllToast()
    {
        CurrentShownToast = null;
        ToastList.Clear();
    }

    /// <summary>
    /// Restores the normal layout: no overlay, preview and tabs visible.
    /// </summary>
    private void DismissOverlay()
    {
        OverlayContentViewModel = null;
        IsShowPreview = true;
        IsShowTab = true;
    }
    
    // MARK: - Audio Engine Status Toast
    private async void CheckAudioEngineStatus()
    {
        // Decides whether this device should drive the audio engine and which audio status toast,
        // if any, to show; it returns early when no device info answers for BaseId.
        var deviceResponse = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        if (!deviceResponse.HasReceivedResponse)
        {
            return;
        }

        var deviceInfo = deviceResponse.Response.DeviceInfo;
        
        // Devices without audio support put the engine back to mic auto-sleep and stop meter
        // polling, with no toast.
        if (!deviceInfo.SupportedFeatures.Contains(ConfigFeature.Audios))
        {
            await _audioEngineManager.SetMicAutoSleepEnabledAsync(true);
            await _audioEngineManager.StopMeterPolling();
            return;
        }

        var audioConfig = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
        var storage = StorageCenter.Instance.GetDeviceStorage(deviceInfo);
        var settingStorage = storage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
        // In hardware mode, models whose audio follows the control mode get the same reset as
        // devices without audio support.
        if (settingStorage is not null && settingStorage.IsHardwareMode && audioConfig.AudioFollowsControlMode)
        {
            await _audioEngineManager.SetMicAutoSleepEnabledAsync(true);
            await _audioEngineManager.StopMeterPolling();
            return;
        }

        // At most one audio status toast is tracked: the previous one is removed before deciding
        // whether a new one is needed.
        if (_currentAudioEngineStatusToast is not null)
        {
            ToastList.Remove(_currentAudioEngineStatusToast);
            _currentAudioEngineStatusToast = null;
        }
        
        var driverStatus = _audioEngineDriverService.Status;
        // Any driver status other than Installed or AboutToRestartComputer shows an install toast
        // whose action navigates to the driver installation page, and no engine queries follow.
        if (driverStatus is not (DriverStatus.Installed or DriverStatus.AboutToRestartComputer))
        {
            _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, Resources.DriverInstallToast, true, Resources.InstallDrivers, () =>
            {
                WeakReferenceMessenger.Default.Send<NavigateMainContentMessage>(new NavigateMainContentMessage() {
                    NewContentViewModel = new ViewModels.General.DriverInstallationViewModel()
                });
            });
            ToastList.Add(_currentAudioEngineStatusToast);
            return;
        }
        
        // Without an engine connection the device routing cannot be read, so no routing toast is
        // shown.
        if (!_audioEngineManager.IsConnected)
        {
            return;
        }
        
        var currentInputDeviceBaseId = await _audioEngineManager.GetInputDeviceBaseId();
        var currentOutputDeviceBaseId = await _audioEngineManager.GetOutputDeviceBaseId();
        // Mic auto-sleep stays on unless this device is the current input; meter polling runs
        // while this device is either the input or the output.
        await _audioEngineManager.SetMicAutoSleepEnabledAsync(currentInputDeviceBaseId != BaseId);
        if (currentOutputDeviceBaseId == BaseId || currentInputDeviceBaseId == BaseId)
        {
            await _audioEngineManager.StartMeterPolling();
        }
        else
        {
            await _audioEngineManager.StopMeterPolling();
        }

        // In mic-only mode only the input device matters; nothing is shown when this device is
        // already the input.
        if (audioConfig.AudioEngineIsMicOnlyMode)
        {
            if (currentInputDeviceBaseId != BaseId)
            {
                // An input id of 0 is treated as no active input, handled in the else branch
                // below.
                if (currentInputDeviceBaseId != 0)
                {
                    // Looks up the current input device by its id to name it in the toast; if
                    // nothing answers, a generic no-input toast with the same switch action is
                    // used.
                    var inputDeviceResponse = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), currentInputDeviceBaseId);
                    if (inputDeviceResponse.HasReceivedResponse)
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, $"{inputDeviceResponse.Response.DeviceInfo.DeviceModel.GetDisplayName()} {Resources.IsTheActiveInputDevice}", true, 
                            $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                                await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                            });
                    }
                    else
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, "No active input device.", true, 
                            $"Switch to {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                                await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                            });
                    }
                    ToastList.Add(_currentAudioEngineStatusToast);
                }
                else
                {
                    _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, Resources.NoActiveInputDevice, true, 
                        $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                            await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                        });
                    ToastList.Add(_currentAudioEngineStatusToast);
                }
            }
        }
        else
        {
            // Both ids 0, or neither id equal to BaseId, offers switching both output and input
            // here; e.g. with BaseId 5, input 0 and output 7 this branch is taken.
            if ((currentInputDeviceBaseId == 0 && currentOutputDeviceBaseId == 0) ||
                (currentInputDeviceBaseId != BaseId && currentOutputDeviceBaseId != BaseId))
            {
                _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, Resources.NoActiveSoundDevice, true, 
                    $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}",  async () => {
                        await _audioEngineManager.SetOutputDeiviceBaseId(BaseId);
                        await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                    });
                ToastList.Add(_currentAudioEngineStatusToast);
            }
            else if (currentOutputDeviceBaseId == 0)
            {
                // Reached only when this device is already the input (or both are 0 and BaseId is
                // 0), so only the output needs switching.
                _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, Resources.NoActiveOutputDevice, true, 
                    $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}",  async () => {
                        await _audioEngineManager.SetOutputDeiviceBaseId(BaseId);
                    });
                ToastList.Add(_currentAudioEngineStatusToast);
            }
            else if (currentInputDeviceBaseId == 0)
            {
                // Reached only when this device is already the output, so only the input needs
                // switching.
                _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, Resources.NoActiveInputDevice, true, 
                    $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}",  async () => {
                        await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                    });
                ToastList.Add(_currentAudioEngineStatusToast);
            }
            else
            {
                // Both devices are set and at least one is this device; the output is checked
                // first, so when output is another device only the output toast is shown, even if
                // input is also elsewhere.
                if (currentOutputDeviceBaseId != BaseId)
                {
                    var outputDeviceResponse = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), currentOutputDeviceBaseId);
                    if (outputDeviceResponse.HasReceivedResponse)
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, $"{outputDeviceResponse.Response.DeviceInfo.DeviceModel.GetDisplayName()} {Resources.IsTheActiveOutputDevice}", true, 
                            $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                                await _audioEngineManager.SetOutputDeiviceBaseId(BaseId);
                            });
                    }
                    else
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, "No active output device.", true, $"Switch to {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                            await _audioEngineManager.SetOutputDeiviceBaseId(BaseId);
                        });
                    }
                    ToastList.Add(_currentAudioEngineStatusToast);
                }
                else if (currentInputDeviceBaseId != BaseId)
                {
                    var inputDeviceResponse = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), currentInputDeviceBaseId);
                    if (inputDeviceResponse.HasReceivedResponse)
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, $"{inputDeviceResponse.Response.DeviceInfo.DeviceModel.GetDisplayName()} {Resources.IsTheActiveInputDevice}", true, 
                            $"{Resources.SwitchTo} {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                                await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                            });
                    }
                    else
                    {
                        _currentAudioEngineStatusToast = new ToastMessage(ToastPriority.Low, "No active input device.", true, 
                            $"Switch to {deviceInfo.DeviceModel.GetDisplayName()}", async () => {
                                await _audioEngineManager.SetInputDeviceBaseId(BaseId);
                            });
                    }
                    ToastList.Add(_currentAudioEngineStatusToast);
                }
            }
        }
    }

    /// <summary>
    /// Lazily builds the lost-connection toast, then grays out the shell, hides tabs and shows the
    /// toast when the device is not alive. Nothing happens when no device info answers for BaseId.
    /// </summary>
    private void CheckDeviceConnection()
    {
        var deviceResponse = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        if (deviceResponse.HasReceivedResponse)
        {
            if (_loseConnectionToast is null)
            {
                // The toast text uses the device category's display name; the instance is created
                // once and kept for later calls.
                var deviceCategoryDisplayName = deviceResponse.Response.DeviceInfo.Category.GetDisplayName();
                _loseConnectionToast = new ToastMessage(ToastPriority.Medium,
                    $"Is your {deviceCategoryDisplayName} in stealth? We’re not seeing it 🧐 Make sure it’s powered on, charged, and within range.",
                    true, "Need help?", () =>
                    {
                        string link = "https://vendor.example/pages/support";
                        try
                        {
                            var psi = CommonUtils.GetLaunchBrowserProcessStartInfo(link);
                            if (psi != null)
                            {
                                Process.Start(psi);
                            }
                            else
                            {
                                Log.Error($"Failed to create ProcessStartInfo: {link}");
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(e, $"Failed to open link: {link}");
                        }
                    });
            }
            
            // An alive device changes nothing here; clearing the gray-out and toast happens in the
            // reconnect handler in OnActivated.
            if (!CommonUtils.IsDeviceAlive(deviceResponse.Response.DeviceInfo))
            {
                SetGrayOut(true);
                IsShowTab = false;
                if (!ToastList.Contains(_loseConnectionToast))
                {
                    ToastList.Add(_loseConnectionToast);
                }
            }
        }
    }

    /// <summary>
    /// The same gray-out state goes to two recipients, addressed by the string tokens the main
    /// window and navigation shell view models register under.
    /// </summary>
    private void SetGrayOut(bool isGrayOut)
    {
        WeakReferenceMessenger.Default.Send(new NavigateShellGrayOutMessage()
        {
            IsGrayOut = isGrayOut
        }, "MainWindowViewModel");
        WeakReferenceMessenger.Default.Send(new NavigateShellGrayOutMessage()
        {
            IsGrayOut = isGrayOut
        }, "NavigationShellViewModel");
    }

    // MARK: - Firmware Service
    private void CheckFirmwareAvailable()
    {
        // Adds a firmware toast when the hub's update summary lists this BaseId with a Succeeded
        // state; a null summary means no check.
        var fwInfoList = _communicationHubManager.GetFirmwareUpdateSummary();
        
        if (fwInfoList == null)
        {
            return;
        }
        
        if (fwInfoList.Any(fwInfo => fwInfo.BaseId == BaseId && fwInfo.State == FirmwareUpdateState.Succeeded))
        {
            ToastList.Add(new ToastMessage(ToastPriority.Medium, "Your device needs an important firmware update to function properly. Go to Settings/DeviceManager/Devices for more information."));
        }
    }
}
