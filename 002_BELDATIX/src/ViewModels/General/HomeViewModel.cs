/*
 * Keeps the home screen's list of device cards in step with the devices the app can show.
 * OnActivated builds one card per eligible device from DeviceCenter, ordered by product category,
 * and registers messenger handlers that add, remove or update cards. OnDeactivated clears the list
 * and removes those handlers, so each activation starts from an empty list. Card sizes depend on
 * how many cards there are and on their positions, so RefreshLayout runs after the list or the
 * container changes. Language changes re-raise the localized text properties so bound labels pick
 * up the new strings.
 */
global using Avalonia;
global using Avalonia.Controls;
global using Avalonia.Media.Imaging;
global using Avalonia.Threading;
global using CommunicationHub;
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Input;
global using CommunityToolkit.Mvvm.Messaging;
global using BELDATIX.Assets.Languages;
global using BELDATIX.Common.Device;
global using BELDATIX.Common.Device.Enums;
global using BELDATIX.Common.Items;
global using BELDATIX.Common.Messages.General;
global using BELDATIX.Commons;
global using BELDATIX.Controls.Previews.Models;
global using BELDATIX.Devices;
global using BELDATIX.Extensions;
global using BELDATIX.Messages;
global using BELDATIX.Messages.General;
global using BELDATIX.Models.General;
global using BELDATIX.Models.Storages;
global using BELDATIX.Models.Storages.Settings;
global using Serilog;
global using System;
global using System.Collections.Generic;
global using System.Collections.ObjectModel;
global using System.Diagnostics;
global using System.Linq;
namespace BELDATIX.ViewModels.General;

public partial class HomeViewModel : ObservableRecipient
{
	/// <summary>
	/// The cards the view binds to. Their order matters, because RefreshLayout assigns sizes by
	/// index and DeviceAdded inserts by category.
	/// </summary>
	[ObservableProperty]
	private ObservableCollection<HomeCardItem> _devices;

	/// <summary>
	/// The host area's bounds. Its width is pushed to existing cards when it changes, and new cards
	/// read it when they are created.
	/// </summary>
	[ObservableProperty]
	private Rect _containerBounds;

	#region Constants
	/// <summary>
	/// These getters read Resources on every call, so raising PropertyChanged for them after a
	/// language change makes the bindings fetch the translated text.
	/// </summary>
	public static string NoDevicesDetectedTitle { get => Resources.NoDevicesDetectedTitle; }
	public static string NoDevicesDetectedContent1 { get => Resources.NoDevicesDetectedContent1; }
	public static string NoDevicesDetectedContent2 { get => Resources.NoDevicesDetectedContent2; }
	public static string NeedHelp { get => Resources.NeedHelp; }
	public static string ContactSupport { get => Resources.ContactSupport; }
	#endregion

	#region Cotruction and Destruction
	public HomeViewModel()
	{
		Devices = new ObservableCollection<HomeCardItem>();
	}

	/// <summary>
	/// Registers the handlers before loading the current devices. Each registration made here has a
	/// matching Unregister in OnDeactivated.
	/// </summary>
	protected override void OnActivated()
	{
		base.OnActivated();

		// This handler and the next two update card properties on the UI thread. Every card
		// with a matching BaseId is updated, not just the first.
		WeakReferenceMessenger.Default.Register<WirelessDeviceConnectedMessage>(this, (recipient, message) =>
		{
			var (baseId, isConnected) = message.Value;
			CommonUtils.RunOnUIThread(() =>
			{
				foreach (var card in Devices)
				{
					if (card.BaseId == baseId)
					{
						card.IsConnected = isConnected;
					}
				}
			});
		});

		WeakReferenceMessenger.Default.Register<WirelessDeviceBatteryLevelMessage>(this, (recipient, message) =>
		{
			var (baseId, batteryLevel) = message.Value;
			CommonUtils.RunOnUIThread(() =>
			{
				foreach (var card in Devices)
				{
					if (card.BaseId == baseId)
					{
						card.BatteryLevel = batteryLevel;
					}
				}
			});
		});

		WeakReferenceMessenger.Default.Register<WirelessDeviceChargingMessage>(this, (recipient, message) =>
		{
			var (baseId, isCharging) = message.Value;
			CommonUtils.RunOnUIThread(() =>
			{
				foreach (var card in Devices)
				{
					if (card.BaseId == baseId)
					{
						card.IsBatteryCharging = isCharging;
					}
				}
			});
		});

		// Unlike the three wireless handlers, this one updates only the first card with the
		// matching BaseId. The name is upper-cased the same way CreateHomeCardForDevice does it.
		WeakReferenceMessenger.Default.Register<DeviceNameChangedMessage, string>(this, "HomeViewModel", (recp, msg) =>
		{
			CommonUtils.RunOnUIThread(() =>
			{
				var cardItem = Devices.FirstOrDefault(x => x.BaseId == msg.BaseId);
				if (cardItem is not null)
				{
					cardItem.ProductName = msg.Name.ToUpperInvariant();
				}
			});
		});

		// Item2 of the message is the flag that DeviceAdded checks before doing anything else.
		WeakReferenceMessenger.Default.Register<DeviceAddedMessage>(this, (r, m) =>
		{
			DeviceAdded(m.Value.Item1, m.Value.Item2);
		});

		WeakReferenceMessenger.Default.Register<DeviceRemovedMessage>(this, (r, m) =>
		{
			DeviceRemoved(m.Value);
		});

		// Skips three-in-one dongles and keeps only standard products or emblem devices with the
		// full feature set. Sorting by category gives the same order that DeviceAdded keeps when
		// it inserts cards later.
		var availableDevices = DeviceCenter.Instance.GetAvailableDevices()
			.Where(c => c.DeviceInfo.Category != ProductCategory.Dongle3in1)
			.Where(d => InstantPairHelper.IsStandardProduct(d.DeviceInfo) || InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(d.DeviceInfo))
			.OrderBy(x => x.DeviceInfo.Category);

		foreach (var device in availableDevices)
		{
			// Devices in DFU mode get no card. DeviceAdded also rejects them.
			if (device.DeviceInfo.IsDfuMode)
			{
				continue;
			}
			Devices.Add(CreateHomeCardForDevice(device));
		}
		// Sizes are assigned once, after every initial card has been added.
		RefreshLayout();

		LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
	}

