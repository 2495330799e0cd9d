/*
 * Backs a two-choice selector between software and hardware control of one device, storing the
 * choice in a DeviceSettingsStorageData record. Activation shows the stored mode through
 * ChangeSelectedModeSilently, which skips the save path. A user change updates the record,
 * announces it with ChangeDeviceContentMessage on the device's channel, may show an explanation
 * dialog, and then saves app storage.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Controls;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Messages;
using BELDATIX.Models.Storages.Settings;
using System;
using System.Collections.ObjectModel;



namespace BELDATIX.ViewModels.Settings.Subpanels
{
    internal partial class ControlModePanelViewModel : ObservableRecipient
    {
        private bool _ignoreSeletedModeChanged;
        /// <summary>
        /// Used as the messenger channel for ChangeDeviceContentMessage; stays 0 when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly ulong _baseId;

        [ObservableProperty]
        private double _width = 234;

        [ObservableProperty]
        private double _height = 246;

        [ObservableProperty]
        private DeviceSettingsStorageData _deviceSettingsData;

        [ObservableProperty]
        private ObservableCollection<string> _modes = new();

        [ObservableProperty]
        private string _selectedMode;

        [ObservableProperty]
        private string _controlModeDescription;

        public ControlModePanelViewModel()
        {
            Modes.Add("Software");
            Modes.Add("Hardware");
        }

        public ControlModePanelViewModel(ulong baseId) : this()
        {
            _baseId = baseId;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Without a settings record there is nothing to show, and the selector keeps its
            // current value.
            if(DeviceSettingsData != null)
            {
                ChangeSelectedModeSilently(DeviceSettingsData.IsHardwareMode ? "Hardware" : "Software");
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        async partial void OnSelectedModeChanged(string value)
        {
            // The description is refreshed before the silent-change check, so it also follows
            // modes set from stored settings.
            ControlModeDescription = value == "Hardware" ?
                "Use your device’s onboard memory to save and run your settings without needing software. Since your device has finite storage (but infinite ambition), you’ll only be able to store limited profiles and effects."
                :
                "Draw unlimited power from an ancient, all-knowing source (BELDATIX itself! 🤯) to run your most advanced customizations in real-time.\u00A0Tremble before its awesome power!";

            if (_ignoreSeletedModeChanged)
                return;

            // The record is changed, announced and saved only for user changes, and only when a
            // record was supplied.
            if (DeviceSettingsData != null)
            {
                DeviceSettingsData.IsHardwareMode = value == "Hardware";
                WeakReferenceMessenger.Default.Send<ChangeDeviceContentMessage, ulong>(new ChangeDeviceContentMessage(), _baseId);

                // The dialog for the new mode keeps appearing until the user ticks its checkbox;
                // only a true IsChecked is stored, so this code can turn the setting on but never
                // off.
                if (DeviceSettingsData.IsDontShowModeSwitchMsg == false)
                {
                    DialogResults dialogResult = null;
                    if (DeviceSettingsData.IsHardwareMode)
                        dialogResult = await DialogType.SwitchToHWMode.ShowDialog<DialogResults>();
                    else
                        dialogResult = await DialogType.SwitchToSWMode.ShowDialog<DialogResults>();

                    if (dialogResult != null && dialogResult.IsChecked == true)
                    {
                        DeviceSettingsData.IsDontShowModeSwitchMsg = dialogResult.IsChecked;
                    }
                }
                // Saved whether or not a dialog was shown.
                StorageCenter.Instance.SaveAppStorage();
            }
        }

        private void ChangeSelectedModeSilently(string mode)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreSeletedModeChanged = true;
                SelectedMode = mode;
                _ignoreSeletedModeChanged = false;
            });
        }

        public static ControlModePanelViewModel Create(ulong deviceId, double width, double height, DeviceSettingsStorageData settingData)
        {
            // The initializer assigns DeviceSettingsData after construction, which is still before
            // activation reads it.
            return new ControlModePanelViewModel(deviceId)
            {
                Width = width,
                Height = height,
                DeviceSettingsData = settingData
            };
        }
    }
}
