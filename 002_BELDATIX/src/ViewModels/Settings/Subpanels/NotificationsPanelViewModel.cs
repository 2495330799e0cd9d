/*
 * Backs the notification panel that chooses between voice and tone audio prompts on a device. On
 * activation it reads the current prompt sound over the communication hub, if the device answers a
 * DeviceMessage and is alive, and shows it without writing back. A user change to SelectedMode
 * instead updates Description and sends the new sound to the device. The _ignoreSeletedModeChanged
 * flag separates these two paths, and Description is derived by comparing the mode string with the
 * localised resource names.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Avalonia.Controls;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using Splat;

namespace BELDATIX.ViewModels.Settings.Subpanels;

internal partial class NotificationsPanelViewModel : ObservableRecipient
{
    #region Definitions
    [ObservableProperty] private ulong _baseId;
    [ObservableProperty] private string _selectedMode;
    [ObservableProperty] private string _description;

    private readonly CommunicationHubManager _communicationHubManager;
    /// <summary>
    /// True only while ChangeSelectedModeSilently assigns SelectedMode, so OnSelectedModeChanged
    /// skips sending back the value the device just reported.
    /// </summary>
    private bool _ignoreSeletedModeChanged;
    #endregion

    #region Methods
    [RelayCommand]
    public void WindowsSoundDevice()
    {
        if (OperatingSystem.IsWindows())
        {
            // The ms-settings URI needs shell execution to open the Windows sound settings page;
            // other platforms do nothing.
            Process.Start(new ProcessStartInfo("ms-settings:sound") { UseShellExecute = true });
        }
    }
    #endregion

    #region Initializations
    [ObservableProperty] private double _width = 234;
    [ObservableProperty] private double _height = 246;
    [ObservableProperty] private ObservableCollection<string> _modes = [];

    public NotificationsPanelViewModel()
    {
        if (Design.IsDesignMode)
        {
            NotificationTypeDescription("Voice");
        }
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        // Mode entries are the localised names, which every later comparison relies on.
        Modes.Add(Resources.Voice);
        Modes.Add(Resources.Tone);
    }

    public static NotificationsPanelViewModel Create(
        ulong baseId,
        double width,
        double height)
    {
        return new NotificationsPanelViewModel
        {
            BaseId = baseId,
            Width = width,
            Height = height,
        };
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        var response = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), BaseId);
        // A missing reply or a device that is not alive leaves SelectedMode and Description
        // unchanged.
        if (!response.HasReceivedResponse || !CommonUtils.IsDeviceAlive(response.Response.DeviceInfo))
        {
            return;
        }

        var soundInfo = _communicationHubManager.GetAdvancedAudioPromptSoundInfo(BaseId);
        if (soundInfo.HasValue)
        {
            // Only BeepSound maps to Tone; any other prompt value shows as Voice.
            string mode = soundInfo == PromptSoundModule.BeepSound
                ? Resources.Tone
                : Resources.Voice;

            ChangeSelectedModeSilently(mode);
        }
    }
    
    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }

    private void ChangeSelectedModeSilently(string mode)
    {
        CommonUtils.RunOnUIThread(() =>
        {
            _ignoreSeletedModeChanged = true;
            SelectedMode = mode;
            // Set here explicitly because the observer returns early while the flag is set.
            NotificationTypeDescription(mode);
            _ignoreSeletedModeChanged = false;
        });
    }
    private void NotificationTypeDescription(string mode)
    {
        // Matches the localised Voice and Tone resource strings; anything else gets the silent
        // description.
        Description = mode switch
        {
            _ when mode == Resources.Voice => Resources.NotificationVoiceDescription,
            _ when mode == Resources.Tone => Resources.NotificationToneDescription,
            _ => Resources.NotificationSilentDescription,
        };
    }
    #endregion

    #region Observers
    partial void OnSelectedModeChanged(string oldValue, string newValue)
    {
        if (_ignoreSeletedModeChanged)
        {
            return;
        }
        // Every value other than the localised Voice entry is sent as Tone.
        var soundInfo = newValue == Resources.Voice
                ? PromptSoundModule.VoiceSound
                : PromptSoundModule.BeepSound;

        NotificationTypeDescription(newValue);
        // Sends the mode to the device for BaseId on each user change; unlike OnActivated, there
        // is no check that the device is alive.
        _communicationHubManager.SetAdvancedAudioPromptSoundInfo(BaseId, soundInfo);
    }
    #endregion
}