	private void LocalizationManager_LanguageChanged()
	{
		OnPropertyChanged(nameof(NoDevicesDetectedTitle));
		OnPropertyChanged(nameof(NoDevicesDetectedContent1));
		OnPropertyChanged(nameof(NoDevicesDetectedContent2));
		OnPropertyChanged(nameof(NeedHelp));
		OnPropertyChanged(nameof(ContactSupport));
	}

	protected override void OnDeactivated()
	{
		base.OnDeactivated();
		// Clearing the list lets the next OnActivated rebuild the cards without duplicates.
		Devices.Clear();

		WeakReferenceMessenger.Default.Unregister<WirelessDeviceConnectedMessage>(this);
		WeakReferenceMessenger.Default.Unregister<WirelessDeviceBatteryLevelMessage>(this);
		WeakReferenceMessenger.Default.Unregister<WirelessDeviceChargingMessage>(this);
		// The name handler was registered on the "HomeViewModel" channel, so it is removed with
		// that token.
		WeakReferenceMessenger.Default.Unregister<DeviceNameChangedMessage, string>(this, "HomeViewModel");
		WeakReferenceMessenger.Default.Unregister<DeviceAddedMessage>(this);
		WeakReferenceMessenger.Default.Unregister<DeviceRemovedMessage>(this);

		LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
	}

	/// <summary>
	/// Pushes the new width to each card only when the bounds actually differ, but recomputes the
	/// layout in every case.
	/// </summary>
	partial void OnContainerBoundsChanged(Rect oldValue, Rect newValue)
	{
		if (oldValue != newValue)
		{
			foreach (HomeCardItem device in Devices)
			{
				device.ContainerWidth = newValue.Width;
			}
		}
		RefreshLayout();
	}

	/// <summary>
	/// Resets every card to Small, then promotes leading cards by count. For example, 4 cards
	/// become Large, Medium, Small, Small; 6 cards become Medium, Medium and four Small; with 8 or
	/// more cards every card stays Small, and with no cards nothing happens.
	/// </summary>
	private void RefreshLayout()
	{
		// Reset all sizes
		foreach (HomeCardItem device in Devices)
		{
			device.Size = HomeCardSize.Small;
		}

		if (Devices.Count == 1)
		{
			Devices[0].Size = HomeCardSize.Large;
		}
		else if (Devices.Count == 2)
		{
			Devices[0].Size = HomeCardSize.Large;
			Devices[1].Size = HomeCardSize.Large;
		}
		else if (Devices.Count == 3)
		{
			Devices[0].Size = HomeCardSize.Large;
			Devices[1].Size = HomeCardSize.Medium;
			Devices[2].Size = HomeCardSize.Medium;
		}
		else if (Devices.Count == 4)
		{
			Devices[0].Size = HomeCardSize.Large;
			Devices[1].Size = HomeCardSize.Medium;
		}
		else if (Devices.Count == 5)
		{
			Devices[0].Size = HomeCardSize.Large;
		}
		else if (Devices.Count == 6)
		{
			Devices[0].Size = HomeCardSize.Medium;
			Devices[1].Size = HomeCardSize.Medium;
		}
		else if (Devices.Count == 7)
		{
			Devices[0].Size = HomeCardSize.Medium;
		}
	}

