/*
 * Builds the buttons tab for one device as a list of assignable action categories, each item
 * carrying its own content view model. Selecting an item copies its content into Content, which
 * the view shows. The reset command does not touch keys itself: it broadcasts a message tagged
 * with BaseId, and the gamepad preview registered under the same id clears its assignments. At
 * design time the constructor fills sample data; at runtime instances come from Create.
 */
using CommunicationHub;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Common.Keys;
using BELDATIX.Extensions;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Buttons;

using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Buttons
{
    internal partial class ButtonsControlViewModel : ObservableRecipient, IDeviceTabViewModel
    {
        [ObservableProperty]
        private UInt64 _baseId;

        [ObservableProperty]
        private ListItemInfo _currentAction;

        [ObservableProperty]
        private object _content;

        const Int32 DEFAULT_INDEX = 0;

        /// <summary>
        /// Width may range from 816 to 912 while height is fixed at 296, so the tab only stretches
        /// horizontally.
        /// </summary>
        public Avalonia.Size MinSize => new Avalonia.Size(816, 296);

        public Avalonia.Size MaxSize => new Avalonia.Size(912, 296);

        [ObservableProperty]
        public ObservableCollection<ListItemInfo> _assignActions =
            [];

        [ObservableProperty]
        private ButtonStorageData? _storage;

        public ButtonsControlViewModel()
        {
            // The sample id string is parsed as base 16; outside the designer the constructor
            // leaves every property unset and Create fills them.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                this.BaseId = Convert.ToUInt64("0x770124", 16);
                var supportedActionList = DeviceModelExtension.GetDeviceKeyConfiguration(Products.ClutchTalon).GetSupportedKeyActionTypes();

                var items = new ObservableCollection<ListItemInfo>();
                foreach (var action in supportedActionList)
                {
                    items.Add(new ListItemInfo
                    {
                        Name = action.GetName(Products.ClutchTalon),
                        IconPath = action.GetSvgPath(Products.ClutchTalon),
                        Content = action.GetViewModel(Convert.ToUInt64("0x770124", 16), Products.ClutchTalon)
                    });
                }

                this.AssignActions = items;
                // Guards the default selection so an empty sample list leaves CurrentAction null
                // instead of throwing.
                if (AssignActions.Count > DEFAULT_INDEX)
                {
                    this.CurrentAction = AssignActions[DEFAULT_INDEX];
                }
            }
        }

        [RelayCommand]
        public void ResetAllKeys()
        {
            // The BaseId token limits delivery to recipients registered for this device, so other
            // connected devices are not reset.
            WeakReferenceMessenger.Default.Send(new ResetFunctionAssignmentMessage(), BaseId);
        }

        public static ButtonsControlViewModel Create(
            DeviceInformation deviceInfo,
            ButtonStorageData? storage)
        {
            var supportedActionList = deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetSupportedKeyActionTypes();

            // Only these two categories are offered in this tab; any other type the device
            // supports is dropped here.
            var tempSupportedList = new List<KeyActionType>(2) { KeyActionType.KeysAndButtons, KeyActionType.DeviceSpecific };
            // Filtering keeps the device's own order, not the order above: if the device lists
            // DeviceSpecific before KeysAndButtons, DeviceSpecific becomes index 0 and is selected
            // by default.
            var uniqueActions = new ObservableCollection<KeyActionType>(supportedActionList
                                                            .Where(action => tempSupportedList
                                                            .Contains(action))
                                                            .ToList());

            var items = new ObservableCollection<ListItemInfo>();
            foreach (var action in uniqueActions)
            {
                items.Add(new ListItemInfo
                {
                    Name = action.GetName(deviceInfo.DeviceModel),
                    IconPath = action.GetSvgPath(deviceInfo.DeviceModel),
                    Content = action.GetViewModel(deviceInfo.BaseId, deviceInfo.DeviceModel, [])
                });
            }

            // Requires at least one of the two categories to be supported, otherwise
            // items[DEFAULT_INDEX] throws. Setting CurrentAction here fires
            // OnCurrentActionChanged, so Content is ready before the view binds.
            var viewModel = new ButtonsControlViewModel
            {
                BaseId = deviceInfo.BaseId,
                AssignActions = items,
                CurrentAction = items[DEFAULT_INDEX],
                Storage = storage
            };

            return viewModel;
        }

        partial void OnCurrentActionChanged(ListItemInfo? value)
        {
            // A null selection keeps the previous Content rather than blanking the panel.
            if (value != null)
            {
                this.Content = value.Content;
            }
        }
    }
}
