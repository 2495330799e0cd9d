/*
 * Drives the device tab that lists the key action types a device supports and shows the selected
 * action's content. Create filters the device's supported actions, builds one ListItemInfo per
 * action with its name, icon and view model, and selects the first one. Selecting an action copies
 * its Content into Content. While active, it listens under the BaseId token for
 * FunctionAssignmentSaveMessage, stores the received assignments and colours into KeyStorage, and
 * saves app storage; ResetAllKeys sends a reset message under the same token.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Common.Keys;
using BELDATIX.Extensions;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.ViewModels.Keys.Devices;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Assets.Languages;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;
// ReSharper disable RedundantTypeArgumentsOfMethod

namespace BELDATIX.ViewModels.Keys
{
    public partial class KeysControlViewModel : ObservableRecipient, IDeviceTabViewModel
    {

        // Default selected action index
        private const int DEFAULT_INDEX = 0; 
        
        /// <summary>
        /// Width may range from 816 to 912, while height stays fixed at 296 in both MinSize and
        /// MaxSize.
        /// </summary>
        public Size MinSize => new Size(816, 296);

        public Size MaxSize => new Size(912, 296);

        /// <summary>
        /// Computed from DeviceModel on each read. Only CloudAlpha2Wireless gets its own text;
        /// every other model gets the shared resource string.
        /// </summary>
        public string AssignmentsHelperText
        {
            get
            {
                if (this.DeviceModel == Products.CloudAlpha2Wireless)
                {
                    return "Select a button to create a new assignment for it. Right click it to reset, disable, or change its color.";
                }

                return Resources.AssignmentsHelper;
            }
        }

        /// <summary>
        /// Base key ID
        /// </summary>
        [ObservableProperty]
        private ulong _baseId;

        [ObservableProperty]
        private Products _deviceModel;

        /// <summary>
        /// List of supported key actions
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ListItemInfo> _assignActions = new ObservableCollection<ListItemInfo>();

        /// <summary>
        /// Currently selected action
        /// </summary>
        [ObservableProperty]
        private ListItemInfo _currentAction;

        /// <summary>
        /// Content to display (usually a data template bound to CurrentAction)
        /// </summary>
        [ObservableProperty]
        private object _content;

        /// <summary>
        /// Key storage data for managing stored keys
        /// </summary>
        [ObservableProperty]
        private KeyStorageData _keyStorage;

        public KeysControlViewModel()
        {
            // Sample data is built only in the designer. At run time, this constructor leaves the
            // action list empty and Create fills it.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                this.BaseId = 7799076;

                // Unlike Create, the designer list is not filtered, and each action's view model
                // gets an empty macro collection.
                var supportedActions = CommunicationHub.Products.CloudAlpha2Wireless.GetDeviceKeyConfiguration().GetSupportedKeyActionTypes();

                ObservableCollection<ListItemInfo> temp_actions = new ObservableCollection<ListItemInfo>();

                foreach (var action in supportedActions)
                {
                    temp_actions.Add(new ListItemInfo()
                    {
                        Name = action.GetName(Products.CloudAlpha2Wireless),
                        IconPath = action.GetSvgPath(Products.CloudAlpha2Wireless),
                        Content = action.GetViewModel(this.BaseId, Products.CloudAlpha2Wireless, new ObservableCollection<MacroStorageConfig>())
                    });
                }

                this.AssignActions = temp_actions;

                if (AssignActions.Count > DEFAULT_INDEX)
                {
                    this.CurrentAction = AssignActions[DEFAULT_INDEX];
                }
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // The handler is registered under BaseId as read at activation, so BaseId must already
            // be set, as Create's initializer does.
            WeakReferenceMessenger.Default.Register<FunctionAssignmentSaveMessage, ulong>(this, BaseId, (recipient, keySaveMessage) =>
            {
                // Assignments and colours are applied independently, so a message may carry either
                // one. With no KeyStorage, neither is stored, but app storage is still saved.
                if (keySaveMessage.StorageAssignments != null)
                {
                    KeyStorage?.SetKeyStorageAssignments(keySaveMessage.StorageAssignments);
                }
                
                if (keySaveMessage.Colors != null)
                {
                    KeyStorage?.SetKeyStorageColors(keySaveMessage.Colors);
                }

                StorageCenter.Instance.SaveAppStorage();
            });
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            WeakReferenceMessenger.Default.Unregister<FunctionAssignmentSaveMessage, ulong>(this, BaseId);
        }

        [RelayCommand]
        public void ResetAllKeys()
        {
            // Only recipients registered for ResetFunctionAssignmentMessage under this BaseId
            // receive the reset; this view model does not handle it itself.
            WeakReferenceMessenger.Default.Send(new ResetFunctionAssignmentMessage(), BaseId);
        }


        public static KeysControlViewModel Create(DeviceInformation deviceInfo, KeyStorageData keyStorage)
        {
            // For example, a device supporting Macro, then an action type not in the list below,
            // then KeysAndButtons yields Macro and KeysAndButtons, and Macro becomes
            // CurrentAction.
            var supportedActions = deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetSupportedKeyActionTypes();

            // Only these action types are offered, in the device's own order
            var tempSupportedList = new List<KeyActionType>
            {
                KeyActionType.KeysAndButtons,
                KeyActionType.Macro,
                KeyActionType.DeviceSpecific,
            };

            // Filtering the device's list keeps its order and drops every action type not named
            // above. If none remain, no action is selected.
            var actions = new ObservableCollection<KeyActionType>(supportedActions.Where(action => tempSupportedList.Contains(action)).ToList());

            var temp_supported_actions = new ObservableCollection<ListItemInfo>();

            foreach (var action in actions)
            {
                // Every action's view model is built here up front, using the device's stored
                // macro presets.
                temp_supported_actions.Add(new ListItemInfo()
                {
                    Name = action.GetName(deviceInfo.DeviceModel),
                    IconPath = action.GetSvgPath(deviceInfo.DeviceModel),
                    Content = action.GetViewModel(deviceInfo.BaseId, deviceInfo.DeviceModel, keyStorage.MacroStroagePresets)
                });
            }

            // Assigning CurrentAction runs OnCurrentActionChanged, which sets Content.
            // ElementAtOrDefault gives null when no action survives the filter, which leaves
            // Content unset.
            return new KeysControlViewModel()
            {
                BaseId = deviceInfo.BaseId,
                AssignActions = temp_supported_actions,
                CurrentAction = temp_supported_actions.ElementAtOrDefault(DEFAULT_INDEX),
                KeyStorage = keyStorage,
                DeviceModel = deviceInfo.DeviceModel
            };
        }

        /// <summary>
        /// A null selection leaves the previous Content in place rather than clearing it.
        /// </summary>
        partial void OnCurrentActionChanged(ListItemInfo? value)
        {
            if (value != null)
            { 
                Content = value.Content!;
            }
        }
    }

}