	/// <summary>
	/// Does nothing when the sender marks the device as not available for display. Otherwise the
	/// work is posted to the UI thread, because it reads and changes Devices.
	/// </summary>
	private void DeviceAdded(Device targetDevice, bool IsAvailableForDisplay)
	{
		if (!IsAvailableForDisplay)
		{
			return;
		}

		Dispatcher.UIThread.Post(() =>
		{
			// Rejects dongles, three-in-one child devices whose primary firmware is below 16664,
			// devices in DFU mode, and any BaseId that already has a card, so a repeated message
			// adds nothing.
			if (targetDevice.DeviceInfo.Category == ProductCategory.Dongle3in1
				|| (targetDevice.DeviceInfo.IsThreeInOneChild && targetDevice.DeviceInfo.PrimaryFirmwareVersion < 16664)
				|| targetDevice.DeviceInfo.IsDfuMode
				|| Devices.Any(x => x.BaseId == targetDevice.DeviceInfo.BaseId))
			{
				return;
			}

			HomeCardItem newCard = CreateHomeCardForDevice(targetDevice);

			ProductCategory targetCategory = targetDevice.DeviceInfo.Category;
			// The card goes to the end unless the loop finds an earlier spot.
			int insertIndex = Devices.Count;

			// Inserts before the first existing card whose device has a higher category, so a
			// device of the same category goes after the cards already there. For example,
			// existing categories 1, 1, 3 and a new card of category 2 give index 2. Cards whose
			// device is no longer listed as available are passed over in this comparison.
			for (int i = 0; i < Devices.Count; i++)
			{
				HomeCardItem existingCard = Devices[i];
				Device d = DeviceCenter.Instance.GetAvailableDevices().FirstOrDefault(d => d.DeviceInfo.BaseId == existingCard.BaseId);
				if (d != null && d.DeviceInfo.Category > targetCategory)
				{
					insertIndex = i;
					break;
				}
			}

			Devices.Insert(insertIndex, newCard);
			RefreshLayout();
		});
	}

	/// <summary>
	/// Removes only the first card with the device's BaseId. The layout is recomputed only when a
	/// card was actually removed.
	/// </summary>
	private void DeviceRemoved(Device targetDevice)
	{
		Dispatcher.UIThread.Post(() =>
		{
			var removingCard = Devices.FirstOrDefault(x => x.BaseId == targetDevice.DeviceInfo.BaseId);
			if (removingCard != null)
			{
				Devices.Remove(removingCard);
				RefreshLayout();
			}
		});
	}

