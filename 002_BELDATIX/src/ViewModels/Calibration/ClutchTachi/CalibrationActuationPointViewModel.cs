/*
 * Lets the user set one actuation point for keys chosen on a calibration preview and sends the
 * result to the gamepad service. On activation it shows a selection view model in the shell
 * header, fetches the preview config over the messenger on the BaseId channel, and listens for key
 * presses and selection changes. A slider change writes the value into every selected layout and
 * then saves all layouts. ResetUiState raises a flag that stops these writes and saves while it
 * restores defaults. Deactivation undoes the header, the subscriptions and the config.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using CommunityToolkit.Mvvm.Input;
using CommunicationHub;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Configurations.Gamepads;
using BELDATIX.Controls.Composed.Calibration;
using BELDATIX.Controls.Previews;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Models.Keys;
using BELDATIX.Platform.Services.Gamepad;
using Splat;
using UnifiedKey = BELDATIX.Models.Keys.UnifiedKey;

namespace BELDATIX.ViewModels.Calibration.ClutchTachi;

internal partial class CalibrationActuationPointViewModel : ObservableRecipient
{
    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private CalibrationPreviewConfig? _config;
    [ObservableProperty] private bool _isButtonsAvailable;
    [ObservableProperty] private double _imageProgress;
    /// <summary>
    /// ImageProgress is the actuation point divided by DefaultScale, so the default 1.0 gives 0.4.
    /// </summary>
    private const double DefaultActuationPoint = 1.0;
    private const double DefaultScale = 2.5;
    /// <summary>
    /// While true, OnActuationPointChanged and SaveChanges skip writing to layouts and the service.
    /// </summary>
    private bool _isResettingUi;

    [ObservableProperty]
    private double[] _marks = Enumerable.Range(0, 21).Select(i => 0.1 * i).ToArray();

    [ObservableProperty]
    private string[] _markLabels = Enumerable.Range(0, 11).Select(i => (0.2 * i).ToString("0.0")).ToArray();

    [ObservableProperty]
    private double[] _sliderTicks = Enumerable.Range(0, 10).Select(i => 0.2 * (i + 1)).ToArray();

    [ObservableProperty]
    private double _actuationPoint = DefaultActuationPoint;

    [ObservableProperty]
    private ObservableCollection<TestBenchItem> _testItems = [];

    private ButtonSelectionViewModel _selectionViewModel = new();

    [ObservableProperty]
    private List<Uri> _imageUris = Enumerable.Range(0, 20)
        .Select(i => new Uri($"avares://BELDATIX.Assets/Gamepads/ClutchTachi/ActuationPoints/{i}.png"))
        .ToList();

    public CalibrationActuationPointViewModel()
    {
        if (Design.IsDesignMode)
        {
            var config = new ClutchTachiConfiguration();
            var layout = config.GetCalibrationKeyLayout(CountryCode.KEY_104_US);
            Config = new CalibrationPreviewConfig
            {
                Image = config.GetKeyLayoutImage(CountryCode.KEY_104_US, SKUColor.BlackBlack),
                KeyLayouts = layout,
            };
        }
    }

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
            ViewModel = _selectionViewModel,
        });

        // HasReceivedResponse is false when no recipient on this BaseId answered, and Config then
        // stays null.
        var configRequest = WeakReferenceMessenger.Default.Send(new RequestMessage<CalibrationPreviewConfig>(), BaseId);
        Config = configRequest.HasReceivedResponse ? configRequest.Response : null;

        if (Config is not null)
        {
            // Removed again in OnDeactivated, so each activation adds exactly one handler.
            Config.KeyPressed += OnButtonPressed;
            Config.FreeSelectionMode = true;
            IsButtonsAvailable = Config.KeyLayouts.Any(o => o.IsSelected);
        }

        // The token BaseId must be the same at deactivation, or Unregister misses this handler.
        WeakReferenceMessenger.Default.Register<ValueChangedMessage<CalibrationSelectionAction>, ulong>(this, BaseId, (r, m) =>
        {
            IsButtonsAvailable = Config?.KeyLayouts.Any(o => o.IsSelected) == true;
        });

        WeakReferenceMessenger.Default.Send(new ValueChangedMessage<GIPDeviceProfile>(
            new GIPDeviceProfile { IsRapidTriggerConfigUpdated = true }), BaseId);
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();

        WeakReferenceMessenger.Default.Send(new NavigateShellHeaderMessage { ViewModel = null });
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<CalibrationSelectionAction>, ulong>(this, BaseId);
        if (Config is not null)
        {
            Config.KeyPressed -= OnButtonPressed;
        }
        // Clearing Config makes SaveChanges and OnButtonPressed return early until the next
        // activation.
        Config = null;
    }

    private void SaveChanges()
    {
        if (_isResettingUi
            || Config is null)
        {
            return;
        }

        var service = AppLocator.Current.GetService<IGIPService>();
        // Built from every layout, not only the selected ones; a repeated target keeps the last
        // layout's values.
        var settings = new Dictionary<GamePadDestinationKeyCode, CalibrationKey>();

        Config?.KeyLayouts.ForEach(o =>
        {
            // Each layout's Context must be a UnifiedKey; any other value ends in a
            // NullReferenceException here.
            var target = (GamePadDestinationKeyCode)(o.Context as UnifiedKey)!.Target;

            var profile = new CalibrationKey
            {
                RapidTriggerEnabled = o.IsRapidTriggerEnabled,
                ActuationPoint = o.ActuationPoint ?? o.RapidTriggerPress,
                RapidTriggerPress = o.RapidTriggerPress,
                RapidTriggerRelease = o.RapidTriggerRelease,
            };

            settings[target] = profile;
        });

        // When no IGIPService is registered, nothing is sent.
        service?.ConfigureTriggerButtons(BaseId, settings);
    }

    private void OnButtonPressed(KeyPressAction action, CalibrationElement key)
    {
        // Presses count only while FreeSelectionMode is on, and OnActivated turns it on.
        if (Config?.FreeSelectionMode != true)
        {
            return;
        }

        switch (action)
        {
            case KeyPressAction.Select:
                key.IsSelected = true;
                break;

            case KeyPressAction.Unselect:
                key.IsSelected = false;
                break;

            case KeyPressAction.Reset:
                Config?.KeyLayouts.ForEach(k => k.IsSelected = false);
                break;
        }

        // Recomputed after every action, so a Reset leaves the buttons unavailable.
        IsButtonsAvailable = Config.KeyLayouts.Any(o => o.IsSelected);
    }

    internal void ResetUiState()
    {
        // The finally block clears the flag even if a handler throws, so later slider changes
        // still save.
        _isResettingUi = true;
        try
        {
            ActuationPoint = DefaultActuationPoint;
            // Set directly, because the ActuationPoint change handler may not fire if the value is
            // already 1.0.
            ImageProgress = DefaultActuationPoint / DefaultScale;
            IsButtonsAvailable = false;
            _selectionViewModel.Action = CalibrationSelectionAction.Free;
            TestItems.Clear();
        }
        finally
        {
            _isResettingUi = false;
        }
    }

    partial void OnActuationPointChanged(double value)
    {
        // Runs even during a reset so the image follows the slider, e.g. 2.0 gives 0.8.
        ImageProgress = value / DefaultScale;
        if (_isResettingUi)
        {
            return;
        }

        Config?.KeyLayouts.ForEach(o =>
        {
            if (o.IsSelected)
            {
                // A fixed actuation point turns rapid trigger off, and press, release and
                // actuation all take the same value.
                o.IsRapidTriggerEnabled = false;
                o.ActuationPoint = value;
                o.RapidTriggerPress = value;
                o.RapidTriggerRelease = value;
                o.IsActive = true;
            }
        });
        SaveChanges();
    }

    internal static CalibrationActuationPointViewModel Create(ulong baseId) => new()
    {
        BaseId = baseId,
    };
}
