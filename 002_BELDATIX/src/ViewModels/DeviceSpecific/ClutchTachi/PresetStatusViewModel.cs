/*
 * Shows a preset label and asks the gamepad service to switch the device at BaseId to the chosen
 * preset. While active, it listens for profile messages sent with the BaseId token and relabels
 * itself from the reported profile once its basic info is updated.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

using BELDATIX.Controls.Status;
using BELDATIX.Platform.Services.Gamepad;

using Splat;

namespace BELDATIX.ViewModels.DeviceSpecific.ClutchTachi;

public partial class PresetStatusViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private string _text = "test";

    [ObservableProperty]
    private ActiveStatusType _status = ActiveStatusType.Inactive;

    [RelayCommand]
    public void OnSwitchPreset(string parameter)
    {
        // Parameters that are not whole numbers from 0 to 255 are ignored.
        if (byte.TryParse(parameter, out var presetId))
        {
            // The label changes before the switch request, even when no IGIPService is registered.
            UpdateName(presetId);
            AppLocator.Current.GetService<IGIPService>()?.SwitchProfile(BaseId, presetId);
        }
    }

    private void UpdateName(byte presetId)
    {
        Text = $"PRESET {presetId}";
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // Only messages sent with this BaseId as token reach the handler, and the same token is
        // used to unregister.
        WeakReferenceMessenger.Default.Register<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId, (resp, msg) =>
        {
            if (msg.Value != null && msg.Value.IsBasicInfoUpdated)
            {
                // The label update is marshalled onto the UI thread because Text is a bound
                // property.
                Commons.CommonUtils.RunOnUIThread(() =>
                {
                    UpdateName(msg.Value.ProfileId);
                });
            }
        });
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        WeakReferenceMessenger.Default.Unregister<ValueChangedMessage<GIPDeviceProfile>, ulong>(this, BaseId);
    }
}
