/*
 * Backs a picker for a wireless device's automatic sleep time, offering one label per AutoPowerOff
 * member and exchanging the choice with the device in seconds. On activation it requests the
 * device's info over the messenger on the BaseId channel, reads the current sleep time through
 * CommunicationHubManager, clamps it into the range the enum covers, and shows it without writing
 * it back. A user selection goes the other way: the label is matched to its enum member, converted
 * to seconds and written to the device. The _ignoreSeletedOptionChanged flag keeps these two paths
 * apart.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Linq;


namespace BELDATIX.ViewModels.Settings.Subpanels
{
    internal partial class AutoPowerOffPanelViewModel : ObservableRecipient
    {
        private readonly CommunicationHubManager _communicationHubManager;
        /// <summary>
        /// Set only while ChangeSelectedOptionSilently assigns SelectedOption, so a value read from
        /// the device is not sent back to it.
        /// </summary>
        private bool _ignoreSeletedOptionChanged;

        [ObservableProperty]
        private double _width = 234;

        [ObservableProperty]
        private double _height = 59;

        [ObservableProperty]
        private ulong _baseId;

        [ObservableProperty]
        private ObservableCollection<string> _options = new();

        [ObservableProperty]
        private string _selectedOption;

        partial void OnSelectedOptionChanged(string value)
        {
            if (_ignoreSeletedOptionChanged)
                return;

            // Finds the member whose label equals the chosen text; if none matches, such as for
            // null, nothing is sent.
            foreach (AutoPowerOff autoPowerOff in Enum.GetValues(typeof(AutoPowerOff)))
            {
                if (value == GetOptionsString(autoPowerOff))
                {
                    _communicationHubManager.SetWirelessRFDeviceSleepTime(BaseId, 1, AutoPowerOffToSeconds(autoPowerOff));
                    break;
                }
            }
        }

        public AutoPowerOffPanelViewModel()
        {
            _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

            // Labels are added in enum declaration order; a member missing from GetOptionsString's
            // switch would make construction throw.
            foreach (AutoPowerOff autoPowerOff in Enum.GetValues(typeof(AutoPowerOff)))
                Options.Add(GetOptionsString(autoPowerOff));
        }

        public static AutoPowerOffPanelViewModel Create(ulong baseId, double width, double height)
        {
            return new AutoPowerOffPanelViewModel { BaseId = baseId, Width = width, Height = height };
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            var getDeviceInfoMsg = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
            // Stops without touching the device in the designer, when no recipient answered the
            // request, or when the device is not reported alive.
            if (Design.IsDesignMode || !getDeviceInfoMsg.HasReceivedResponse || CommonUtils.IsDeviceAlive(getDeviceInfoMsg.Response.DeviceInfo) == false)
                return;

            var response = _communicationHubManager.GetWirelessRFDeviceSleepTime(BaseId, 1);
            if (response == null)
                return;

            uint sleepTimeSec = response.Value.SleepTime;
            // The smallest and largest enum values bound the accepted sleep time; a device value
            // outside that range is overwritten on the device with the nearer bound before it is
            // shown.
            AutoPowerOff autoPowerOffToCheck = (AutoPowerOff)Enum.GetValues(typeof(AutoPowerOff)).Cast<uint>().Min();

            uint availableMaxSleepTimeSec = Enum.GetValues(typeof(AutoPowerOff)).Cast<uint>().Max();

            uint availableMinSleepTimeSecInSec = AutoPowerOffToSeconds(autoPowerOffToCheck);
            uint availableMaxSleepTimeSecInSec = AutoPowerOffToSeconds((AutoPowerOff)availableMaxSleepTimeSec);

            if (sleepTimeSec < availableMinSleepTimeSecInSec)
            {
                _communicationHubManager.SetWirelessRFDeviceSleepTime(BaseId, 1, availableMinSleepTimeSecInSec);
                sleepTimeSec = availableMinSleepTimeSecInSec;
            }
            else if (sleepTimeSec > availableMaxSleepTimeSecInSec)
            {
                _communicationHubManager.SetWirelessRFDeviceSleepTime(BaseId, 1, availableMaxSleepTimeSecInSec);
                sleepTimeSec = availableMaxSleepTimeSecInSec;
            }

            ChangeSelectedOptionSilently(GetOptionsString(SecondsToAutoPower(sleepTimeSec)));
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private static uint AutoPowerOffToSeconds(AutoPowerOff autoPowerOff)
        {
            // Enum values count minutes; a member worth 10 becomes 600 seconds.
            return (uint)autoPowerOff * 60;
        }

        private static AutoPowerOff SecondsToAutoPower(uint seconds)
        {
            // Integer division drops leftover seconds, so 659 maps to the member worth 10; a
            // result that matches no listed member makes GetOptionsString throw.
            return (AutoPowerOff)(seconds / 60);
        }

        private static string GetOptionsString(AutoPowerOff autoPowerOff)
        {
            return autoPowerOff switch
            {
                AutoPowerOff.Mins10 => "10 minutes",
                AutoPowerOff.Mins20 => "20 minutes",
                AutoPowerOff.Mins30 => "30 minutes",
                AutoPowerOff.Never => "Never",
                _ => throw new ArgumentOutOfRangeException(nameof(autoPowerOff), $"{autoPowerOff} is not supported by GetOptionsString"),
            };
        }

        private void ChangeSelectedOptionSilently(string option)
        {
            // The generated setter runs OnSelectedOptionChanged synchronously, so the flag is
            // already set when the handler checks it.
            CommonUtils.RunOnUIThread(() =>
            {
                _ignoreSeletedOptionChanged = true;
                SelectedOption = option;
                _ignoreSeletedOptionChanged = false;
            });
        }
    }
}
