/*
 * Drives the rapid-trigger calibration page for one device, identified by BaseId. On activation it
 * asks the messenger for the preview config for that BaseId, shows a selection view model in the
 * shell header, and listens to key presses and selection changes to track whether any key is
 * selected. Each toggle or slider change writes press and release values onto the selected keys.
 * SaveChanges then sends settings for every key to the GIP service. ResetUiState restores defaults
 * while _isResettingUi is set, so the change handlers neither write to keys nor save.
 */
using System;
using System.Linq;
using Avalonia.Controls;
using CommunicationHub;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Configurations;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Controls.Composed.Calibration;
using BELDATIX.Controls.Previews.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Models.Keys;
using BELDATIX.Platform.Services.Gamepad;
using Splat;
using System.Collections.ObjectModel;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi;

internal partial class CalibrationRapidTriggerViewModel : ObservableRecipient
{
    public CalibrationRapidTriggerViewModel()
    {
        // In design mode a sample config is built from the UK 105-key layout so the previewer has
        // something to draw. At runtime Config stays null until OnActivated.
        if (Design.IsDesignMode)
        {
            var configuration = new ClutchTachiConfiguration();
            var layout = configuration.GetCalibrationKeyLayout(CountryCode.KEY_105_UK);
            Config = new CalibrationPreviewConfig
            {
                Image = configuration.GetKeyLayoutImage(CountryCode.KEY_105_UK, SKUColor.BlackBlack),
                KeyLayouts = layout,
            };
        }
    }

    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private CalibrationPreviewConfig _config;

    [ObservableProperty] private bool _isButtonsAvailable;

    [ObservableProperty] private bool _isRapidTriggerEnabled = true;
    [ObservableProperty] private bool _syncReleasePress = true;
    [ObservableProperty] private double _buttonPress = 1;
    [ObservableProperty] private double _buttonRelease = 1;

    /// <summary>
    /// Ticks 0 through 9 for the sliders.
    /// </summary>
    [ObservableProperty] private int[] _sliderTicks = Enumerable.Range(0, 10).ToArray();

    /// <summary>
    /// Sent as the shell header content on activation. ResetUiState puts its Action back to Free.
    /// </summary>
    private ButtonSelectionViewModel _selectionViewModel = new();

    [ObservableProperty] private ObservableCollection<TestBenchItem> _testItems = new();

    private const double DefaultRapidTriggerValue = 1.0;
    /// <summary>
    /// True only inside ResetUiState. Every change handler and SaveChanges return at once while it
    /// is set.
    /// </summary>
    private bool _isResettingUi;

    protected override void OnActivated()
    {
        base.OnActivated();

        if (Design.IsDesignMode)
        {
            return;
        }

        _selectionViewModel.BaseId = BaseId;
        WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
        {
            ViewModel = _selectionViewModel
        });
        // The reply is keyed by BaseId. If no recipient answers, Config becomes null, and no key
        // handler or free selection mode is set up.
        var configRequest = WeakReferenceMessenger.Default.Send<RequestMessage<CalibrationPreviewConfig>,ulong>(BaseId);
        Config = configRequest.HasReceivedResponse ? configRequest.Response : null;
        if (Config is not null)
        {
            Config.KeyPressed += OnButtonPressed;
            Config.FreeSelectionMode = true;
            IsButtonsAvailable = Config.KeyLayouts.Any(o => o.IsSelected);
        }

        // Selection actions from the header only re-evaluate IsButtonsAvailable. The BaseId token
        // limits this to messages for this device.
        WeakReferenceMessenger.Default.Register<ValueChangedMessage<CalibrationSelectionAction>, ulong>(this, BaseId,
            (r, m) =>
            {
                IsButtonsAvailable = Config?.KeyLayouts.Any(o => o.IsSelected) == true;
            });

