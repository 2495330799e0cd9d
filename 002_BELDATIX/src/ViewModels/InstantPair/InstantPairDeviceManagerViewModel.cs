/*
 * Keeps the instant-pair screen's device cards in step with the devices that are three-in-one
 * children. On activation it subscribes to device-added, device-removed and three wireless status
 * messages, then rebuilds every card from the current device list. Adding or removing a card
 * resizes all cards from the shared count-to-width table, and when no card is left it shows the
 * empty-state cards instead. Battery messages only carry a base id, so the current device info is
 * fetched through a request message before the matching card is updated. On deactivation it drops
 * all five subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Controls;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Headsets;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Controls.Status;
using BELDATIX.Devices;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.General;
using Serilog;
using Splat;

namespace BELDATIX.ViewModels.InstantPair;

public partial class InstantPairDeviceManagerViewModel : ObservableRecipient
{
    /// <summary>
    /// Resolved once in the constructor; the clear-all command uses it to send the clear request to
    /// the dongle.
    /// </summary>
    private readonly CommunicationHubManager  _communicationHubManager;

    /// <summary>
    /// Each tuple is icon path, device name and instruction steps, in that order;
    /// PopulateEmptyCards turns each entry into one empty-state card.
    /// </summary>
    private static readonly (string, string, InstructionStep[])[] EmptyStateItems =
    [
    ];

    /// <summary>
    /// Maps how many cards are shown to each card's width: one card gets 692, two get 342 each,
    /// three get 225 each. Counts outside 1 to 3 miss the lookup and give 0.
    /// </summary>
    private static Dictionary<CardNum, double> _cardNumAndWidthMap = new()
    {
        { CardNum.One, 692 },
        { CardNum.Two, 342 },
        { CardNum.Three, 225 }
    };

    /// <summary>
    /// Reset to false by InitializeCards.
    /// </summary>
    [ObservableProperty]
    private bool _isNoDevicePairedSubTitleVisible;

    /// <summary>
    /// In the designer it fills Cards with two sample cards. The hub manager is resolved in both
    /// the designer and at run time.
    /// </summary>
    public InstantPairDeviceManagerViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            var testConfig = new Cloud3SWirelessConfiguration(Products.CloudIIISWireless);
            Cards.Add(new InstantPairDeviceCardViewModel
            {
                BaseId = 7799076,
                BatteryLevel = 100f,
                BatteryStatus = BatteryStatusType.Charging,
                PreviewConfig = new LightsPreviewConfig
                {
                    Image = testConfig.GetAudioLayoutImage(SKUColor.BlackBlack),
                    KeyLayouts = testConfig.GetAudioLightLayout(),
                    EditedMode = false
                },
                DeviceName = "Cloud III S Wireless",
                DeviceIconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
                CardWidth = 342,
                ImgWidth = 310,
                PreviewScale = testConfig.CardPreveiwProperty.Scale,
                PreviewX = testConfig.CardPreveiwProperty.X,
                PreviewY = testConfig.CardPreveiwProperty.Y
            });

            var testConfig2 = new CloudFlight2PCPSConfiguration();
            Cards.Add(new InstantPairDeviceCardViewModel
            {
                BaseId = 7799076,
                BatteryLevel = 50f,
                BatteryStatus = BatteryStatusType.Unknown,
                PreviewConfig = new LightsPreviewConfig
                {
                    Image = testConfig2.GetAudioLayoutImage(SKUColor.BlackBlack),
                    KeyLayouts = testConfig2.GetAudioLightLayout(),
                    EditedMode = false
                },
                DeviceName = "Cloud Flight 2 Wireless",
                DeviceIconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg",
                CardWidth = 342,
                ImgWidth = 310,
                PreviewScale = testConfig2.CardPreveiwProperty.Scale,
                PreviewX = testConfig2.CardPreveiwProperty.X,
                PreviewY = testConfig2.CardPreveiwProperty.Y
            });
        }

        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
    }

    /// <summary>
    /// Subscriptions are made before InitializeCards runs, so a device that arrives during the
    /// rebuild still raises a message.
    /// </summary>
    protected override void OnActivated()
    {
        base.OnActivated();

        if (!Avalonia.Controls.Design.IsDesignMode)
        {
            WeakReferenceMessenger.Default.Register<DeviceAddedMessage>(this, (_, m) =>
            {
                DeviceAdded(m.Value.Item1, m.Value.Item2);
            });
            WeakReferenceMessenger.Default.Register<DeviceRemovedMessage>(this, (_, m) => { DeviceRemoved(m.Value); });
            // The connected, battery-level and charging messages are handled the same way: each
            // passes only the base id in Item1 to UpdateBatteryInfo, which re-reads the full
            // device info.
            WeakReferenceMessenger.Default.Register<Common.Messages.General.WirelessDeviceConnectedMessage>(this,
                (recipient, message) =>
                {
                    var baseId = message.Value.Item1;
                    UpdateBatteryInfo(baseId);
                });
            WeakReferenceMessenger.Default.Register<Common.Messages.General.WirelessDeviceBatteryLevelMessage>(this,
                (recipient, message) =>
                {
                    var baseId = message.Value.Item1;
                    UpdateBatteryInfo(baseId);
                });
            WeakReferenceMessenger.Default.Register<Common.Messages.General.WirelessDeviceChargingMessage>(this,
                (recipient, message) =>
                {
                    var baseId = message.Value.Item1;
                    UpdateBatteryInfo(baseId);
                });

            // Clears and rebuilds both collections on every activation, so cards from an earlier
            // activation are not kept.
            InitializeCards();
        }
    }

    /// <summary>
    /// Unregisters the same five message types that OnActivated registered.
    /// </summary>
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        if (!Avalonia.Controls.Design.IsDesignMode)
        {
            WeakReferenceMessenger.Default.Unregister<DeviceAddedMessage>(this);
            WeakReferenceMessenger.Default.Unregister<DeviceRemovedMessage>(this);
            WeakReferenceMessenger.Default.Unregister<Common.Messages.General.WirelessDeviceConnectedMessage>(this);
            WeakReferenceMessenger.Default.Unregister<Common.Messages.General.WirelessDeviceBatteryLevelMessage>(this);
            WeakReferenceMessenger.Default.Unregister<Common.Messages.General.WirelessDeviceChargingMessage>(this);
        }
    }

    [ObservableProperty]
    private ObservableCollection<InstantPairDeviceCardViewModel> _cards = [];

    [ObservableProperty]
    private ObservableCollection<InstantPairEmptyDeviceCardViewModel> _emptyCards = [];


    /// <summary>
    /// Asks for confirmation first and only acts when the dialog result is confirmed; cancelling or
    /// closing the dialog does nothing.
    /// </summary>
    [RelayCommand]
    private async Task ClearAllInstantPairDevice()
    {
        var dialogResult = await DialogType.ClearAllInstantPairDevice.ShowDialog<Controls.Dialogs.DialogResults>();
        // Takes the first device in the Dongle3in1 category; if there is none and the user
        // confirmed, the error is logged and nothing is sent.
        var device = DeviceCenter.Instance.GetAllDevices().FirstOrDefault(x => x.DeviceInfo.Category == ProductCategory.Dongle3in1);
        if (dialogResult is { IsConfirmed: true })
        {
            if (device == null)
            {
                Log.Error("Cannot find instant pair device in ClearAllInstantPairDevice");
                return;
            }

            _communicationHubManager.SetThreeInOneDongleClearParingInfo(device.DeviceInfo.BaseId, 0);
        }
    }

    /// <summary>
    /// Opens the page in the system browser. A null start info and any exception are only logged,
    /// so the command never throws to the view.
    /// </summary>
    [RelayCommand]
    public static async Task ShowLearnMore()
    {
        const string link = "https://vendor.example/pages/instant-pair";
        try
        {
            var ps = CommonUtils.GetLaunchBrowserProcessStartInfo(link);
            if (ps != null)
            {
                Process.Start(ps);
            }
            else
            {
                Log.Error($"Failed to create ProcessStartInfo: {link}");
            }
        }
        catch (Exception e)
        {
            Log.Error(e, $"Failed to open link: {link}");
        }
    }

    /// <summary>
    /// Only three-in-one child devices get a card; every other device is ignored.
    /// </summary>
    private void DeviceAdded(Device device, bool IsAvailableForDisplay)
    {
        if (device.DeviceInfo.IsThreeInOneChild)
        {
            BuildCard(device.DeviceInfo);
        }
    }

    /// <summary>
    /// Removes the first card whose BaseId matches the removed child device.
    /// </summary>
    private void DeviceRemoved(Device device)
    {
        if (device.DeviceInfo.IsThreeInOneChild)
        {
            var card = Cards.FirstOrDefault(d => d.BaseId == device.DeviceInfo.BaseId);
            if (card != null)
            {
                Cards.Remove(card);
            }
        }

        // Runs even if no card was removed. Each card gets the width for the new count, e.g. going
        // from three cards to two makes each 342 wide with a 310 image.
        foreach (var card in Cards)
        {
            _cardNumAndWidthMap.TryGetValue((CardNum)Cards.Count, out var cardWidth);
            card.CardWidth = cardWidth;
            card.ImgWidth = cardWidth - 32;
        }

        // When the last card goes, the empty-state cards take its place.
        if (Cards.Count == 0)
        {
            PopulateEmptyCards();
        }
    }

    private void PopulateEmptyCards()
    {
        // Returns early if empty-state cards are already shown, so repeated calls never add
        // duplicates.
        if (EmptyCards.Count > 0) return;
        foreach (var item in EmptyStateItems)
        {
            EmptyCards.Add(new InstantPairEmptyDeviceCardViewModel
            {
                DeviceIconPath = item.Item1,
                DeviceName = item.Item2,
                InstructionSteps = item.Item3
            });
        }
    }

    /// <summary>
    /// Cards with no matching BaseId are ignored. The device info is requested with the base id as
    /// the channel token, and the card is updated only if some recipient replied.
    /// </summary>
    private void UpdateBatteryInfo(ulong baseId)
    {
        var card = Cards.FirstOrDefault(x => x.BaseId == baseId);
        if (card != null)
        {
            var deviceMessage = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId);
            if (deviceMessage.HasReceivedResponse)
            {
                card.UpdateBatteryInfo(deviceMessage.Response.DeviceInfo);
            }
        }
    }

    /// <summary>
    /// Headsets use the audio configuration and headset icon. Every other category uses the
    /// lighting configuration, picked by country code, and the mouse icon.
    /// </summary>
    private void BuildCard(Common.Device.DeviceInformation deviceInfo)
    {
        Bitmap image;
        ObservableCollection<LightElement> keyLayouts;
        bool enableBlur;
        string iconPath;
        if (deviceInfo.Category == ProductCategory.Headset)
        {
            var config = deviceInfo.DeviceModel.GetDeviceAudioConfiguration();
            keyLayouts = config.GetAudioLightLayout();
            image = config.GetAudioLayoutImage(deviceInfo.SKUColor);
            enableBlur = config.EnableBlurKeys;
            iconPath = "avares://BELDATIX/Assets/Icons/icon-device-headset.svg";
        }
        else
        {
            var config = deviceInfo.DeviceModel.GetDeviceLightConfiguration();
            keyLayouts = config.GetLightKeyLayout(deviceInfo.CountryCode);
            image = config.GetLightLayoutImage(deviceInfo.CountryCode, deviceInfo.SKUColor);
            enableBlur = config.EnableBlurKeys;
            iconPath = "avares://BELDATIX/Assets/Icons/icon-device-mouse.svg";
        }

        // A device that is not connected, or has no wireless info, gets Unknown status.
        var status = BatteryStatusType.Unknown;
        if (deviceInfo.WirelessInfo != null && deviceInfo.WirelessInfo.IsConnected)
        {
            if (deviceInfo.WirelessInfo.IsCharging.HasValue)
            {
                status = deviceInfo.WirelessInfo.IsCharging.Value
                    ? BatteryStatusType.Charging
                    : BatteryStatusType.NotCharging;
            }
            else
            {
                // A connected device that does not report charging state is shown as Charging.
                status = BatteryStatusType.Charging;
            }
        }

        // Adding the card and resizing all cards happen inside one lock on the Cards collection,
        // so the resize sees the count that includes the new card.
        lock (Cards)
        {
            // Battery level falls back to 0 when there is no wireless info. The preview scale and
            // offsets come from the model's instant-pair configuration.
            Cards.Add(new InstantPairDeviceCardViewModel
            {
                BaseId = deviceInfo.BaseId,
                BatteryLevel = deviceInfo.WirelessInfo != null ? deviceInfo.WirelessInfo.BatteryLevel : 0,
                BatteryStatus = status,
                PreviewConfig = new LightsPreviewConfig
                {
                    Image = image,
                    KeyLayouts = keyLayouts,
                    EditedMode = false,
                    EnableBlurKeys = enableBlur
                },
                DeviceName = deviceInfo.DeviceModel.GetDisplayName(),
                DeviceIconPath = iconPath,
                PreviewScale = deviceInfo.DeviceModel.GetInstantPairConfiguration().CardPreveiwProperty.Scale,
                PreviewX = deviceInfo.DeviceModel.GetInstantPairConfiguration().CardPreveiwProperty.X,
                PreviewY = deviceInfo.DeviceModel.GetInstantPairConfiguration().CardPreveiwProperty.Y
            });

            // Every card, old and new, gets the width for the new count. For example, adding a
            // second card shrinks the first from 692 to 342, and both images to 310.
            foreach (var card in Cards)
            {
                _cardNumAndWidthMap.TryGetValue((CardNum)Cards.Count, out var cardWidth);
                card.CardWidth = cardWidth;
                card.ImgWidth = cardWidth - 32;
            }
        }
    }

    /// <summary>
    /// Both collections are cleared first, so calling it again rebuilds the screen instead of
    /// adding to it.
    /// </summary>
    private void InitializeCards()
    {
        Cards.Clear();
        EmptyCards.Clear();
        var devices = DeviceCenter.Instance.GetAllDevices();

        IsNoDevicePairedSubTitleVisible = false;
        // With no three-in-one child devices, only the empty-state cards are shown and no device
        // cards are built.
        if (devices.Count(device => device.DeviceInfo.IsThreeInOneChild) == 0)
        {
            PopulateEmptyCards();
            return;
        }

        foreach (var device in devices)
        {
            if (device.DeviceInfo.IsThreeInOneChild)
            {
                BuildCard(device.DeviceInfo);
            }
        }
    }

    /// <summary>
    /// One numbered line of pairing instructions. Number is plain text; the designer samples use
    /// values such as "1.".
    /// </summary>
    public class InstructionStep
    {
        public string Number { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Its values equal the card counts they stand for, so Cards.Count can be cast straight to a
    /// key of the width table.
    /// </summary>
    private enum CardNum
    {
        One = 1,
        Two = 2,
        Three = 3
    }
}
