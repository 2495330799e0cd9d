/*
 * Represents one connected device for as long as it lives. The constructor reads the device's
 * stored settings and picks its feature list, dropping Settings in hardware mode. Outside hardware
 * mode it starts the light engine. It then builds navigation and content view models and
 * subscribes to messenger channels keyed by the device's BaseId. A service reconnect triggers a
 * stop/start cycle, and a content-change message rebuilds the view model and navigation before the
 * shell is asked to lay out again. Dispose drops every subscription and stops the engine.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Composed.Models;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using BELDATIX.Messages.Lights;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Effects;
using BELDATIX.ViewModels.Lights.Controls;
using Serilog;
using Splat;
using BELDATIX.Extensions;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Devices {
	public class Device : IDisposable {
		private readonly LightEngineManager _lightEngineManager;

		public DeviceInformation DeviceInfo { get; }
		public DeviceNavigationItem Navigation { get; private set; }
		public DeviceContentViewModel ContentViewModel { get; private set; }

		public Device(DeviceInformation deviceInfo) {
			// Every light engine call except the gamepad-routed product goes through this shared
			// manager.
			_lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
			DeviceInfo = deviceInfo;
			var deviceStorage = StorageCenter.Instance.GetDeviceStorage(deviceInfo);

			// Only the first settings entry counts; with none, the device is treated as not in
			// hardware mode.
			var settingStorage = deviceStorage.AllStorages.OfType<DeviceSettingsStorageData>().FirstOrDefault();
			
			var features = new List<ConfigFeature>();
			// Hardware mode hides Settings and skips the engine start, e.g. features {Lights,
			// Settings} become {Lights}.
			if (settingStorage != null && settingStorage.IsHardwareMode) {
				features.AddRange(deviceInfo.SupportedFeatures.Where(f => f != ConfigFeature.Settings));
			} else {
				features.AddRange(deviceInfo.SupportedFeatures);
				InternalStart(deviceInfo);
			}

			// Keyed by BaseId, so only requests addressed to this device are answered, and the
			// reply is this instance.
			WeakReferenceMessenger.Default.Register<DeviceMessage, ulong>(this, deviceInfo.BaseId,
				(recipient, message) => {
					message.Reply(this);
				});

			// Title updates run on the UI thread; while Navigation is null the rename is ignored.
			WeakReferenceMessenger.Default.Register<DeviceNameChangedMessage, ulong>(this, deviceInfo.BaseId, (recp, msg) => {
				CommonUtils.RunOnUIThread(() => {
					if (Navigation != null) {
						Navigation.Title = msg.Name;
					}
				});
			});
			// This registration has no token, so every device reacts to any manager reconnect. The
			// settingStorage instance captured at construction supplies the hardware-mode flag
			// read at the moment of restart.
			WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (r, m) => {
				var (manager, isConnected) = m.Value;
				
				if (manager is LightEngineManager && isConnected) {
					Log.Information("Service: Light Engine restart detected. Restarting device.");
					InternalRestart(settingStorage?.IsHardwareMode ?? false);
				} else if (manager is CommunicationHubManager && isConnected) {
					Log.Information("Service: Communication Hub restart detected. Restarting device.");
					InternalRestart(settingStorage?.IsHardwareMode ?? false);
				} else if (manager is AudioEngineManager && isConnected) {
					Log.Information("Service: Audio Engine restart detected. Restarting device.");
					InternalRestart(settingStorage?.IsHardwareMode ?? false);
				}
			});
			
			// Storage is looked up again on each request; nothing is replied if the device or its
			// light storage is missing.
			WeakReferenceMessenger.Default.Register<RequestGlobalBrightnessMessage, ulong>(this, deviceInfo.BaseId,
				(recipient, message) => {
					var deviceStorage = StorageCenter.Instance.GetDeviceStorage(deviceInfo.BaseId);
					if (deviceStorage != null) {
						var lightStorage = deviceStorage.AllStorages.OfType<LightStorageData>().FirstOrDefault();
						if (lightStorage != null) {
							message.Reply(lightStorage.GlobalBrightness);
						}
					}
				});

			WeakReferenceMessenger.Default.Register<ChangeDeviceContentMessage, ulong>(this, deviceInfo.BaseId,
				(recipient, message) => {
					// The content view model is rebuilt with the Settings tab selected; CurrentTab
					// becomes null if no Settings tab exists.
					ContentViewModel = DeviceContentViewModel.Create(DeviceInfo, deviceStorage);
					ContentViewModel.CurrentTab =
						ContentViewModel.TabItems.FirstOrDefault(x => x.FeatureType == ConfigFeature.Settings);
					
					var features = new List<ConfigFeature>();
					// The engine is stopped or started according to the current hardware-mode
					// flag. The software path also re-sends the current preset's effects.
					if (settingStorage != null && settingStorage.IsHardwareMode) {
						features.AddRange(DeviceInfo.SupportedFeatures.Where(f => f != ConfigFeature.Settings));
						InternalStop();
					} else {
						features.AddRange(DeviceInfo.SupportedFeatures);
						InternalStart(DeviceInfo);
						ApplyLightEffect();
					}
					
					// CreateNavigations throws if the chosen feature list is empty.
					Navigation = CreateNavigations(features,
						deviceStorage.DeviceDisplayName, deviceInfo.IsHardwareModeOnly);

					// Sent after Navigation is replaced, so the shell receives the new item.
					WeakReferenceMessenger.Default.Send(new UpdateNavigationShellLayoutMessage() {
						Device = this
					});
				});

			// DFU-mode devices get no navigation here, leaving Navigation null.
			if (!deviceInfo.IsDfuMode) {
				// Only standard products, or emblem devices supporting the full feature set, get
				// navigation; any other device keeps Navigation null.
				if (InstantPairHelper.IsStandardProduct(deviceInfo) || InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(deviceInfo)) {
					Navigation = CreateNavigations(features, deviceStorage.DeviceDisplayName, deviceInfo.IsHardwareModeOnly);
				}
			}

			// Created even when Navigation stays null, so ContentViewModel is always set after
			// construction.
			ContentViewModel = DeviceContentViewModel.Create(deviceInfo, deviceStorage);
			
			// Final safety check to ensure light engine is cleared if device is not alive
			if (!CommonUtils.IsDeviceAlive(DeviceInfo)) {
				ClearLightEffect();
			}
		}

		/// <summary>
		/// Wraps the per-feature child items in a parent item whose initial feature is the first in
		/// the list; hardware-mode-only devices also get the hardware-mode icon. Throws on an empty
		/// list, e.g. a hardware-mode device whose only feature was Settings.
		/// </summary>
		private DeviceNavigationItem CreateNavigations(IReadOnlyList<ConfigFeature> supportedFeatures, string disaplyName, bool isHardwareModeOnly) {
			var items = CreateSubNavigation(supportedFeatures);
			var c = new ObservableCollection<INavigationItem>(items);
			if (c.Count > 0) {
				var first = items.First();
				if (isHardwareModeOnly) {
					var icon = "avares://BELDATIX/Assets/Icons/icon-device-config-hardware-mode.svg";
					return new DeviceNavigationItem(DeviceInfo.BaseId, first.FeatureType, disaplyName, DeviceInfo.Category.GetSvgPath(), c, icon);
				} else {
					return new DeviceNavigationItem(DeviceInfo.BaseId, first.FeatureType, disaplyName, DeviceInfo.Category.GetSvgPath(), c);
				}
			} else {
				throw new Exception($"Device: {DeviceInfo.DeviceModel} no supported any ConfigFeatures");
			}
		}

		private ObservableCollection<DeviceNavigationItem> CreateSubNavigation(IReadOnlyList<ConfigFeature> supportedFeatures) {
			var result = new ObservableCollection<DeviceNavigationItem>();
			foreach (var item in supportedFeatures) {
				// One child per feature, in input order, each with the feature's own name and
				// icon.
				var itm = new DeviceNavigationItem(DeviceInfo.BaseId, item, item.GetName(), item.GetSvgPath());
				result.Add(itm);
			}

			return result;
		}

		/// <summary>
		/// Does nothing without Lights. The engine size is derived from the key layout for the
		/// device's country code. One product starts through the gamepad service instead, and if
		/// that service is not registered nothing starts.
		/// </summary>
		private void InternalStart(DeviceInformation info) {
			if (info.SupportedFeatures.Contains(ConfigFeature.Lights )) {
				var keyLayout = info.DeviceModel.GetDeviceLightConfiguration().GetLightKeyLayout(info.CountryCode);
				var (width, height) = CommonUtils.GetLightEngineSize(keyLayout);

				if (info.DeviceModel == Products.C7DE_SPRYTE_WL) {
					// Special handling for C7DE_SPRYTE_WL
					var gipService = AppLocator.Current.GetService<IGIPService>();
					gipService?.StartLightEngine(info.BaseId, keyLayout);
				} else {
					_lightEngineManager.StartLightEngine(info.BaseId, width, height, keyLayout);
				}
			}
		}

		/// <summary>
		/// Routes the stop the same way InternalStart routes the start, so it reaches the service
		/// that owns the engine.
		/// </summary>
		private void InternalStop() {
			if (DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Lights)) {
				if (DeviceInfo.DeviceModel == Products.C7DE_SPRYTE_WL) {
					// Special handling for C7DE_SPRYTE_WL
					var gipService = AppLocator.Current.GetService<IGIPService>();
					gipService?.StopLightEngine(DeviceInfo.BaseId);
				} else {
					_lightEngineManager.StopLightEngine(DeviceInfo.BaseId);
				}
			}
		}

		/// <summary>
		/// Always stops first; in hardware mode the engine stays stopped, otherwise it is restarted
		/// and the preset's effects are pushed again.
		/// </summary>
		private void InternalRestart(bool isHardwareMode) {
			InternalStop();
			if (isHardwareMode) {
				return;
			}
			InternalStart(DeviceInfo);
			ApplyLightEffect();
		}

		public void Dispose() {
			// Unregistering first means later messages no longer reach this instance before the
			// engine is stopped.
			WeakReferenceMessenger.Default.UnregisterAll(this);
			InternalStop();
		}

		/// <summary>
		/// Acts only when the Lights tab holds a LightsSWControlViewModel with a current preset.
		/// With lights on, the preset's IFlatBufferEffect contents replace everything in the
		/// service; with lights off, the service's effects are cleared.
		/// </summary>
		internal void ApplyLightEffect() {
			if (DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Lights)) {
				var lightTabItem = ContentViewModel?.TabItems.FirstOrDefault(x => x.FeatureType == ConfigFeature.Lights);
				if (lightTabItem != null && lightTabItem.Content is LightsSWControlViewModel lightControlViewModel && lightControlViewModel.CurrentPreset != null) {
					if (lightControlViewModel.IsLightsOn) {
						// Replace all effects with the current preset's effects
						var effects = lightControlViewModel.CurrentPreset.Effects.Select(x => x.Content).OfType<IFlatBufferEffect>().ToList();
						_lightEngineManager.ReplaceAllEffectsToService(DeviceInfo.BaseId, effects);
					} else {
						// Clear all effects when lights are off using the dedicated method
						_lightEngineManager.ClearAllEffectsToService(DeviceInfo.BaseId);
					}
				}
			}
		}

		/// <summary>
		/// Clears the service's effects without checking UI state; the constructor uses this when
		/// the device is not alive.
		/// </summary>
		internal void ClearLightEffect() {
			if (DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Lights)) {
				_lightEngineManager.ClearAllEffectsToService(DeviceInfo.BaseId);
			}
		}
	}
}