        // Announces a profile flagged IsRapidTriggerConfigUpdated on this device's BaseId channel.
        WeakReferenceMessenger.Default.Send(new ValueChangedMessage<GIPDeviceProfile>(new GIPDeviceProfile
        {
            IsRapidTriggerConfigUpdated = true
        }), BaseId);
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage
        {
            ViewModel = null
        });
        // Uses the same BaseId token as in OnActivated. WeakReferenceMessenger throws if the same
        // recipient registers twice for one message type and token, so a later activation needs
        // this.
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<CalibrationSelectionAction>, ulong>(this,
            BaseId);
        if (Config is not null)
        {
            // Detached so the config no longer calls into this view model after it leaves.
            Config.KeyPressed -= OnButtonPressed;
        }

        Config = null;
    }

    private void OnButtonPressed(KeyPressAction action, CalibrationElement key)
    {
        // Presses are ignored unless free selection mode is on, which OnActivated turns on.
        if (Config?.FreeSelectionMode != true)
            return;

        switch (action)
        {
            case KeyPressAction.Select:
                key.IsSelected = true;
                break;
            case KeyPressAction.Unselect:
                key.IsSelected = false;
                break;
            case KeyPressAction.Reset:
                // Reset clears selection on every key, not just the pressed one.
                Config?.KeyLayouts.ForEach(k => { k.IsSelected = false; });
                break;
        }

        IsButtonsAvailable = Config.KeyLayouts.Any(o => o.IsSelected);
    }

    [RelayCommand]
    public void Toggled(string parameter)
    {
    }

    /// <summary>
    /// Only selected keys change. Clearing ActuationPoint makes SaveChanges fall back to
    /// RapidTriggerPress as the actuation point.
    /// </summary>
    partial void OnIsRapidTriggerEnabledChanged(bool value)
    {
        if (_isResettingUi)
        {
            return;
        }

        Config?.KeyLayouts.ForEach(o =>
        {
            if (o.IsSelected)
            {
                o.IsRapidTriggerEnabled = value;
                o.SyncRapidTriggerPressRelease = true;
                o.ActuationPoint = null;
                o.RapidTriggerRelease = ButtonRelease;
                o.RapidTriggerPress = ButtonPress;
            }
        });
        SaveChanges();
    }

    /// <summary>
    /// Unlike the enable toggle, this forces rapid trigger on for the selected keys and applies the
    /// sync flag from the toggle.
    /// </summary>
    partial void OnSyncReleasePressChanged(bool value)
    {
        if (_isResettingUi)
        {
            return;
        }

        Config?.KeyLayouts.ForEach(o =>
        {
            if (o.IsSelected)
            {
                o.IsRapidTriggerEnabled = true;
                o.SyncRapidTriggerPressRelease = value;
                o.ActuationPoint = null;
                o.RapidTriggerRelease = ButtonRelease;
                o.RapidTriggerPress = ButtonPress;
            }
        });
        SaveChanges();
    }

    partial void OnButtonPressChanged(double value)
    {
        if (_isResettingUi)
        {
            return;
        }

        Config?.KeyLayouts.ForEach(o =>
        {
            if (o.IsSelected)
            {
                o.IsRapidTriggerEnabled = true;
                o.SyncRapidTriggerPressRelease = true;
                o.ActuationPoint = null;
                o.RapidTriggerPress = value;
                o.RapidTriggerRelease = ButtonRelease;
                // A key counts as inactive only when both values equal 1.0 exactly. For example,
                // press 1.0 with release 1.0 gives false, while press 1.5 with release 1.0 gives
                // true.
                o.IsActive = !(o.RapidTriggerPress == DefaultRapidTriggerValue &&
                               o.RapidTriggerRelease == DefaultRapidTriggerValue);
            }
        });
        SaveChanges();
    }

    partial void OnButtonReleaseChanged(double value)
    {
        if (_isResettingUi)
        {
            return;
        }

        Config?.KeyLayouts.ForEach(o =>
        {
            if (o.IsSelected)
            {
                o.IsRapidTriggerEnabled = true;
                o.SyncRapidTriggerPressRelease = true;
                o.ActuationPoint = null;
                o.RapidTriggerRelease = value;
                o.RapidTriggerPress = ButtonPress;
                o.IsActive = !(o.RapidTriggerPress == DefaultRapidTriggerValue &&
                               o.RapidTriggerRelease == DefaultRapidTriggerValue);
            }
        });
        SaveChanges();
    }

    /// <summary>
    /// Builds settings from all keys in the layout, selected or not, so the device receives the
    /// whole table each time.
    /// </summary>
    private void SaveChanges()
    {
        if (_isResettingUi || Config is null)
        {
            return;
        }

        var gipService = AppLocator.Current.GetService<IGIPService>();
        var settings = new System.Collections.Generic.Dictionary<GamePadDestinationKeyCode, CalibrationKey>();
        Config?.KeyLayouts.ForEach(o =>
        {
            // Context must be a UnifiedKey. Its Target is cast to the destination key code, and
            // two keys with the same target leave the later one in the dictionary.
            var key = (GamePadDestinationKeyCode)(o.Context as UnifiedKey)!.Target;
            var setting = new CalibrationKey();
            setting.RapidTriggerEnabled = o.IsRapidTriggerEnabled;
            // With ActuationPoint null and press 2.0, the actuation point sent is 2.0.
            setting.ActuationPoint = o.ActuationPoint.HasValue ? o.ActuationPoint.Value : o.RapidTriggerPress;
            setting.RapidTriggerPress = o.RapidTriggerPress;
            setting.RapidTriggerRelease = o.RapidTriggerRelease;
            settings[key] = setting;
        });

        // The dictionary is built even when no service is registered, in which case nothing is
        // sent.
        if (gipService == null)
        {
            return;
        }
        gipService.ConfigureTriggerButtons(BaseId, settings);
    }

    internal void ResetUiState()
    {
        // The finally block clears the flag even if a setter throws, so later user changes are not
        // silently dropped.
        _isResettingUi = true;
        try
        {
            IsRapidTriggerEnabled = true;
            SyncReleasePress = true;
            ButtonPress = DefaultRapidTriggerValue;
            ButtonRelease = DefaultRapidTriggerValue;
            IsButtonsAvailable = false;
            _selectionViewModel.Action = CalibrationSelectionAction.Free;
            TestItems.Clear();
        }
        finally
        {
            _isResettingUi = false;
        }
    }

    /// <summary>
    /// BaseId must be set before activation, because OnActivated uses it as the messenger token and
    /// as the device id.
    /// </summary>
    internal static CalibrationRapidTriggerViewModel Create(ulong baseId)
    {
        return new CalibrationRapidTriggerViewModel
        {
            BaseId = baseId
        };
    }
}
