/*
 * Shows an overlay that previews a device's lighting and offers close, OK and undo actions. Create
 * builds the preview image and key layout from the device's audio or light configuration.
 * Activation registers RefreshLayouts as a frame handler for BaseId, so each lighting frame
 * recolors the preview keys until deactivation unregisters it. Undo finds the device and the
 * 3-in-1 dongle, clears the dongle slot whose client type matches the device's category, then
 * closes the overlay.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Lights;
using Serilog;
using Splat;
using CommunicationHub;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.InstantPair;

public partial class InstantPairNotificationViewModel : ObservableRecipient
{
	[ObservableProperty] private ulong _baseId;
	[ObservableProperty] private string _deviceName;
	[ObservableProperty] private double _previewScale = 1.0;
	[ObservableProperty] private double _previewX;
	[ObservableProperty] private double _previewY;
	[ObservableProperty] private LightsPreviewConfig _previewConfig;

	private LightEngineManager _lightEngineManager;
	private readonly CommunicationHubManager _communicationHubManager;

	public InstantPairNotificationViewModel()
    {
        // The designer gets sample values, but the services below are resolved in design mode too.
        if (Design.IsDesignMode)
        {
	        BaseId = 7799076;
	        var configuration = new CloudFlight2PCPSConfiguration();
	        PreviewConfig = new LightsPreviewConfig
	        {
		        Image = configuration.GetAudioLayoutImage(SKUColor.BlackBlack),
		        KeyLayouts = configuration.GetAudioLightLayout(),
		        EditedMode = false,
	        };

	        DeviceName = "Cloud Flight 2";
	        PreviewScale = 1.10;
	        PreviewX = -30.0;
	        PreviewY = -10.0;
        }

        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    protected override void OnActivated()
    {
	    // BaseId must be set before activation and left unchanged, because deactivation
	    // unregisters with the same id.
	    _lightEngineManager.RegisterFrameHandler(BaseId, RefreshLayouts);
    }

    protected override void OnDeactivated()
    {
	    _lightEngineManager.UnregisterFrameHandler(BaseId, RefreshLayouts);
    }

    [RelayCommand]
    public static void CloseView()
    {
	    // A null overlay view model clears the main overlay.
	    WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage { NewOverlayViewModel = null });
    }

    [RelayCommand]
    private void Undo()
    {
	    var currentDevice = DeviceCenter.Instance.GetAllDevices().FirstOrDefault(d => d.DeviceInfo.BaseId == BaseId);
	    if (currentDevice == null)
	    {
		    Log.Error("Cannot find current device in ForgetDevice");
		    return;
	    }

		var instantPariDevice = DeviceCenter.Instance.GetAllDevices()
			.FirstOrDefault(x => x.DeviceInfo.Category == ProductCategory.Dongle3in1);
		if (instantPariDevice == null)
		{
			Log.Error("Cannot find instant pair device in ForgetDevice");
			return;
		}

		// If no status comes back, nothing is cleared, but the view still closes below.
		var statusResult = _communicationHubManager.GetThreeInOneDongleModeStatus(instantPariDevice.DeviceInfo.BaseId);
		if (statusResult != null)
		{
			// The index is declared outside the loop so its final value shows whether a match was
			// found; it equals ClientDeviceInfoLength when none matched.
			var clientIndex = 0;
			for (; clientIndex < statusResult.Value.ClientDeviceInfoLength; ++clientIndex)
			{
				var info = statusResult.Value.ClientDeviceInfo(clientIndex);
				if (info != null && info.Value.DeviceType == currentDevice.DeviceInfo.Category)
				{
					break;
				}
			}

			if (clientIndex < statusResult.Value.ClientDeviceInfoLength)
			{
				// Slot numbers sent to the dongle are one-based, so a match at index 0 clears slot
				// 1.
				_communicationHubManager.SetThreeInOneDongleClearParingInfo(
					instantPariDevice.DeviceInfo.BaseId, (byte)(clientIndex + 1));
			}
			else
			{
				Log.Error("Cannot find matching client slot in ForgetDevice");
			}
		}

		CloseView();
	}

	[RelayCommand]
    private static void OK()
    {
	    WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage { NewOverlayViewModel = null });
    }

    private void RefreshLayouts(byte[] frameBuffer)
	{
		// Brightness is requested for this BaseId and defaults to 100 when no recipient replies.
		var globalBrightnessValue =
			WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(
				new RequestGlobalBrightnessMessage(), this.BaseId);
		var brightness = globalBrightnessValue.HasReceivedResponse
			? globalBrightnessValue.Response
			: 100;

		if (frameBuffer.Length == 0)
		{
			return;
		}

		if (this.PreviewConfig == null)
		{
			return;
		}

		var imageFrames = CommonUtils.ConvertFrames(frameBuffer);
		foreach (var element in this.PreviewConfig.KeyLayouts)
		{
			// Only elements whose Context is a LightKeyCode present in the frame are recolored;
			// the rest keep their previous color.
			if (element.Context is LightKeyCode keyCode &&
			    imageFrames.TryGetValue(keyCode.Position, out var color))
			{
				// Brightness becomes the alpha channel, for example 50 gives Math.Round(127.5) =
				// 128 and 100 gives 255.
				var alpha = (byte)(Math.Round(255.0 * brightness / 100));
				element.FillColor = new Color(alpha, color.R, color.G, color.B);
			}
		}
	}

	public static InstantPairNotificationViewModel Create(DeviceInformation deviceInfo, PreviewProperty previewProperty)
	{
		Bitmap image;
		ObservableCollection<LightElement> layoutKeys;
		bool enableBlurKeys;
		// Audio mixers take their layout and image from the audio configuration without a country
		// code; other categories use the light configuration keyed by country code.
		if (deviceInfo.Category == ProductCategory.AudioMixer)
		{
			var configuration = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
			layoutKeys = configuration.GetAudioLightLayout();
			image = configuration.GetAudioLayoutImage(deviceInfo.SKUColor);
			enableBlurKeys = configuration.EnableBlurKeys;
		}
		else
		{
			var configuration = deviceInfo.DeviceModel.GetDeviceLightConfiguration();
			layoutKeys = configuration.GetLightKeyLayout(deviceInfo.CountryCode);
			image = configuration.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
			enableBlurKeys = configuration.EnableBlurKeys;
		}

		var previewConfig = new LightsPreviewConfig
		{
			Image = image,
			KeyLayouts = layoutKeys,
			EditedMode = false,
			EnableBlurKeys = enableBlurKeys,
		};

		// The initializer runs after the parameterless constructor, so services are resolved
		// before BaseId is assigned.
		return new InstantPairNotificationViewModel
		{
			BaseId = deviceInfo.BaseId,
			DeviceName = deviceInfo.DeviceModel.GetDisplayName(),
			PreviewConfig = previewConfig,
			PreviewScale = previewProperty.Scale,
			PreviewX = previewProperty.X,
			PreviewY = previewProperty.Y,
		};
	}
}
