/*
 * Runs the main window's navigation shell. It fills the side-panel lists: the profile entry, Home,
 * the device demo app, standard devices, instant-pair devices, and output and input sound devices.
 * It also swaps the content, status, header and DPI view models shown beside those lists. Most
 * control comes through messenger handlers registered in OnActivated and through
 * OnSelectedItemChanged, which asks the owning device for its content view model with a
 * DeviceMessage request keyed by BaseId. Three _ignore flags let the code set a selection without
 * running the change handler that would rebuild content or reconfigure the audio engine. Device
 * and sound list edits are marshalled onto the UI thread, and _isVirtualDemoMode makes status,
 * header and layout messages be ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Common;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Composed.Models;
using BELDATIX.Devices;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.General;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Apps;
using BELDATIX.Models.Storages;
using BELDATIX.Services;
using BELDATIX.ViewModels.Apps;
using BELDATIX.ViewModels.InstantPair;
using BELDATIX.ViewModels.General;
using Serilog;
using Splat;

namespace BELDATIX.ViewModels;

public partial class NavigationShellViewModel : ObservableRecipient
{
    /// <summary>
    /// These getters read the resource strings on every access, so
    /// LocalizationManager_LanguageChanged only has to raise change notifications to make bindings
    /// pick up the new language.
    /// </summary>
    public static string ProifleTitle => Resources.ProfileTitle;

    public static string DevicesTitle => Resources.DevicesTitle;

    public static string InstantPairDevicesTitle => Resources.InstantPairDeviceTitle;

    public static string AppsTitle => Resources.AppsTitle;

    public static string Sound => Resources.Sound;

    public static string Settings => Resources.Settings;

    public static string DeviceDemo=> Resources.DeviceDemo;

    /// <summary>
    /// Set by the selection handler, by layout and virtual-product messages, and by the virtual
    /// back request; whether it is a VirtualDemoViewModel also decides if the content area takes
    /// full width.
    /// </summary>
    [ObservableProperty]
    private object _contentViewModel;

    /// <summary>
    /// Every assignment goes through OnSelectedItemChanged, which builds the matching content
    /// unless _ignoreSelectedItemUpdate is set.
    /// </summary>
    [ObservableProperty]
    private INavigationItem _selectedItem;

    /// <summary>
    /// Typed as object because the status area can receive a battery view model, a virtual-device
    /// header view model, or whatever a NavigateShellStatusMessage carries.
    /// </summary>
    [ObservableProperty]
    private object _statusViewModel;

    /// <summary>
    /// Only filled for devices in the Mouse category; each selection change clears it first.
    /// </summary>
    [ObservableProperty]
    private DPIViewModel _dpiViewModel;

    /// <summary>
    /// Can hold a plain TextBlock control, as InitVirtualStatusAndHeader shows, as well as any view
    /// model sent by a NavigateShellHeaderMessage.
    /// </summary>
    [ObservableProperty]
    private object _headerViewModel;

    [ObservableProperty]
    private HorizontalAlignment _headerAlignment = HorizontalAlignment.Center;

    /// <summary>
    /// Standard products kept in ascending category order by InsertNavigationItemByCategory; at
    /// most one entry per BaseId.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<INavigationItem> _navigationDevices = new ObservableCollection<INavigationItem>();

    [ObservableProperty]
    private ObservableCollection<INavigationItem> _navigationApps = new ObservableCollection<INavigationItem>();

    [ObservableProperty]
    private ObservableCollection<INavigationItem> _navigationGeneral = new ObservableCollection<INavigationItem>();

    /// <summary>
    /// A user change here is pushed to the audio engine by OnSelectedOutputSoundDeviceChanged;
    /// programmatic syncs bypass that through _ignoreSelectedOutputSoundDeviceUpdate.
    /// </summary>
    [ObservableProperty]
    private ISoundDeviceItem _selectedOutputSoundDevice;

    [ObservableProperty]
    private ObservableCollection<ISoundDeviceItem> _outputSoundDevices = new ObservableCollection<ISoundDeviceItem>();

    [ObservableProperty]
    private ISoundDeviceItem _selectedInputSoundDevice;

    [ObservableProperty]
    private ObservableCollection<ISoundDeviceItem> _inputSoundDevices = new ObservableCollection<ISoundDeviceItem>();


    /// <summary>
    /// Always holds exactly one ProfileNavigationItem, created in InitNavigationPanel; the profile
    /// handlers index [0] and rely on that.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<INavigationItem> _navigationProfiles = new ObservableCollection<INavigationItem>();

    /// <summary>
    /// Only SetMaxContentWidth sets this, and it only ever sets it to true.
    /// </summary>
    [ObservableProperty]
    private bool _isNavigationCollapsed = false;

    /// <summary>
    /// Recomputed on every SetMaxContentWidth call, so it is true only while the window width stays
    /// in the 912–1096 band.
    /// </summary>
    [ObservableProperty]
    private bool _isNavigationLocked = false;

    [ObservableProperty]
    private bool _isShowApps = false;

    /// <summary>
    /// NaN is the value UpdateMaxContentWidth uses when the content should take the full width.
    /// </summary>
    [ObservableProperty]
    private double _maxContentWidth = double.NaN;

    [ObservableProperty]
    private bool _isShowSoundSelection = true;

    /// <summary>
    /// Driven only by NavigateShellGrayOutMessage sent with the "NavigationShellViewModel" token.
    /// </summary>
    [ObservableProperty]
    private bool _isGrayOut = false;

    /// <summary>
    /// Only ever set to true in this class, when an update or restart is pending.
    /// </summary>
    [ObservableProperty]
    private bool _isAttentionNeededForSettings = false;

    /// <summary>
    /// Turned on as soon as any device's receiver supports the full instant-pair feature set;
    /// nothing here turns it off again.
    /// </summary>
    [ObservableProperty]
    private bool _isShowPairedDevices = false;

    [ObservableProperty]
    private ObservableCollection<INavigationItem> _instantPairDevices = new();

    /// <summary>
    /// True only while Home is shown through its app item; selection changes and layout updates
    /// reset it.
    /// </summary>
    [ObservableProperty]
    private bool _isShowSelviTecLogo = false;

    /// <summary>
    /// The generated NavigationSettingsClickedCommand opens a fresh SettingsViewModel as a main
    /// overlay, leaving the shell's selection and content untouched.
    /// </summary>
    [RelayCommand]

    public void NavigationSettingsClicked()
    {
       WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage()
        {
            NewOverlayViewModel = new SettingsViewModel()
        });
    }

    private readonly AudioEngineManager _audioEngineManager;
    private readonly CommunicationHubManager _communicationHubManager;
    /// <summary>
    /// While true, OnSelectedItemChanged returns at once, so the highlighted item can move within
    /// content that is already shown without that content being rebuilt.
    /// </summary>
    private bool _ignoreSelectedItemUpdate = false;
    /// <summary>
    /// Raised only around assignments made from audio-engine state, so echoing the engine's own
    /// choice does not send it back as a new request.
    /// </summary>
    private bool _ignoreSelectedOutputSoundDeviceUpdate = false;
    private bool _ignoreSelectedInputSoundDeviceUpdate = false;
    /// <summary>
    /// Content width chosen by the last window-width band matched; stays 0 until a width above 912
    /// has been seen.
    /// </summary>
    private double _defaultMaxContentWidth;
    /// <summary>
    /// Set from each NavigateShellContentMessage that carries an item; while true, content, status,
    /// header and layout messages are dropped.
    /// </summary>
    private bool _isVirtualDemoMode;

    public NavigationShellViewModel(AppStorage currentStorage, ProfileStorage currentProfile)
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

        // The panel is built before the profile subscriptions are made, so NavigationProfiles[0]
        // already exists when any profile handler runs; selecting Home here also loads its content
        // before activation.
        InitNavigationPanel(currentProfile);
        // Initial setup, subscribe to the initial profile
        currentProfile.PropertyChanged += CurrentProfile_PropertyChanged;

        // When the current profile changes, unsubscribe from the old one and subscribe to the new one
        currentStorage.CurrentProfileChanged += CurrentStorage_CurrentProfileChanged;
    }

    /// <summary>
    /// Titles of the Home and device demo items are plain values copied at creation, so they are
    /// reassigned here; the items are found by view-model type because their titles change with the
    /// language.
    /// </summary>
    private void LocalizationManager_LanguageChanged()
    {
        OnPropertyChanged(nameof(ProifleTitle));
        OnPropertyChanged(nameof(DevicesTitle));
        OnPropertyChanged(nameof(InstantPairDevicesTitle));
        OnPropertyChanged(nameof(AppsTitle));
        OnPropertyChanged(nameof(Sound));
        OnPropertyChanged(nameof(Settings));

        foreach (var item in NavigationGeneral)
        {
            if (item is AppNavigationItem appItem)
            {
                if (appItem.ViewModelType == typeof(HomeViewModel))
                {
                    item.Title = Resources.Home;
                }
            }
        }

        foreach (var item in NavigationApps)
        {
            if (item is AppNavigationItem appItem)
            {
                if (appItem.ViewModelType == typeof(VirtualDemoViewModel))
                {
                    item.Title = Resources.DeviceDemo;
                }
            }
        }
    }
  

    private void CurrentStorage_CurrentProfileChanged(ProfileStorage oldProfile, ProfileStorage newProfile)
    {
        // The game-link timer switches profiles on its own thread; the bound items are updated on
        // the UI thread.
        if (!Dispatcher.UIThread.CheckAccess())
        {
            // Invoke is synchronous, so the caller's profile switch waits until the subscriptions
            // and the profile item have been updated on the UI thread.
            Dispatcher.UIThread.Invoke(() => CurrentStorage_CurrentProfileChanged(oldProfile, newProfile));
            return;
        }

        // Unsubscribe from old profile
        if (oldProfile != null)
        {
            oldProfile.PropertyChanged -= CurrentProfile_PropertyChanged;
        }

        // Subscribe to new profile
        if (newProfile != null)
        {
            newProfile.PropertyChanged += CurrentProfile_PropertyChanged;

            // Update UI with new profile data
            if (NavigationProfiles[0] is ProfileNavigationItem profileItem)
            {
                var thumbnailPath = ThumbnailInfo.GetThumbnailPath(newProfile.Thumbnail);

                profileItem.IconPath = thumbnailPath;
                profileItem.Title = newProfile.Name;
            }
        }
    }

    // Profile changed handler
    private void CurrentProfile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (sender is ProfileStorage profile)
        {
            if (NavigationProfiles[0] is ProfileNavigationItem profileItem)
            {
                if (e.PropertyName == nameof(ProfileStorage.Thumbnail))
                {
                    var thumbnailPath = ThumbnailInfo.GetThumbnailPath(profile.Thumbnail);
                    profileItem.IconPath = thumbnailPath;
                }
                else if (e.PropertyName == nameof(ProfileStorage.Name))
                {
                    profileItem.Title = profile.Name;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the profile collection outright but appends to the general and app lists, so it
    /// relies on running once, from the constructor, while those lists are empty.
    /// </summary>
    private void InitNavigationPanel(ProfileStorage currentProfile)
    {
        var thumbnailPath = ThumbnailInfo.GetThumbnailPath(currentProfile.Thumbnail);
        NavigationProfiles = new ObservableCollection<INavigationItem>()
        {
            new ProfileNavigationItem(currentProfile.Name, thumbnailPath, new ProfilesViewModel())
        };

        var homeItem = new AppNavigationItem(
            BELDATIX.Assets.Languages.Resources.Home,
            "avares://BELDATIX/Assets/Icons/icon-general-home.svg",
            typeof(HomeViewModel));
        NavigationGeneral.Add(homeItem);

        var deviceDemoItem = new AppNavigationItem(
            BELDATIX.Assets.Languages.Resources.DeviceDemo,
            "avares://BELDATIX/Assets/Icons/icon-device-virtual.svg",
            typeof(VirtualDemoViewModel));
        NavigationApps.Add(deviceDemoItem);

        // This assignment runs OnSelectedItemChanged, which resolves HomeViewModel and turns on
        // the logo.
        SelectedItem = homeItem;
    }
   
    private void ResizeContentSpace(object sender, WindowResizedEventArgs e)
    {
        // Uses the client area width rather than the outer window width.
        SetMaxContentWidth(e.ClientSize.Width);
    }

    /// <summary>
    /// Maps the window width to a content width by band. For example, 1500 falls in 1440–1600 and
    /// gives 1056 + 72 = 1128, and 1000 gives 768 + 72 = 840 and also collapses and locks
    /// navigation. A width of 912 or less, or NaN, matches no band and keeps the previous value.
    /// </summary>
    private void SetMaxContentWidth(double windowWidth)
    {
        var lockNavigation = false;

        if (windowWidth > 1600)
        {
            _defaultMaxContentWidth = 1272 + 72;
        }
        else if (windowWidth <= 1600 && windowWidth > 1440)
        {
            _defaultMaxContentWidth = 1056 + 72;
        }
        else if (windowWidth <= 1440 && windowWidth > 1280)
        {
            _defaultMaxContentWidth = 864 + 72;
        }
        else if (windowWidth <= 1280 && windowWidth > 1096)
        {
            _defaultMaxContentWidth = 768 + 72;
        }
        else if (windowWidth <= 1096 && windowWidth > 912)
        {
            _defaultMaxContentWidth = 768 + 72;
            IsNavigationCollapsed = true;
            lockNavigation = true;
        }

        // Assigned on every call, so a width outside the 912–1096 band unlocks navigation,
        // although the collapsed state set above remains.
        IsNavigationLocked = lockNavigation;
        // Virtual demo content keeps the full width whichever band matched.
        UpdateMaxContentWidth(ContentViewModel is VirtualDemoViewModel, _defaultMaxContentWidth);
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // Translates a device sub-item reference into the matching item in the shell's own lists,
        // found first by BaseId and then by IconPath. Virtual devices only switch on demo mode and
        // are not matched.
        WeakReferenceMessenger.Default.Register<NavigateShellContentMessage>(this, (recipient, message) =>
        {
            if (message.Item != null)
            {
                var baseId = message.Item.BaseId;
                _isVirtualDemoMode = CommonUtils.IsVirtualDevice(baseId);
                if (_isVirtualDemoMode)
                {
                    return;
                }
                INavigationItem? matchingDevice = null;

                // Check NavigationDevices
                if (NavigationDevices != null)
                {
                    // The direct cast requires every entry in the list to be a
                    // DeviceNavigationItem.
                    matchingDevice = NavigationDevices.FirstOrDefault(x => ((DeviceNavigationItem)x).BaseId == baseId);
                }

                // Then check InstantPairDevices
                if (matchingDevice == null && InstantPairDevices != null)
                {
                    matchingDevice = InstantPairDevices.FirstOrDefault(x => ((DeviceNavigationItem)x).BaseId == baseId);
                }

                // Check SubItems for a match
                if (matchingDevice != null && matchingDevice.SubItems != null)
                {
                    // IconPath is what identifies the sub-item within one device; the first
                    // sub-item with an equal path is taken.
                    var targetSubSnacks = matchingDevice.SubItems.FirstOrDefault(x => x.IconPath == message.Item.IconPath);

                    if (targetSubSnacks != null)
                    {
                        if (SelectedItem != targetSubSnacks)
                        {
                            // Moves the selection only if a device registered under this BaseId
                            // answers the request.
                            var resp = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), baseId);
                            if (resp.HasReceivedResponse)
                            {
                                // When device content is already shown, the guard keeps
                                // OnSelectedItemChanged from rebuilding it; otherwise the full
                                // handler runs and loads the device content. The setter calls the
                                // handler synchronously, so resetting the flag on the next line is
                                // enough.
                                _ignoreSelectedItemUpdate = ContentViewModel is DeviceContentViewModel;
                                SelectedItem = targetSubSnacks;
                                _ignoreSelectedItemUpdate = false;
                            }
                        }
                    }
                }
            }
            
        });

        WeakReferenceMessenger.Default.Register<AudioEngineDeviceChangedMessage>(this, (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(
                       () =>
                       {
                           // The message carries the output and input BaseIds, so the sync does
                           // not have to query the engine.
                           SyncSelectedSoundDevicesAsync(msg.Value.Item1, msg.Value.Item2);
                       }
           );
        });
        WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (recp, msg) =>
        {
            var (manager, isConnected) = msg.Value;
            if (manager is AudioEngineManager && isConnected)
            {
                // After the audio engine (re)connects, both ids are read back from the engine
                // because no values are passed.
                SyncSelectedSoundDevicesAsync();
            }
        });

        // Only messages sent with this token reach the handler.
        WeakReferenceMessenger.Default.Register<NavigateShellGrayOutMessage, string>(this, "NavigationShellViewModel", (recipient, message) =>
        {
            IsGrayOut = message.IsGrayOut;
        });

        WeakReferenceMessenger.Default.Register<NavigateShellStatusMessage>(this, (recp, msg) =>
        {
            if (_isVirtualDemoMode)
            {
                return;
            }
            // Skipped in demo mode so the virtual device header built by
            // InitVirtualStatusAndHeader stays in place.
            StatusViewModel = msg.ViewModel;
        });

        WeakReferenceMessenger.Default.Register<NavigateShellHeaderMessage>(this, (recp, msg) =>
        {
            if (_isVirtualDemoMode)
            {
                return;
            }
            HeaderViewModel = msg.ViewModel;
            HeaderAlignment = msg.Alignment;
        });

        WeakReferenceMessenger.Default.Register<NavigationShellVirtualProductMessage>(this, (recp, msg) =>
        {
            // Replaces the content directly without touching SelectedItem, so the navigation
            // highlight does not change.
            ContentViewModel = VirtualProductViewModel.Create(msg.DeviceInfo);
        });

        WeakReferenceMessenger.Default.Register <VirtualDeviceHeaderInitMessage>(this, (recp, msg) =>
        {
            InitVirtualStatusAndHeader(msg.Device);
        });

        // Swaps the list entry that has the same BaseId for the device's current Navigation
        // object, stopping at the first match. Only NavigationDevices is searched, and the content
        // is replaced whether or not a match was found.
        WeakReferenceMessenger.Default.Register<UpdateNavigationShellLayoutMessage>(this, (recipient, message) =>
        {
            if (_isVirtualDemoMode)
            {
                return;
            }
            var device = message.Device;
            for (int i = 0; i < NavigationDevices.Count; i++)
            {
                if (NavigationDevices[i] is DeviceNavigationItem navItem)
                {
                    if (navItem.BaseId == device.DeviceInfo.BaseId &&
                        device.Navigation is not null)
                    {
                        NavigationDevices[i] = device.Navigation;
                        break;
                    }
                }
            }
            IsShowSelviTecLogo = false;
            ContentViewModel = device.ContentViewModel;
        });

        // Only the sound device entries are renamed here; both lists are searched because one
        // device can have an output and an input entry.
        WeakReferenceMessenger.Default.Register<DeviceNameChangedMessage, string>(this, "HomeViewModel", (recp, msg) =>
        {
            CommonUtils.RunOnUIThread(
                () =>
                {
                    var outputItem = OutputSoundDevices.OfType<SoundDeviceItem>().FirstOrDefault(i => i.BaseId == msg.BaseId);
                    if (outputItem != null)
                    {
                        outputItem.Title = msg.Name;
                    }

                    var inputItem = InputSoundDevices
                        .OfType<SoundDeviceItem>()
                        .FirstOrDefault(i => i.BaseId == msg.BaseId);
                    if (inputItem != null)
                    {
                        inputItem.Title = msg.Name;
                    }
                }
           );
        });

        WeakReferenceMessenger.Default.Register<VirtualDeviceSkuChangedMessage>(this, (r, message) =>
        {
            if (message.Device != null)
            {
                UpdateAllPreviewImages(message.Device, message.SKUColor);
            }
        });

        WeakReferenceMessenger.Default.Register<VirtualDeviceBackRequestedMessage>(this, (r, message) =>
        {
            StatusViewModel = null;
            HeaderViewModel = null;
            // Returns from a virtual product to the demo list, clearing the header and status that
            // InitVirtualStatusAndHeader had set.
            ContentViewModel = AppLocator.Current.GetService(typeof(VirtualDemoViewModel));
        });

        // Resize tracking only exists with a classic desktop lifetime; the first width comes from
        // Window.Width, which is NaN for a window sized to its content and then matches no band.
        var lifetime = Application.Current.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime;
        if (lifetime is not null)
        {
            lifetime.MainWindow.Resized += ResizeContentSpace;
            SetMaxContentWidth(lifetime.MainWindow.Width);
        }

        WeakReferenceMessenger.Default.Register<DeviceAddedMessage>(this,
         (r, m) =>
         {
             Notify_DeviceAdded(m.Value.Item1, m.Value.Item2);
         });

        WeakReferenceMessenger.Default.Register<DeviceRemovedMessage>(this, (r, m) =>
        {

            Notify_DeviceRemoved(m.Value);
        });

        // Seeds the lists with devices that were already present. The insert helpers skip BaseIds
        // they already hold, so a device found here and also announced by DeviceAddedMessage
        // appears once.
        var availableDevices = DeviceCenter.Instance.GetAvailableDevices();

        foreach (var device in availableDevices)
        {
            if (InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(device.DeviceInfo))
            {
                IsShowPairedDevices = true;
            }
            // Standard products go to NavigationDevices. Other products get an instant-pair entry
            // only if they support the full feature set, and otherwise get no navigation entry at
            // all.
            if (InstantPairHelper.IsStandardProduct(device.DeviceInfo))
            {
                InsertNavigationItemByCategory(device);
            }
            else
            {
                if (InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(device.DeviceInfo))
                {
                    InsertNavigationItemByCategoryForInstantPair(device);
                }
            }
            // Every device is offered to the sound lists; InsertSoundDevicesItem keeps only those
            // with audio support.
            InsertSoundDevicesItem(device);
        }

        // Runs after the sound lists are filled so the engine's current devices can be found;
        // being async void, it returns before the selection is made.
        SyncSelectedSoundDevicesAsync();
        _communicationHubManager.OnReceivedNotificationMessage += OnReceivedDeviceNotificationMessage;

        LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
        RegisterForNotifications();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        // Mirrors the registrations made in OnActivated so a deactivated shell stops reacting to
        // messages and window resizes.
        WeakReferenceMessenger.Default.Unregister<NavigateShellContentMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AudioEngineDeviceChangedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<NavigateShellGrayOutMessage>(this);
        WeakReferenceMessenger.Default.Unregister<NavigateShellStatusMessage>(this);
        WeakReferenceMessenger.Default.Unregister<NavigateShellHeaderMessage>(this);
        WeakReferenceMessenger.Default.Unregister<UpdateNavigationShellLayoutMessage>(this);
        WeakReferenceMessenger.Default.Unregister<DeviceNameChangedMessage, string>(this, "HomeViewModel");
        WeakReferenceMessenger.Default.Unregister<VirtualDeviceSkuChangedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<VirtualDeviceBackRequestedMessage>(this);

        var lifetime = Application.Current.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime;
        if (lifetime is not null)
        {
            lifetime.MainWindow.Resized -= ResizeContentSpace;
        }

        WeakReferenceMessenger.Default.Unregister<DeviceAddedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<DeviceRemovedMessage>(this);
        LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
        UnregisterForNotifications();
    }

    /// <summary>
    /// Reacts only to three-in-one dongle status notifications whose connection type is
    /// FirstConnectionViaUniAA. The payload is read as a FlatBuffers Message root, and the first
    /// three-in-one child device of the reported model, searched among all devices, gets an
    /// instant-pair notification overlay.
    /// </summary>
    private void OnReceivedDeviceNotificationMessage(Notification notification, byte[] payload)
    {
        if (notification == Notification.ThreeInOneDongleConnectionStatusNotification)
        {
            Message message = Message.GetRootAsMessage(new Google.FlatBuffers.ByteBuffer(payload));
            ThreeInOneDongleConnectionStatusNotification TIOConnectionStatus = message.ActionAsIncomingNotification().NotificationAsThreeInOneDongleConnectionStatusNotification();
            if (TIOConnectionStatus.ConnectionType == ThreeInOneConnectionType.FirstConnectionViaUniAA)
            {
                Log.Debug($"Received FirstConnectionViaUniAA");

                var device = DeviceCenter.Instance.GetAllDevices().FirstOrDefault(d => d.DeviceInfo.IsThreeInOneChild && d.DeviceInfo.DeviceModel == TIOConnectionStatus.Product);
                if (device is null)
                {
                    return;
                }
             
                WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage()
                {
                    NewOverlayViewModel = InstantPairNotificationViewModel.Create(device.DeviceInfo, device.DeviceInfo.DeviceModel.GetInstantPairConfiguration().NotificationPreveiwProperty)
                });

           
            }

        }
    }

    private void Notify_DeviceAdded(Device targetDevice, bool IsAvailableForDisplay)
    {
        // Devices not meant for display are dropped before any UI work is queued.
        if (!IsAvailableForDisplay)
        {
            return;
        }
        CommonUtils.RunOnUIThread(
           () =>
           {
               if (targetDevice != null)
               {
                   if (InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(targetDevice.DeviceInfo))
                   {
                       IsShowPairedDevices = true;
                   }
                   if (InstantPairHelper.IsStandardProduct(targetDevice.DeviceInfo))
                   {
                       InsertNavigationItemByCategory(targetDevice);
                   }
                   else
                   {
                       if (InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(targetDevice.DeviceInfo))
                       {
                           InsertNavigationItemByCategoryForInstantPair(targetDevice);
                       }
                   }
                   InsertSoundDevicesItem(targetDevice);
                   // Runs again after the new sound entries exist, so a newly attached device that
                   // the engine already uses becomes selected.
                   SyncSelectedSoundDevicesAsync();
               }
           }
         );
    }

    /// <summary>
    /// Removes everything tied to the device. Its navigation entry leaves whichever list holds it,
    /// a selection on that device falls back to Home, and its sound entries are matched by BaseId
    /// even when the device has no Navigation object.
    /// </summary>
    private void Notify_DeviceRemoved(Device targetDevice)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            // 先从 NavigationDevices 里移除对应的项
            if (targetDevice.Navigation is not null)
            {
                if (NavigationDevices.Contains(targetDevice.Navigation))
                {
                    NavigationDevices.Remove(targetDevice.Navigation);
                }
                else if (InstantPairDevices.Contains(targetDevice.Navigation))
                {
                    InstantPairDevices.Remove(targetDevice.Navigation);
                }

                // 检查当前选中的导航项是否为被移除设备的导航项
                if (SelectedItem is DeviceNavigationItem selectedItem &&
                    selectedItem.BaseId == targetDevice.DeviceInfo.BaseId)
                {
                    foreach (var item in NavigationGeneral)
                    {
                        if (item is AppNavigationItem appItem &&
                            appItem.ViewModelType == typeof(HomeViewModel))
                        {
                            // Selecting Home goes through OnSelectedItemChanged, which replaces
                            // the removed device's content and clears its status and DPI views.
                            SelectedItem = item;
                            break;
                        }

                    }
                }
            }

            // 再处理 OutputSoundDevices
            foreach (var soundItem in OutputSoundDevices.OfType<SoundDeviceItem>()
                         .Where(item => item.BaseId == targetDevice.DeviceInfo.BaseId)
                         .ToList())
            {
                // The matches are copied with ToList first because the collection cannot be
                // changed while it is being enumerated.
                OutputSoundDevices.Remove(soundItem);
            }

            // 最后处理 InputSoundDevices
            foreach (var soundItem in InputSoundDevices.OfType<SoundDeviceItem>()
                         .Where(item => item.BaseId == targetDevice.DeviceInfo.BaseId)
                         .ToList())
            {
                InputSoundDevices.Remove(soundItem);
            }
        });
    }



    /// <summary>
    /// Keeps NavigationDevices ordered by category. FindIndex returns the first listed category
    /// strictly greater than the new one. For categories A, C, C and a new device of category B,
    /// with A &lt; B &lt; C, it returns 1 and the device goes between A and the first C. An equal
    /// category never matches, so a new device lands after others of its kind, and -1 appends it.
    /// </summary>
    private void InsertNavigationItemByCategory(Device device)
    {
        if (device.Navigation is null)
        {
            return;
        }

        if (NavigationDevices.OfType<DeviceNavigationItem>().Any(nav => nav.BaseId == device.DeviceInfo.BaseId))
        {
            return;
        }

        // ToDictionary requires BaseIds to be unique among the available devices; a repeated key
        // throws.
        var allDevices = DeviceCenter.Instance.GetAvailableDevices().ToDictionary(d => d.DeviceInfo.BaseId);

        // 找到第一个比当前设备 Category 大的设备
        var indexToInsert = NavigationDevices
            .OfType<DeviceNavigationItem>()
            .Where(item => allDevices.TryGetValue(item.BaseId, out _))
            .Select(item => allDevices[item.BaseId].DeviceInfo.Category)
            .ToList()
            .FindIndex(category => category > device.DeviceInfo.Category);

        if (indexToInsert >= 0)
        {
            NavigationDevices.Insert(indexToInsert, device.Navigation);
        }
        else
        {
            NavigationDevices.Add(device.Navigation);
        }
    }

    /// <summary>
    /// Same ordering rule as InsertNavigationItemByCategory, applied to the instant-pair list.
    /// </summary>
    private void InsertNavigationItemByCategoryForInstantPair(Device device)
    {
        if (device.Navigation is null)
        {
            return;
        }

        if (InstantPairDevices.OfType<DeviceNavigationItem>().Any(nav => nav.BaseId == device.DeviceInfo.BaseId))
        {
            return;
        }

        var allDevices = DeviceCenter.Instance.GetAvailableDevices().ToDictionary(d => d.DeviceInfo.BaseId);

        // 找到第一个比当前设备 Category 大的设备
        var indexToInsert = InstantPairDevices
            .OfType<DeviceNavigationItem>()
            .Where(item => allDevices.TryGetValue(item.BaseId, out _)) 
            .Select(item => allDevices[item.BaseId].DeviceInfo.Category)
            .ToList()
            .FindIndex(category => category > device.DeviceInfo.Category);

        if (indexToInsert >= 0)
        {
            InstantPairDevices.Insert(indexToInsert, device.Navigation);
        }
        else
        {
            InstantPairDevices.Add(device.Navigation);
        }
    }

    private void InsertSoundDevicesItem(Device device)
    {
        // A device already listed in either sound list is skipped, so repeated add notifications
        // do not create duplicates.
        if (OutputSoundDevices.OfType<SoundDeviceItem>().Any(item => item.BaseId == device.DeviceInfo.BaseId) ||
            InputSoundDevices.OfType<SoundDeviceItem>().Any(item => item.BaseId == device.DeviceInfo.BaseId))
        {
            return;
        }

        var supportedFeatures = device.DeviceInfo.SupportedFeatures;

        if (!supportedFeatures.Contains(ConfigFeature.Audios))
        {
            return;
        }

        DeviceStorageData data = StorageCenter.Instance.GetDeviceStorage(device.DeviceInfo);
        // A user-set display name from device storage takes precedence over the model's default
        // name.
        var title = string.IsNullOrEmpty(data.DeviceDisplayName) ? device.DeviceInfo.DeviceModel.GetDisplayName() : data.DeviceDisplayName;
        // Mic-only devices get only an input entry; every other audio device gets an output and an
        // input entry sharing the same BaseId.
        if (device.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration().AudioEngineIsMicOnlyMode)
        {
            InputSoundDevices.Add(new SoundDeviceItem()
            {
               BaseId = device.DeviceInfo.BaseId,
               Title = title,
               IconPath = "avares://BELDATIX/Assets/Icons/icon-device-microphone.svg"
            });
        }
        else
        {
            OutputSoundDevices.Add(new SoundDeviceItem()
            {
                BaseId = device.DeviceInfo.BaseId,
                Title = title,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg"
            });

            InputSoundDevices.Add(new SoundDeviceItem()
            {
                BaseId = device.DeviceInfo.BaseId,
                Title = title,
                IconPath = "avares://BELDATIX/Assets/Icons/icon-device-microphone.svg"
            });
        }
     

    }

    private void UpdateMaxContentWidth(bool isTakeFullWidth, double defaultMaxContentWidth)
    {
        if (isTakeFullWidth)
        {
            MaxContentWidth = double.NaN;
        }
        else
        {
            MaxContentWidth = defaultMaxContentWidth;
        }
    }

    /// <summary>
    /// Marks the engine's current output and input devices as selected. Passed ids are used as
    /// given, and a null id is read from the engine. For example, ids (5, null) select the output
    /// with BaseId 5 and query only the input. If no entry matches, the existing selection is left
    /// as it is.
    /// </summary>
    private async void SyncSelectedSoundDevicesAsync(ulong? outputBaseId = null, ulong? inputBaseId = null)
    {
        try
        {
            var currentOutputBaseId = outputBaseId ?? await _audioEngineManager.GetOutputDeviceBaseId();
            var currentInputBaseId = inputBaseId ?? await _audioEngineManager.GetInputDeviceBaseId();
            var targetOutputItem = OutputSoundDevices.OfType<SoundDeviceItem>().FirstOrDefault(o => o.BaseId == currentOutputBaseId);
            if (targetOutputItem != null)
            {
                // The generated change handler runs inside the setter, so it sees the flag and
                // does not send this choice back to the engine.
                _ignoreSelectedOutputSoundDeviceUpdate = true;

                SelectedOutputSoundDevice = targetOutputItem;

                _ignoreSelectedOutputSoundDeviceUpdate = false;
            }
            var targetInputItem = InputSoundDevices.OfType<SoundDeviceItem>().FirstOrDefault(i => i.BaseId == currentInputBaseId);
            if (targetInputItem != null)
            {
                _ignoreSelectedInputSoundDeviceUpdate = true;

                SelectedInputSoundDevice = targetInputItem;

                _ignoreSelectedInputSoundDeviceUpdate = false;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged here because an async void method has no task through which a
            // caller could observe them.
            Log.Error(ex, "Failed to sync selected sound devices");
        }
   
    }

    partial void OnSelectedItemChanged(INavigationItem oldValue, INavigationItem newValue)
    {
        if (newValue == oldValue)
        {
            return;
        }
        // Lets code move the highlight without rebuilding content; see the
        // NavigateShellContentMessage handler.
        if (_ignoreSelectedItemUpdate)
        {
            return;
        }

        // A null selection leaves the current content shown.
        if (newValue == null)
        {
            return;
        }

        // Clears the extra panels first so no leftovers from the previous item survive; each
        // branch below fills in only the panels that apply to it.
        IsShowSelviTecLogo = false;
        DpiViewModel = null;
        StatusViewModel = null;
        HeaderViewModel = null;

        //Check If targeted is DeviceNavigationItem

        if (newValue is DeviceNavigationItem deviceItem)
        {
            // Asks the device registered under this BaseId for its content. If nothing answers,
            // the content stays as before but the cleared panels remain empty.
            var resp = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), deviceItem.BaseId);
            if (resp.HasReceivedResponse)
            {

                var deviceInfo = resp.Response.DeviceInfo;
                if (CommonUtils.IsDeviceAlive(deviceInfo))
                {
                    // A live device opens on the tab whose FeatureType matches the item, or on no
                    // tab if none matches; an offline device's content is shown without changing
                    // its tab.
                    var tabToSelect = resp.Response.ContentViewModel.TabItems.FirstOrDefault(i=>i.FeatureType == deviceItem.FeatureType);
                    resp.Response.ContentViewModel.CurrentTab = tabToSelect;
                }
                ContentViewModel = resp.Response.ContentViewModel;

                if (resp.Response.DeviceInfo.IsWirelessProduct)
                {
                    StatusViewModel = BatteryStatusViewModel.Create(deviceItem.BaseId);
                }

                if (resp.Response.DeviceInfo.Category == ProductCategory.Mouse)
                {
                    DpiViewModel = DPIViewModel.Create(resp.Response.DeviceInfo);
                }
                
            }
        }


        // Check If targeted is AppNavigationItem
        else if (newValue is AppNavigationItem appItem)
        {
            var vm = appItem.ViewModelType;
            if (vm != null)
            {
                // Prefers an instance from the locator and otherwise creates one, which requires a
                // public parameterless constructor.
                var viewModelInstance = AppLocator.Current.GetService(vm) ?? Activator.CreateInstance(vm);
                IsShowSelviTecLogo = (vm == typeof(HomeViewModel));
                ContentViewModel = viewModelInstance;
            }
        }

        //Special NavigateItem
        //Check If navigation item is ProfileNavigationItem
        else if (newValue is ProfileNavigationItem profileItem)
        {
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage()
            {
                NewOverlayViewModel = new ProfilesViewModel()
            });

            // The profile entry only opens the overlay. Restoring the previous item is posted so
            // it runs after this handler returns, and it re-enters the handler and rebuilds that
            // item's content.
            Dispatcher.UIThread.Post(() =>
                    SelectedItem = oldValue
                );
        }

        else
        {
            ContentViewModel = null;
        }

        // Evaluated after every branch, so the width always follows the content actually on
        // screen.
        UpdateMaxContentWidth(ContentViewModel is VirtualDemoViewModel,_defaultMaxContentWidth); //if target is virtual, So Take Full width

    }

    /// <summary>
    /// Applies a user's output choice, then reads it back from the engine. If the engine kept a
    /// different device, the selection is cleared on the UI thread; the resulting null does not
    /// pass the type check, so nothing further is sent.
    /// </summary>
    async partial void OnSelectedOutputSoundDeviceChanged(ISoundDeviceItem oldValue, ISoundDeviceItem newValue)
    {
        if (_ignoreSelectedOutputSoundDeviceUpdate)
        {
            return;
        }

        if (newValue is SoundDeviceItem soundDeviceItem)
        {
            await _audioEngineManager.SetOutputDeiviceBaseId(soundDeviceItem.BaseId);

            var currentOutputBaseId = await _audioEngineManager.GetOutputDeviceBaseId();
            if (currentOutputBaseId != soundDeviceItem.BaseId)
            {
                Dispatcher.UIThread.Post(() =>
                {
                    SelectedOutputSoundDevice = null;
                });
            }
        }
    }


    /// <summary>
    /// Input counterpart of OnSelectedOutputSoundDeviceChanged, with the same read-back and
    /// clearing.
    /// </summary>
    async partial void OnSelectedInputSoundDeviceChanged(ISoundDeviceItem oldValue, ISoundDeviceItem newValue)
    {
        if (_ignoreSelectedInputSoundDeviceUpdate)
        {
            return;
        }
        
        if (newValue is SoundDeviceItem soundDeviceItem)
        {
            await _audioEngineManager.SetInputDeviceBaseId(soundDeviceItem.BaseId);

            var currentInputBaseId = await _audioEngineManager.GetInputDeviceBaseId();
            if (currentInputBaseId != soundDeviceItem.BaseId)
            {
                Dispatcher.UIThread.Post(() =>
                {
                    SelectedInputSoundDevice = null;
                });
            }
        }
    }

    #region notification
    /// <summary>
    /// Calling this again without UnregisterForNotifications in between makes the messenger throw,
    /// since a recipient can hold one handler per message type and token.
    /// </summary>
    public void RegisterForNotifications()
    {
        WeakReferenceMessenger.Default.Register<AppUpdateStatusChangedMessage>(this, (recipient, message) =>
        {
            // Only pending-update and pending-restart statuses raise the flag; no status here
            // lowers it.
            if (message.Value.Item1 == AppUpdateStatus.UpdatePending ||
                message.Value.Item1 == AppUpdateStatus.RestartPending)
            {
                IsAttentionNeededForSettings = true;
            }
        });

        WeakReferenceMessenger.Default.Register<AddDeviceToastMessage>(this, (recipient, message) =>
        {
            var toast = message.Toast;
            if (toast is not null)
            {
                // Only rename and add toasts mark a device, and only in NavigationDevices; the
                // first entry with the matching BaseId is flagged.
                if (toast.Priority == ToastPriority.DeviceRenamed || toast.Priority == ToastPriority.DeviceAdded)
                {
                    foreach (var navItem in NavigationDevices)
                    {
                        if (navItem is DeviceNavigationItem deviceNavItem &&
                            deviceNavItem.BaseId == message.BaseId)
                        {
                            deviceNavItem.IsAttentionNeeded = true;
                            break;
                        }
                    }
                }
            }
        });
    }

    public void UnregisterForNotifications()
    {
        WeakReferenceMessenger.Default.Unregister<AppUpdateStatusChangedMessage>(this);
        WeakReferenceMessenger.Default.Unregister<AddDeviceToastMessage>(this);
    }

    #endregion
    #region common display

    /// <summary>
    /// Shows a virtual device starting from its first SKU. The previews are set to that SKU, the
    /// status area gets an SKU header selected at index 0, and the header shows the model's display
    /// name. SupportedSKUs must return at least one entry.
    /// </summary>
    private void InitVirtualStatusAndHeader(Device device)
    {
        var deviceInfo = device.DeviceInfo;
        var productSKUs = deviceInfo.DeviceModel.GetGeneralConfiguration().SupportedSKUs();
        UpdateAllPreviewImages(device, productSKUs[0]);
        StatusViewModel = VirtualDeviceHeaderViewModel.Create(device, deviceInfo.DeviceModel, productSKUs, 0);

        var productName = new TextBlock
        {
            Text = deviceInfo.DeviceModel.GetDisplayName(),
            FontSize = 20,
            FontWeight = FontWeight.Bold,
            FontFamily = RBNo31Font,
            Margin = new Thickness(10),
        };
        HeaderViewModel = productName;
    }

    /// <summary>
    /// Recolours every tab preview whose view model derives from PreviewViewModelBase; a device
    /// without a content view model is left unchanged.
    /// </summary>
    private void UpdateAllPreviewImages(Device device, SKUColor color)
    {
        var contentView = device.ContentViewModel;
        if (contentView is null)
        {
            return;
        }
        foreach (var previewViewModel in contentView.TabItems.Select(x => x.PreviewContentViewModel).OfType<PreviewViewModelBase>())
        {
            previewViewModel.UpdatePreviewImage(color, device.DeviceInfo);
        }
    }
    #endregion

    #region common assort
    //subReportID Mapping for Device Profile
    public enum SubReportIdDeviceType
    {
        /// <summary>
        /// Values are explicit so each member equals its sub-report ID: 0 for the main device and 1
        /// to 3 for the children.
        /// </summary>
        MainDevice = 0,
        ChildDevice1 = 1,
        ChildDevice2 = 2,
        ChildDevice3 = 3
    };
    /// <summary>
    /// Looked up once from the application resources and shared by all instances;
    /// InitVirtualStatusAndHeader uses it for the product name.
    /// </summary>
    private static readonly FontFamily RBNo31Font = (FontFamily)Application.Current.FindResource("RBNo31");
    #endregion
}