	/// <summary>
	/// Builds a card from the device's info and its stored data. A stored display name takes
	/// precedence over the model's display name, and both are upper-cased.
	/// </summary>
	private HomeCardItem CreateHomeCardForDevice(Device device)
	{
		var deviceStorageData = StorageCenter.Instance.GetDeviceStorage(device.DeviceInfo);
		ulong baseId = device.DeviceInfo.BaseId;
		double containerWidth = ContainerBounds.Width;
		string productName = deviceStorageData.DeviceDisplayName != null
			? deviceStorageData.DeviceDisplayName.ToUpperInvariant()
			: device.DeviceInfo.DeviceModel.GetDisplayName().ToUpperInvariant();
		string productDescriptor = device.DeviceInfo.Category.GetDisplayName();
		bool isBatteryVisible = device.DeviceInfo.IsWirelessProduct;
		// Without wireless info, the card shows the device as disconnected, with battery level -1
		// and an unknown (null) charging state.
		bool isConnected = device.DeviceInfo.WirelessInfo != null && device.DeviceInfo.WirelessInfo.IsConnected;
		int batteryLevel = device.DeviceInfo.WirelessInfo != null ? device.DeviceInfo.WirelessInfo.BatteryLevel : -1;
		bool? isBatteryCharging = device.DeviceInfo.WirelessInfo != null ? device.DeviceInfo.WirelessInfo.IsCharging : null;

		if (device.DeviceInfo.IsWirelessProduct)
		{
			productDescriptor = Resources.Wireless + " " + productDescriptor;
		}

		var deviceConfigs = new ObservableCollection<DeviceTabItem>();
		DeviceSettingsStorageData setting = deviceStorageData.AllStorages
			.OfType<DeviceSettingsStorageData>()
			.FirstOrDefault();
		List<ConfigFeature> displaySupportedFeatures = [];
		// In hardware mode the Settings feature gets no tab; every other supported feature becomes
		// a tab.
		if (setting != null && setting.IsHardwareMode)
		{
			displaySupportedFeatures.AddRange(device.DeviceInfo.SupportedFeatures.Where(f => f != ConfigFeature.Settings));
		}
		else
		{
			displaySupportedFeatures.AddRange(device.DeviceInfo.SupportedFeatures);
		}

		foreach (var feature in displaySupportedFeatures)
		{
			deviceConfigs.Add(new DeviceTabItem
			{
				BaseId = baseId,
				IconPath = feature.GetSvgPath(),
				FeatureType = feature,
				Content = null,
				PreviewContentViewModel = null
			});
		}

		// The preview is based on the first feature shown. Keys and Calibration supply only an
		// image, with an empty key layout and blur off. Any other feature, or no feature at all,
		// gives a null image.
		var confingItem = displaySupportedFeatures.FirstOrDefault();
		var (image, layouts, enableBlurKeys) = confingItem switch
		{
			ConfigFeature.Audios => (device.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLayoutImage(device.DeviceInfo.SKUColor), device.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration().GetAudioLightLayout(), device.DeviceInfo.DeviceModel.GetDeviceAudioConfiguration().EnableBlurKeys),
			ConfigFeature.Lights => (device.DeviceInfo.DeviceModel.GetDeviceLightConfiguration().GetLightLayoutImage(device.DeviceInfo.CountryCode, device.DeviceInfo.SKUColor), device.DeviceInfo.DeviceModel.GetDeviceLightConfiguration().GetLightKeyLayout(device.DeviceInfo.CountryCode), device.DeviceInfo.DeviceModel.GetDeviceLightConfiguration().EnableBlurKeys),
			ConfigFeature.Sensor => (device.DeviceInfo.DeviceModel.GetSensorConfiguration().GetLightLayoutImage(device.DeviceInfo.CountryCode, device.DeviceInfo.SKUColor), device.DeviceInfo.DeviceModel.GetSensorConfiguration().GetLightKeyLayout(device.DeviceInfo.CountryCode), device.DeviceInfo.DeviceModel.GetSensorConfiguration().EnableBlurKeys),
			ConfigFeature.Keys => (device.DeviceInfo.DeviceModel.GetDeviceKeyConfiguration().GetKeyLayoutImage(device.DeviceInfo.CountryCode, device.DeviceInfo.SKUColor), new ObservableCollection<LightElement>(), false),
			ConfigFeature.Calibration => (device.DeviceInfo.DeviceModel.GetDeviceCalibrationConfiguration().GetCalibrationLayoutImage(device.DeviceInfo.CountryCode, device.DeviceInfo.SKUColor), new ObservableCollection<LightElement>(), false),
			_ => ((Bitmap)null, new ObservableCollection<LightElement>(), false)
		};

		var previewConfig = new LightsPreviewConfig
		{
			Image = image,
			KeyLayouts = layouts,
			EditedMode = false,
			EnableBlurKeys = enableBlurKeys
		};

		var homeCardItem = new HomeCardItem(baseId, containerWidth)
		{
			Product = device.DeviceInfo.DeviceModel,
			ProductName = productName,
			ProductDescriptor = productDescriptor,
			DeviceConfigs = deviceConfigs,
			PreviewConfig = previewConfig,
			IsConnected = isConnected,
			IsBatteryVisible = isBatteryVisible,
			BatteryLevel = batteryLevel,
			IsBatteryCharging = isBatteryCharging
		};
		
		return homeCardItem;
	}
	#endregion

	#region Commands
	/// <summary>
	/// Ignores any context that is not a DeviceTabItem. Otherwise it sends the tab out through the
	/// messenger as a shell navigation request.
	/// </summary>
	[RelayCommand]
	public void NavigateTo(object context)
	{
		if (context is DeviceTabItem item)
		{
			WeakReferenceMessenger.Default.Send(new NavigateShellContentMessage()
			{
				Item = item
			});
		}
	}

	[RelayCommand]
	public void DisplayContactSupport()
	{
		// A null start info ends the command without doing anything. A failure to launch is logged
		// and not rethrown, so the UI command does not fault.
		try
		{
			var psi = CommonUtils.GetLaunchBrowserProcessStartInfo("https://vendor.example/pages/support");
			if (psi == null)
			{
				return;
			}
			Process.Start(psi);
		}
		catch
		{
			Log.Error("Failed to launch contact support website");
		}
	}

	[RelayCommand]
	public void ViewCompatibilityDeviceList()
	{
		// Uses the same pattern as DisplayContactSupport: a null start info returns silently, and
		// a failure to launch is logged rather than thrown.
		try
		{
			var psi = CommonUtils.GetLaunchBrowserProcessStartInfo("https://vendor.example/pages/beldatix");
			if (psi == null)
			{
				return;
			}
			Process.Start(psi);
		}
		catch
		{
			Log.Error("Failed to launch compatibility device list website");
		}
	}
	#endregion
}
