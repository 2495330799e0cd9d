/*
 * Backs a calibration preview for one device, identified by BaseId. It keeps each key-layout
 * element in step with the current device profile's rapid-trigger and actuation settings, and
 * changes which elements are selected in answer to selection actions sent over the messenger. On
 * activation it reads the profile from IGIPService, publishes the preset status to the shell,
 * registers three handlers on the BaseId token and syncs the elements. On deactivation it undoes
 * those steps. The reset actions write profile defaults into the elements and pass every element
 * to ConfigureTriggerButtons. ResetAll also restores the profile's SOCD status and broadcasts the
 * refreshed profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls.Shapes;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Common.Device;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Models.Keys;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels.DeviceSpecific.ClutchTachi;
using Splat;
using BELDATIX.Messages;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi
{
    public partial class CalibrationPreviewViewModel : PreviewViewModelBase
    {
        /// <summary>
        /// BaseId is the token for every messenger registration and the key for every profile
        /// lookup, so it must be set before activation, as Create does.
        /// </summary>
        [ObservableProperty] private ulong _baseId;
        [ObservableProperty] private CalibrationPreviewConfig _config;
        [ObservableProperty] private PresetStatusViewModel _presetStatus;

        /// <summary>
        /// Cached profile whose ProfileId picks the default values. It is null outside activation
        /// or when no service or profile is available, and then every element counts as holding its
        /// default.
        /// </summary>
        private GIPDeviceProfile _deviceProfile;

        public CalibrationPreviewViewModel()
        {
            // In the designer, a fresh ClutchTachiConfiguration with an unknown country and the
            // BlackBlack colour gives the preview a layout and image without any device.
            if (Design.IsDesignMode)
            {
                var config = new ClutchTachiConfiguration();
                var keyLayouts = config.GetCalibrationKeyLayout(CountryCode.Unknown);
                Config = new CalibrationPreviewConfig
                {
                    Image = config.GetKeyLayoutImage(CountryCode.Unknown, SKUColor.BlackBlack),
                    KeyLayouts = keyLayouts
                };
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            var gipService = AppLocator.Current.GetService<IGIPService>();
            _deviceProfile = gipService?.GetCurrentDeviceProfile(BaseId);

            // The status view model is created only once and reused across activations, so its
            // BaseId is the one present at its first creation.
            if (PresetStatus == null)
            {
                PresetStatus = new PresetStatusViewModel() { BaseId = BaseId };
            }

            if (_deviceProfile != null)
            {
                // The text changes only when a profile was found; otherwise the previous text
                // stays.
                PresetStatus.Text = $"PRESET {_deviceProfile.ProfileId}";
            }

            // Shows the preset status in the shell; OnDeactivated sends an empty message to clear
            // it.
            WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage
            {
                ViewModel = PresetStatus,
            });

            // Because BaseId is the token, only messages sent on this device's channel reach these
            // handlers.
            WeakReferenceMessenger.Default.Register<ValueChangedMessage<CalibrationSelectionAction>, ulong>(
                recipient: this,
                token: BaseId,
                handler: (r, m) =>
                {
                    SelectButtons(m.Value);
                });

            // Lets other components ask for this Config by request and reply; the reply is null if
            // Config is unset.
            WeakReferenceMessenger.Default.Register<RequestMessage<CalibrationPreviewConfig>, ulong>(
                this,
                BaseId,
                (r, m) =>
                {
                    m.Reply(Config);
                });

            // Only updates flagged IsRapidTriggerConfigUpdated cause a resync, and the profile is
            // read again from the service on the UI thread rather than taken from the message.
            WeakReferenceMessenger.Default.Register<ValueChangedMessage<GIPDeviceProfile>, ulong>(
                this,
                BaseId,
                (resp, msg) =>
                {
                    if (msg.Value.IsRapidTriggerConfigUpdated)
                    {
                        CommonUtils.RunOnUIThread(() =>
                        {
                            var gipService = AppLocator.Current.GetService<IGIPService>();
                            _deviceProfile = gipService?.GetCurrentDeviceProfile(BaseId);

                            UpdateRapidTriggerConfig();
                        });
                    }
                });

            // Initial sync, run after the handlers are in place.
            UpdateRapidTriggerConfig();
        }

        protected override void OnDeactivated()
        {
            // Clears every selection and returns to free selection, so the next activation starts
            // with nothing selected.
            if (Config != null)
            {
                foreach (var element in Config.KeyLayouts)
                {
                    element.IsSelected = false;
                }

                Config.FreeSelectionMode = true;
            }

            base.OnDeactivated();

            WeakReferenceMessenger.Default.Send(new NavigateShellStatusMessage());
            // Each handler was registered on the BaseId channel, so each is removed with that token.
            WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<CalibrationSelectionAction>, ulong>(this, BaseId);
            WeakReferenceMessenger.Default.Unregister<RequestMessage<CalibrationPreviewConfig>, ulong>(this, BaseId);
            WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId);
            _deviceProfile = null;
        }

        /// <summary>
        /// ProfileId 1 counts as default only with no actuation point and press and release both 1.
        /// Profiles 2 and 3 compare only the actuation point, to 0.5 and 2. Any other or null
        /// profile returns true, so no element is marked active.
        /// </summary>
        private bool CalibrationElementHasDefaultValue(CalibrationElement button)
        {
            switch (_deviceProfile?.ProfileId)
            {
                case 1:
                    return button.ActuationPoint == null && button.RapidTriggerPress == 1 && button.RapidTriggerRelease == 1;
                case 2:
                    return button.ActuationPoint == 0.5;
                case 3:
                    return button.ActuationPoint == 2;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Profiles 2 and 3 turn rapid trigger off, with fixed actuation points of 0.5 and 2. For
        /// other profiles the values are left alone, but IsActive and IsSelected are still cleared.
        /// </summary>
        private void SetCalibrationElementDefaultValue(CalibrationElement button)
        {
            switch (_deviceProfile?.ProfileId)
            {
                case 1:
                    button.IsRapidTriggerEnabled = true;
                    button.ActuationPoint = null;
                    button.RapidTriggerPress = 1;
                    button.RapidTriggerRelease = 1;
                    break;
                case 2:
                    button.IsRapidTriggerEnabled = false;
                    button.ActuationPoint = 0.5;
                    button.RapidTriggerPress = 1;
                    button.RapidTriggerRelease = 1;
                    break;
                case 3:
                    button.IsRapidTriggerEnabled = false;
                    button.ActuationPoint = 2;
                    button.RapidTriggerPress = 1;
                    button.RapidTriggerRelease = 1;
                    break;
            }

            button.IsActive = false;
            button.IsSelected = false;
        }

        /// <summary>
        /// Gives the SOCD status that ResetAll restores; null means there is nothing to restore.
        /// </summary>
        private static GIPSOCDStatus? GetDefaultSocdStatus(int? profileId)
        {
            return profileId switch
            {
                1 => GIPSOCDStatus.Off,
                2 => GIPSOCDStatus.Legacy,
                3 => GIPSOCDStatus.Capcom,
                _ => null
            };
        }

        /// <summary>
        /// For each element, the key's Target is cast to GamePadDestinationKeyCode and looked up in
        /// the profile. A missing or null entry resets the element to the profile defaults; a
        /// present entry is copied in and decides IsActive.
        /// </summary>
        private void UpdateRapidTriggerConfig()
        {
            if (_deviceProfile == null || Config == null)
            {
                return;
            }

            foreach (var element in Config.KeyLayouts)
            {
                var target = (GamePadDestinationKeyCode)(element.Context as UnifiedKey)!.Target;
                if (_deviceProfile.RapidTriggerConfig.ContainsKey(target) && _deviceProfile.RapidTriggerConfig[target] != null)
                {
                    var keyConfig = _deviceProfile.RapidTriggerConfig[target];
                    element.IsRapidTriggerEnabled = keyConfig.RapidTriggerEnabled;
                    // With rapid trigger on, the actuation point is cleared to null, and
                    // SaveChanges later writes RapidTriggerPress in its place.
                    if (element.IsRapidTriggerEnabled)
                    {
                        element.ActuationPoint = null;
                        SetRapidTriggerConfig(element, keyConfig);
                    }
                    else
                    {
                        element.ActuationPoint = keyConfig.ActuationPoint;
                        SetRapidTriggerConfig(element, keyConfig);
                    }

                    // Example: under profile 3, a key stored with actuation 1.2 is not equal to 2,
                    // so it is marked active.
                    element.IsActive = !CalibrationElementHasDefaultValue(element);
                }
                else
                {
                    SetCalibrationElementDefaultValue(element);
                }
            }
        }

        /// <summary>
        /// Copies press and release and caps each at 1.5; lower values pass unchanged. Example: a
        /// stored press of 2.0 becomes 1.5.
        /// </summary>
        private void SetRapidTriggerConfig(CalibrationElement element, CalibrationKey calibrationKey)
        {
            element.RapidTriggerPress = calibrationKey.RapidTriggerPress;
            element.RapidTriggerRelease = calibrationKey.RapidTriggerRelease;

            if (element.RapidTriggerPress > 1.5)
            {
                element.RapidTriggerPress = 1.5;
            }

            if (element.RapidTriggerRelease > 1.5)
            {
                element.RapidTriggerRelease = 1.5;
            }
        }

        private void SelectButtons(CalibrationSelectionAction action)
        {
            switch (action)
            {
                // Free only turns free selection on; every other action that reaches the end of
                // the method turns it off.
                case CalibrationSelectionAction.Free:
                    Config.FreeSelectionMode = true;
                    break;
                // Resets only the selected elements, and saves only when at least one was
                // selected.
                case CalibrationSelectionAction.Reset:
                    var changes = false;
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        if(k.IsSelected)
                        {
                            changes = true;
                            SetCalibrationElementDefaultValue(k);
                        }
                    });

                    if (changes)
                    {
                        SaveChanges();
                    }

                    break;
                // Resets and saves every element, then the SOCD status. It returns early, so free
                // selection mode is not changed.
                case CalibrationSelectionAction.ResetAll:
                    if (Config?.KeyLayouts?.Any() == true)
                    {
                        Config?.KeyLayouts.ForEach((keyElement) =>
                        {
                            SetCalibrationElementDefaultValue(keyElement);
                        });
                        SaveChanges();
                    }

                    ResetSocdToDefault();
                    return;
                case CalibrationSelectionAction.All:
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        k.IsSelected = true;
                    });
                    break;
                // Movement, Action and Shoulders replace the whole selection with the elements in
                // that category, rather than adding to it.
                case CalibrationSelectionAction.Movement:
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        var code = (GamePadDestinationKeyCode)(k.Context as UnifiedKey)!.Target;
                        k.IsSelected = CommonUtils.IsMovementGamepadButton(code);
                    });
                    break;
                case CalibrationSelectionAction.Action:
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        var code = (GamePadDestinationKeyCode)(k.Context as UnifiedKey)!.Target;
                        k.IsSelected = CommonUtils.IsActionGamepadButton(code);
                    });
                    break;
                case CalibrationSelectionAction.Shoulders:
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        var code = (GamePadDestinationKeyCode)(k.Context as UnifiedKey)!.Target;
                        k.IsSelected = CommonUtils.IsShoulderGamepadButton(code);
                    });
                    break;
                case CalibrationSelectionAction.Inverse:
                    Config?.KeyLayouts.ForEach((k) =>
                    {
                        k.IsSelected = !k.IsSelected;
                    });
                    break;
            }

            if (action != CalibrationSelectionAction.Free)
            {
                Config.FreeSelectionMode = false;
            }
        }

        private void ResetSocdToDefault()
        {
            // Each step stops at the first missing piece: no default status, no service, a
            // rejected change or no refreshed profile.
            var socdStatus = GetDefaultSocdStatus(_deviceProfile?.ProfileId);
            if (socdStatus == null)
            {
                return;
            }

            var gipService = AppLocator.Current.GetService<IGIPService>();
            if (gipService == null)
            {
                return;
            }

            var changeSucceeded = gipService.ChangeSOCDStatus(BaseId, socdStatus.Value);
            if (!changeSucceeded)
            {
                return;
            }

            _deviceProfile = gipService.GetCurrentDeviceProfile(BaseId);
            if (_deviceProfile == null)
            {
                return;
            }

            // The flag is set only while the message is sent, so receivers see the broadcast as a
            // basic-info update, and it is cleared on the same shared instance afterwards.
            _deviceProfile.IsBasicInfoUpdated = true;
            WeakReferenceMessenger.Default.Send(new ValueChangedMessage<GIPDeviceProfile>(_deviceProfile), BaseId);
            _deviceProfile.IsBasicInfoUpdated = false;
        }

        /// <summary>
        /// Builds settings for every element, not only the changed ones. A null actuation point
        /// falls back to RapidTriggerPress: a rapid-trigger element with press 1 is sent with
        /// actuation 1. With no service, the settings are built and then dropped.
        /// </summary>
        private void SaveChanges()
        {
            var gipService = AppLocator.Current.GetService<IGIPService>();
            var settings = new Dictionary<GamePadDestinationKeyCode, CalibrationKey>();
            Config?.KeyLayouts.ForEach((o) =>
            {
                var destinationKeyCode = (GamePadDestinationKeyCode)(o.Context as UnifiedKey)!.Target;
                var keyConfig = new CalibrationKey()
                {
                    ActuationPoint = o.ActuationPoint ?? o.RapidTriggerPress,
                    RapidTriggerEnabled = o.IsRapidTriggerEnabled,
                    RapidTriggerPress = o.RapidTriggerPress,
                    RapidTriggerRelease = o.RapidTriggerRelease
                };

                // Assigning by index means that if two elements share a target, the last one wins.
                settings[destinationKeyCode] = keyConfig;
            });

            if (gipService == null)
            {
                return;
            }

            gipService.ConfigureTriggerButtons(BaseId, settings);
        }

        public override void UpdatePreviewImage(SKUColor skuColor, DeviceInformation deviceInfo)
        {
            // The image is resolved before the null check and discarded when there is no Config.
            var image = deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetKeyLayoutImage(deviceInfo.CountryCode, skuColor);
            if (Config == null)
            {
                return;
            }

            Config.Image = image;
        }

        /// <summary>
        /// Builds the layout and image for the device model, country and colour, and sets BaseId so
        /// that activation uses this device's messenger channel and profile.
        /// </summary>
        public static CalibrationPreviewViewModel Create(DeviceInformation deviceInfo)
        {
            var image = deviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetKeyLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
            var keyLayouts = deviceInfo.DeviceModel.GetDeviceCalibrationConfiguration().GetCalibrationKeyLayout(deviceInfo.CountryCode);
            var configuration = new CalibrationPreviewConfig
            {
                Image = image,
                KeyLayouts = keyLayouts
            };

            return new CalibrationPreviewViewModel { BaseId = deviceInfo.BaseId, Config = configuration };
        }
    }
}
