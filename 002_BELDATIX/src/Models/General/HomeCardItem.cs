using Avalonia;
using Avalonia.Media;
using Avalonia.Threading;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Lights;
using BELDATIX.Messages.Services;
using BELDATIX.Platform.Services.Gamepad;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace BELDATIX.Models.General;

public partial class HomeCardItem : ObservableRecipient
{
    #region Fields

    /// <summary>
    /// Light Manager object reference
    /// </summary>
    private LightEngineManager _lightEngineManager;

    /// <summary>
    /// Size of the card
    /// </summary>
    [ObservableProperty]
    private HomeCardSize _size;

    /// <summary>
    /// Width of the card container
    /// </summary>
    [ObservableProperty]
    private double _containerWidth;

    /// <summary>
    /// Width of the card
    /// </summary>
    [ObservableProperty]
    private double _width;

    /// <summary>
    /// Whether the device card is large or not
    /// </summary>
    [ObservableProperty]
    private bool _isLarge;

    /// <summary>
    /// Name of the current device
    /// </summary>
    [ObservableProperty]
    private string _productName;

    /// <summary>
    /// Descriptor of the current device
    /// </summary>
    [ObservableProperty]
    private string _productDescriptor;

    /// <summary>
    /// Product of the current device
    /// </summary>
    [ObservableProperty]
    private CommunicationHub.Products _product;

    /// <summary>
    /// All device configuration pages
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<DeviceTabItem> _deviceConfigs;

    /// <summary>
    /// Preview config
    /// </summary>
    [ObservableProperty]
    private object _previewConfig;

