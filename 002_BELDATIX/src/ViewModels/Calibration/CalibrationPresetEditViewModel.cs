/*
 * Holds the calibration preset being edited in an overlay: its name, its sections and the section
 * on show, all as observable properties for binding. Create builds the view model from a preset
 * passed by reference. It first asks for device information over the messenger, keyed by the base
 * id, and fills in a default two-section preset when none is given and the device model is
 * Unknown. Save and Cancel both send the same navigation message on that channel, which clears the
 * overlay and shows the tabs again; only Save writes the edited name back into the preset. On
 * deactivation it fetches the preview config and restores its normal key selection state.
 */
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using CommunicationHub;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.ClutchTachi;
using BELDATIX.Common.Device;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.ViewModels.Calibration.ClutchTachi;

namespace BELDATIX.ViewModels.Calibration;

internal partial class CalibrationPresetEditViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private CalibrationPreset _preset;

    [ObservableProperty]
    private string _presetName;

    [ObservableProperty]
    private ListItemInfo _currentView;

    [ObservableProperty]
    private object _content;

    /// <summary>
    /// Dispatches on the command parameter string; any value other than "Save" or "Cancel" does
    /// nothing.
    /// </summary>
    [RelayCommand]
    public void ButtonClick(string info)
    {
        switch (info)
        {
            case "Save":
                if (Preset is not null)
                {
                    // A null name falls back to the localized untitled title. The name is copied
                    // only here, so Cancel leaves the preset's name as it was.
                    Preset.Name = PresetName ?? Resources.UntitlePresetTitle;
                }
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage { OverlayViewModel = null, IsShowTab = true }, BaseId);
                break;
            case "Cancel":
                // Close calibration preset editor
                WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage { OverlayViewModel = null, IsShowTab = true }, BaseId);
                break;
        }
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        // The request goes to whichever recipient answers on this BaseId channel; with no
        // response, config stays null and nothing is reset.
        var request = WeakReferenceMessenger.Default.Send(new RequestMessage<CalibrationPreviewConfig>(), BaseId);
        var config = request is not null && request.HasReceivedResponse ? request.Response : null;
        if (config is not null)
        {
            config.FreeSelectionMode = false;
            // Leaving the editor turns free selection off and marks every key layout active again.
            config.KeyLayouts.ForEach(o => o.IsActive = true);
        }
    }

    public CalibrationPresetEditViewModel()
    {
        // Design-time sample data gives the previewer sections to show; at run time the
        // constructor leaves everything unset and Create fills it in.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            Preset = new CalibrationPreset();
            Preset.Sections.Add(new ListItemInfo() { Name = "Rapid Trigger", Content = CalibrationRapidTriggerViewModel.Create(BaseId) });
            Preset.Sections.Add(new ListItemInfo() { Name = "SOCD Mode", Content = CalibrationSOCDViewModel.Create(BaseId) });
            CurrentView = Preset.Sections.FirstOrDefault();
        }
    }

    /// <summary>
    /// ref lets a freshly built default preset flow back to the caller. Returns null when no preset
    /// is given and the device model is not Unknown.
    /// </summary>
    internal static CalibrationPresetEditViewModel Create(ulong baseId, ref CalibrationPreset preset)
    {
        var deviceInformation = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId).Response.DeviceInfo;
        if (preset is null &&
            deviceInformation is not null && 
            deviceInformation.DeviceModel == Products.Unknown)
        {
            preset = new CalibrationPreset() { Sections = [] };
            preset.Sections.Add(new ListItemInfo() { Name = "Rapid Trigger", Content = CalibrationRapidTriggerViewModel.Create(baseId) });
            preset.Sections.Add(new ListItemInfo() { Name = "SOCD Mode", Content = CalibrationSOCDViewModel.Create(baseId) });
        }

        if (preset is null) return null;
        return new CalibrationPresetEditViewModel()
        {
            BaseId = baseId,
            Preset = preset,
            PresetName = preset.Name,
            CurrentView = preset.Sections.FirstOrDefault()
        };
    }
}
