/*
 * Keeps a battery indicator in step with one wireless device, identified by BaseId. Setting BaseId
 * queries the device over the messenger, fills BatteryLevel and BatteryStatus, then sets
 * IsDisplayed from the status. While active, battery-level and charging broadcasts for the same
 * BaseId trigger that same query, so values come from the device response and not from the
 * broadcast payload. Create sets BaseId in an object initializer, so the first query runs before
 * activation.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Controls.Status;
using BELDATIX.Messages;
using BELDATIX.Common.Messages.General;

namespace BELDATIX.ViewModels.Apps
{
    public partial class BatteryStatusViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private double _batteryLevel;

        [ObservableProperty]
        private BatteryStatusType _batteryStatus;

        [ObservableProperty]
        private ulong? _baseId;


        [ObservableProperty]
        private bool _isDisplayed;


        /// <summary>
        /// In the designer, fixed sample values show a visible indicator at 80% and not charging.
        /// </summary>
        public BatteryStatusViewModel()
        {
            if (Design.IsDesignMode)
            {
                IsDisplayed = true;
                BatteryLevel = 80d;
                BatteryStatus = BatteryStatusType.NotCharging;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Register to BatteryLevelMessage.
            WeakReferenceMessenger.Default.Register<WirelessDeviceBatteryLevelMessage>(
                this,
                (_, message) =>
                {
                    // Only messages whose first item equals BaseId apply; a null BaseId matches
                    // none of them.
                    if (message.Value.Item1 == BaseId)
                    {
                        // A level change refreshes level and status but leaves IsDisplayed as it
                        // was.
                        UpdateBatteryStatus(message.Value.Item1);
                    }
                });

            // Register to IsChargingMessage.
            WeakReferenceMessenger.Default.Register<WirelessDeviceChargingMessage>(
                this,
                (_, message) =>
                {
                    if (message.Value.Item1 == BaseId)
                    {
                        // A charging change also re-evaluates visibility, since the refreshed
                        // status can be Disconnected.
                        UpdateBatteryStatus(message.Value.Item1);
                        UpdateBatteryIndicator();
                    }
                });





        }

        /// <summary>
        /// Dropping both registrations stops updates while inactive; activating again registers
        /// them anew.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            WeakReferenceMessenger.Default.Unregister<WirelessDeviceBatteryLevelMessage>(this);
            WeakReferenceMessenger.Default.Unregister<WirelessDeviceChargingMessage>(this);
        }

        /// <summary>
        /// Generated hook for BaseId changes; setting it to null keeps the last shown values.
        /// </summary>
        partial void OnBaseIdChanged(ulong? value)
        {
            if (value.HasValue)
            {
                UpdateBatteryStatus(value.Value);
                UpdateBatteryIndicator();
            }
        }


        private void UpdateBatteryStatus(ulong baseId)
        {
            // Asks the DeviceMessage handler registered under the baseId token for the device's
            // information.
            var response = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId);
            if (response.HasReceivedResponse == false)
            {
                return;
            }

            var deviceInfo = response.Response.DeviceInfo;
            // Missing info or a non-wireless device leaves the current values untouched.
            if (deviceInfo == null || deviceInfo.WirelessInfo == null || !deviceInfo.IsWirelessProduct)
            {
                return;
            }


            BatteryLevel = deviceInfo.WirelessInfo.BatteryLevel;
            BatteryStatus = GetBatteryStatusType(deviceInfo.WirelessInfo);
        }

        /// <summary>
        /// Not connected gives Disconnected whatever the charging flag is; IsCharging false gives
        /// NotCharging and true gives Charging; a null flag on a connected device also gives
        /// Charging.
        /// </summary>
        private static BatteryStatusType GetBatteryStatusType(WirelessInformation wirelessInfo)
        {
            if (!wirelessInfo.IsConnected)
            {
                return BatteryStatusType.Disconnected;
            }

            if (wirelessInfo.IsCharging != null)
            {
                return wirelessInfo.IsCharging.Value == false ? BatteryStatusType.NotCharging : BatteryStatusType.Charging;
            }

            return BatteryStatusType.Charging;
        }

        /// <summary>
        /// Only Disconnected hides the indicator; every other status shows it.
        /// </summary>
        internal void UpdateBatteryIndicator()
        {
            if (BatteryStatus == BatteryStatusType.Disconnected)
            {
                IsDisplayed = false;
                return;
            }

            IsDisplayed = true;
        }

        /// <summary>
        /// Because BaseId is set in the initializer, OnBaseIdChanged fires and the returned
        /// instance already holds queried values if a responder answered.
        /// </summary>
        public static BatteryStatusViewModel Create(ulong baseId)
        {
            return new BatteryStatusViewModel()
            {
                BaseId = baseId
            };
        }
    }
}