    /// <summary>
    /// Whether the device is currently connected
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BatteryIcon))]
    [NotifyPropertyChangedFor(nameof(IsBatteryUnknown))]
    private bool _isConnected;

    /// <summary>
    /// Whether the battery is visible
    /// </summary>
    [ObservableProperty]
    private bool _isBatteryVisible;

    /// <summary>
    /// Current battery level
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BatteryIcon))]
    [NotifyPropertyChangedFor(nameof(IsBatteryUnknown))]
    [NotifyPropertyChangedFor(nameof(IsBatteryCritical))]
    [NotifyPropertyChangedFor(nameof(IsBatteryLow))]
    [NotifyPropertyChangedFor(nameof(IsBatteryMedium))]
    private double _batteryLevel;

    /// <summary>
    /// Whether the battery is currently charging
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BatteryIcon))]
    private bool? _isBatteryCharging;

    #endregion Fields

    #region Properties

    public ulong BaseId { get; }

    /// <summary>
    /// Whether the battery is considered unknown
    /// </summary>
    public bool IsBatteryUnknown => BatteryLevel > 100 || !IsConnected;

    /// <summary>
    /// This is true for any level of 10 or below, including values under zero.
    /// </summary>
    public bool IsBatteryCritical => BatteryLevel <= 10;

    /// <summary>
    /// The low range includes the critical range, so both can be true at once.
    /// </summary>
    public bool IsBatteryLow => BatteryLevel <= 20;

    /// <summary>
    /// Medium is the band above 20 up to and including 40.
    /// </summary>
    public bool IsBatteryMedium => BatteryLevel <= 40 && BatteryLevel > 20;

    /// <summary>
    /// Icon path for the battery
    /// </summary>
    public string BatteryIcon
    {
        get
        {
            if (!IsConnected)
            {
                return "avares://BELDATIX/Assets/Icons/icon-device-battery-unknown.svg";
            }

            // A null charging state shows the charging icon, the same as true. Only an explicit
            // false moves on to the level check.
            if (IsBatteryCharging == true || IsBatteryCharging == null)
            {
                return "avares://BELDATIX/Assets/Icons/icon-device-battery-charging-empty.svg";
            }

            // A level outside 0–100 while connected and not charging falls through to the unknown
            // icon, matching IsBatteryUnknown for values above 100.
            if (BatteryLevel >= 0 && BatteryLevel <= 100)
            {
                return "avares://BELDATIX/Assets/Icons/icon-device-battery-level-empty.svg";
            }

            return "avares://BELDATIX/Assets/Icons/icon-device-battery-unknown.svg";
        }
    }

    #endregion Properties

    #region Constructors

    public HomeCardItem(ulong id, double containerWidth)
    {
        ContainerWidth = containerWidth;
        BaseId = id;
        // The manager is resolved once, at construction, and reused for every register and
        // unregister call.
        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    #endregion Constructors

    #region Methods And Event Handlers

    protected override void OnActivated()
    {
        base.OnActivated();

        // GIP products get frames from the optional GIP service, and nothing is registered when
        // that service is absent. Every other product uses the light engine manager.
        if (Product == Products.Software_GIP)
        {
            AppLocator.Current.GetService<IGIPService>()?.RegisterFrameHandler(BaseId, refreshLightPreview);
        }
        else
        {
            _lightEngineManager.RegisterFrameHandler(BaseId, refreshLightPreview);
        }

        // When the light engine manager reconnects, the frame handler is registered again, and it
        // is removed on disconnect. GIP cards skip this reconnect handling, since they take their
        // frames from the GIP service.
        WeakReferenceMessenger.Default.Register<ManagerConnectionStateChangedMessage>(this, (r, m) =>
        {
            var (manager, isConnected) = m.Value;

            if (manager is LightEngineManager && Product != Products.Software_GIP)
            {
                if (isConnected)
                {
                    _lightEngineManager.RegisterFrameHandler(BaseId, refreshLightPreview);
                }
                else
                {
                    _lightEngineManager.UnregisterFrameHandler(BaseId, refreshLightPreview);
                }
            }
        });
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        // The branch must match the one in OnActivated so the handler is removed from the same
        // source it was registered with.
        if (Product == Products.Software_GIP)
        {
            AppLocator.Current.GetService<IGIPService>()?.UnregisterFrameHandler(BaseId, refreshLightPreview);
        }
        else
        {
            _lightEngineManager.UnregisterFrameHandler(BaseId, refreshLightPreview);
        }

        // Unregistering here stops a later connection-state change from re-registering the handler
        // after deactivation.
        WeakReferenceMessenger.Default.Unregister<ManagerConnectionStateChangedMessage>(this);
    }

    partial void OnSizeChanged(HomeCardSize oldValue, HomeCardSize newValue)
    {
        // IsLarge is set before the widths are recalculated, so both follow the new size together.
        IsLarge = newValue == HomeCardSize.Large;
        calculateWidths();
    }

    partial void OnContainerWidthChanged(double oldValue, double newValue)
    {
        calculateWidths();
    }

    private void calculateWidths()
    {
        switch (Size)
        {
            case HomeCardSize.Large:
                Width = ContainerWidth;
                break;

            case HomeCardSize.Medium:
                // Two medium cards share a row with a 16-unit gap, so a container of 816 gives 400
                // each.
                Width = (ContainerWidth - 16) / 2;
                break;

            case HomeCardSize.Small:
                // Four small cards share a row with three 16-unit gaps (48 in total), so a
                // container of 848 gives 200 each.
                Width = (ContainerWidth - 48) / 4;
                break;

            // An unrecognised size leaves Width at its last value.
            default:
                break;
        }
    }

    /// <summary>
    /// Refresh the light preview
    /// </summary>
    private void refreshLightPreview(byte[] responseBuffers)
    {
        // Get the brightness value
        var retVal = WeakReferenceMessenger.Default.Send<RequestGlobalBrightnessMessage, ulong>(
            new RequestGlobalBrightnessMessage(), BaseId);

        // With no recipient answering the brightness request, the preview falls back to full
        // brightness (100).
        var brightness = retVal.HasReceivedResponse ? retVal.Response : 100;

        // An empty frame or a missing preview config leaves the preview untouched.
        if (responseBuffers.Length != 0 && PreviewConfig != null)
        {
            if (PreviewConfig is LightsPreviewConfig lightConfig)
            {
                var colors = CommonUtils.ConvertFrames(responseBuffers);

                foreach (var led in lightConfig.KeyLayouts)
                {
                    // Only keys whose context is a LightKeyCode and whose position appears in the
                    // decoded frame are recoloured. Every other key keeps the colour it already
                    // had.
                    if (led.Context is LightKeyCode keyContext &&
                        colors.TryGetValue(keyContext.Position, out var color))
                    {
                        // Brightness is a percentage mapped onto the alpha channel, so 100 gives
                        // 255 and 50 gives 128 after rounding. It is worked out inside the loop,
                        // but the value is the same for every key in a frame.
                        var alpha = (byte)Math.Round(255 * brightness / 100.0);
                        led.FillColor = new Color(alpha, color.R, color.G, color.B);
                    }
                }
            }
        }
    }

    #endregion Methods And Event Handlers
}
