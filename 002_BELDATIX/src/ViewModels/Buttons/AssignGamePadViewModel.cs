/*
 * Shows gamepad buttons in two fixed rows and, when one is picked, sends it as a key-assignment
 * message on the default weak-reference messenger. BaseId is the channel token, so only recipients
 * registered for the same device receive it. Create is the intended way to build an instance with
 * that token set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Destination = CommunicationHub.GamePadDestinationKeyCode;

namespace BELDATIX.ViewModels.Buttons;

/// <summary>
/// 手柄按键分配视图模型
/// 用于显示和管理手柄上的按键映射关系
/// </summary>
public partial class AssignGamePadViewModel : ObservableRecipient
{

    [ObservableProperty]
    public partial ulong BaseId { get; set; }


    [ObservableProperty]
    public partial ObservableCollection<UnifiedKey> TopButtons { get; set; } = new()
    {
        new UnifiedKey(Destination.A),
        new UnifiedKey(Destination.B),
        new UnifiedKey(Destination.X),
        new UnifiedKey(Destination.Y),
        new UnifiedKey(Destination.LeftThumbstick),
        new UnifiedKey(Destination.RightThumbstick),
    };


    [ObservableProperty]
    public partial ObservableCollection<UnifiedKey> BottomButtons { get; set; } = new()
    {
        new UnifiedKey(Destination.LeftBumper),
        new UnifiedKey(Destination.RightBumper),
        new UnifiedKey(Destination.DPadUp),
        new UnifiedKey(Destination.DPadDown),
        new UnifiedKey(Destination.DPadLeft),
        new UnifiedKey(Destination.DPadRight),
    };

    [RelayCommand]
    public void ButtonSelected(object target)
    {
        // Any target other than a UnifiedKey, including null, falls through the switch and nothing
        // is sent.
        switch (target)
        {
            case UnifiedKey key:
                // BaseId is the token, so while BaseId is still the default 0 only recipients
                // registered for token 0 receive it.
                WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(key), BaseId);
                break;
        }
    }

    internal static AssignGamePadViewModel Create(ulong baseId)
    {
        var viewModel = new AssignGamePadViewModel();
        viewModel.BaseId = baseId;
        return viewModel;
    }
}
