/*
 * Drives a settings pane with two selectable lists, general sections in SettingItems and
 * device-manager entries in DeviceManagerItems. Picking an entry in either list swaps
 * ContentViewModel and clears the selection in the other list, so only one list shows a highlight.
 * Setting Navigation opens a section from code, and a pending value is applied again on
 * activation. Activation subscribes to language changes and messenger messages, and deactivation
 * removes those subscriptions. Changing sections and closing are blocked while IAppState reports
 * devices being updated.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Devices;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using BELDATIX.Services;
using BELDATIX.Services.Containers;
using BELDATIX.ViewModels.General.DeviceManager;
using BELDATIX.ViewModels.InstantPair;
using Serilog;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;

namespace BELDATIX.ViewModels.General
{
    public partial class SettingsViewModel : ObservableRecipient
    {
        #region Fields

        /// <summary>
        /// Resolved in the constructor and read by RegisterForNotifications to get the current
        /// update status.
        /// </summary>
        private readonly AppUpdateService _appUpdateService;

        #endregion

        #region Public Properties

        [ObservableProperty]
        private ListItemInfo? _currentSettingItem;

        /// <summary>
        /// Index 0 always holds Devices, and index 1 holds InstantPair if it was added;
        /// LanguageChanged renames the items by this position.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ListItemInfo> _deviceManagerItems;

        [ObservableProperty]
        private ListItemInfo? _currentDeviceManagerItem;

        
        /// <summary>
        /// Bound content area; the shown code sets it to a GeneralSettingsViewModel, a
        /// DeviceManagerViewModel or an InstantPairDeviceManagerViewModel.
        /// </summary>
        [ObservableProperty]
        private ObservableObject _contentViewModel;

        /// <summary>
        /// Setting this runs the generated OnNavigationChanged hook, so the content switches at
        /// once.
        /// </summary>
        [ObservableProperty]
        private SettingsSection? _navigation;

        #endregion

        #region Static Properties
        /// <summary>
        /// Static properties raise no change notifications, so LanguageChanged raises them by name
        /// to refresh bound text.
        /// </summary>
        public static string NeedHelp => Resources.NeedHelp;
        public static string GetSupport => Resources.GetSupport;
        public static string SettingsTitle => Resources.SettingsTitle;
        public static string DeviceManagerTitle => Resources.DeviceManagerTitle;

        #endregion

        #region UI Bindable Collection

        [ObservableProperty]
        private ObservableCollection<ListItemInfo> _settingItems = new ObservableCollection<ListItemInfo>();

        #endregion

        #region Properties
        [ObservableProperty]
        private bool _isSettingsVisible = true;

        /// <summary>
        /// The DeviceManager section has no entry here, so only the three general sections may
        /// index this map. Its values are the same instances shown in SettingItems.
        /// </summary>
        internal Dictionary<SettingsSection, ListItemInfo> SettingNavigationDic = new()
        {
            { SettingsSection.Interface ,new(){Name = Resources.Interface}},
            { SettingsSection.Startup, new(){Name = Resources.Startup}},
            { SettingsSection.About,new(){Name = Resources.About} }
        };

        #endregion

        #region Constructor
        public SettingsViewModel()
        {
            _appUpdateService = AppLocator.Current.GetRequiredService<IContainerService, AppUpdateService>();  
            DeviceManagerItems = [new ListItemInfo(){Name = Resources.Devices}];
            // InstantPair is listed only when at least one available device's receiver supports
            // the full feature set.
            if (DeviceCenter.Instance.GetAvailableDevices().FirstOrDefault(d => InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(d.DeviceInfo)) != null)
            {
                DeviceManagerItems.Add(new ListItemInfo(){Name = Resources.InstantPair});
            }
            
            // The list shares item references with SettingNavigationDic, so renaming a dictionary
            // value also renames the shown item.
            SettingItems = new ObservableCollection<ListItemInfo>(SettingNavigationDic.Values);
            ContentViewModel = new GeneralSettingsViewModel(this);
        }
        #endregion

        #region Event Subscription Handlers
        protected override void OnActivated()
        {
            base.OnActivated();
            LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
            RegisterForNotifications();

            // A request stored before activation is replayed here. The backing field is then
            // cleared directly, which raises no PropertyChanged and does not call the hook again.
            if (Navigation != null)
            {
                OnNavigationChanged(Navigation);
                _navigation = null;
            }

            // The InstantPair entry is added only if it is missing and a supported receiver is
            // present, so repeated messages add no duplicates.
            WeakReferenceMessenger.Default.Register<DisplayInstantPairListItem>(this, (recp, msg) =>
            {
                if (DeviceManagerItems?.FirstOrDefault(d => d.Name == Resources.InstantPair) == null)
                {
                    if (DeviceCenter.Instance.GetAvailableDevices().FirstOrDefault(d => InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(d.DeviceInfo)) != null)
                    {
                        DeviceManagerItems?.Add(new ListItemInfo(){Name = Resources.InstantPair});
                    }
                }
            });
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Each activation adds a handler, so without this removal the handlers would pile up
            // across activations.
            LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
            UnregisterForNotifications();
            WeakReferenceMessenger.Default.Unregister<DisplayInstantPairListItem>(this);
        }

        private void LocalizationManager_LanguageChanged()
        {
            OnPropertyChanged(nameof(NeedHelp));
            OnPropertyChanged(nameof(GetSupport));
            OnPropertyChanged(nameof(SettingsTitle));
            OnPropertyChanged(nameof(DeviceManagerTitle));


            // Names are replaced in place on the shared items rather than by rebuilding the
            // collections, so selections and references stay valid.
            foreach (var kvp in SettingNavigationDic)
            {
                switch (kvp.Key)
                {
                    case SettingsSection.Interface:
                        kvp.Value.Name = Resources.Interface;
                        break;
                    case SettingsSection.Startup:
                        kvp.Value.Name = Resources.Startup;
                        break;
                    case SettingsSection.About:
                        kvp.Value.Name = Resources.About;
                        break;
                }
            }

            // Name matching in OnCurrentDeviceManagerItemChanged compares against current
            // resources, so the names must be refreshed here. The slot order set up in the
            // constructor decides each item's name.
            for (var i = 0; i < DeviceManagerItems?.Count; i++)
            {
                if (i == 0)
                {
                    DeviceManagerItems[i].Name = Resources.Devices;
                }else if (i == 1)
                {
                    DeviceManagerItems[i].Name = Resources.InstantPair;
                }
            }
        }

        /// <summary>
        /// Failures are logged, not rethrown: a null start info is logged, and so is any exception
        /// from building it or from Process.Start.
        /// </summary>
        [RelayCommand]
        private static void OpenWebLink(string? url)
        {
            try
            {
                var processObj = CommonUtils.GetLaunchBrowserProcessStartInfo(url);
                if (processObj != null)
                    Process.Start(processObj);
                else
                {
                    Log.Error($"Failed to create ProcessStartInfo:{url}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to open link:{url}");
            }
        }

        [RelayCommand]
        public void CloseSettings()
        {
            // The command does nothing while any device is updating.
            if (AppLocator.Current.GetService<IAppState>().UpdatingDevices.Count > 0)
            {
                return;
            }
            IsSettingsVisible = false;
            // A null overlay view model asks the main view to drop its overlay.
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage { NewOverlayViewModel = null });
        }

        internal void ShowReleaseNodes()
        {
            IsSettingsVisible = false;
            // The release notes view model gets this instance, so it can refer back to the
            // settings.
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage { NewOverlayViewModel = new ReleaseNotesViewModel(this) });
        }

        public void RegisterForNotifications()
        {

            // The current status is applied first because the message below reports only later
            // changes. The flag is only ever set here, never cleared.
            var currentAppUpdateStatus = _appUpdateService.GetCurrentStatus();
            if (currentAppUpdateStatus == AppUpdateStatus.UpdatePending ||
                currentAppUpdateStatus == AppUpdateStatus.RestartPending)
            {
                foreach (var item in SettingItems)
                {
                    if (item?.Name == Resources.About)
                    {
                        item.IsAttentionNeeded = true;
                        break;
                    }
                }
            }

            WeakReferenceMessenger.Default.Register<AppUpdateStatusChangedMessage>(this, (recipient, message) =>
            {
                // Only the first tuple element is used, and statuses other than the two pending
                // ones are ignored.
                var (status, _, _) = message.Value;
                switch (status)
                {
                    case AppUpdateStatus.UpdatePending:
                    case AppUpdateStatus.RestartPending:
                        {
                            foreach (var item in SettingItems)
                            {
                                if (item?.Name == Resources.About)
                                {
                                    item.IsAttentionNeeded = true;
                                    break;
                                }
                            }
                        }

                        break;
                }
            });
        }

        public void UnregisterForNotifications()
        {
            WeakReferenceMessenger.Default.Unregister<AppUpdateStatusChangedMessage>(this);
        }

        #endregion

        #region On Changed Methods

        partial void OnCurrentSettingItemChanged(ListItemInfo? value)
        {
            if (value is not null)
            {
                if (AppLocator.Current.GetService<IAppState>().UpdatingDevices.Count > 0)
                {
                    // The selection is reverted while devices are updating. The re-entrant call
                    // with null does nothing.
                    CurrentSettingItem = null;
                    return;
                }

                // An existing general settings view model is reused and only its section changes.
                if (ContentViewModel is not GeneralSettingsViewModel settingsContentVm)
                {
                    settingsContentVm = new GeneralSettingsViewModel(this);
                    ContentViewModel = settingsContentVm;
                }

                settingsContentVm.SelectedSection = value;
                // This re-enters OnCurrentDeviceManagerItemChanged with null, which is a no-op, so
                // the two handlers do not bounce.
                CurrentDeviceManagerItem = null;
            }
        }

        partial void OnCurrentDeviceManagerItemChanged(ListItemInfo? value)
        {
            if (value is not null)
            {
                // An item with any other name leaves the content as it is but still clears the
                // settings selection. Unlike OnCurrentSettingItemChanged, this handler has no
                // check for devices being updated.
                if (value.Name == Resources.Devices)
                {
                    ContentViewModel = new DeviceManagerViewModel();
                }else if (value.Name == Resources.InstantPair)
                {
                    ContentViewModel = new InstantPairDeviceManagerViewModel();
                }
                CurrentSettingItem = null;
            }
        }

        partial void OnNavigationChanged(SettingsSection? value)
        {
            if (value == null) return;
            
            switch (value)
            {
                case SettingsSection.About:
                case SettingsSection.Interface:
                case SettingsSection.Startup:
                {
                    if (ContentViewModel is not GeneralSettingsViewModel settingsContentVm)
                    {
                        settingsContentVm = new GeneralSettingsViewModel(this);
                        ContentViewModel = settingsContentVm;
                    }

                    settingsContentVm.SelectedSection = SettingNavigationDic[value.Value];
                    // Assigning this runs OnCurrentSettingItemChanged, which sets the same
                    // SelectedSection again. If devices are updating, that handler resets the
                    // highlight to null, while the SelectedSection set just before it stays.
                    CurrentSettingItem = SettingNavigationDic[value.Value];
                    CurrentDeviceManagerItem = null;
                    break;
                }
                case SettingsSection.DeviceManager:
                {
                    // An existing DeviceManagerViewModel is kept. CurrentDeviceManagerItem is not
                    // set, so no device-manager entry gets highlighted.
                    if (ContentViewModel is not DeviceManagerViewModel)
                    {
                        ContentViewModel = new DeviceManagerViewModel();
                    }

                    CurrentSettingItem = null;
                    break;
                }
                
            }
            
        }


        #endregion
    }
}
