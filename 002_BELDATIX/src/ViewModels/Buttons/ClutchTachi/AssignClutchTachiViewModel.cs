/*
 * Holds the destination keys shown in a top grid and a bottom grid, plus an UP key, for one
 * numeric id. Selecting a grid entry broadcasts that key as a key-assignment message on the
 * default weak-reference messenger. BaseId is the message token, so only recipients registered
 * under the same id get the message.
 */
using System.Collections.ObjectModel;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;

namespace BELDATIX.ViewModels.Buttons.ClutchTachi;

// Owns its own top/bottom button grid assignments and UP key assignment.
public partial class AssignClutchTachiViewModel : ObservableRecipient
{
    /// <summary>
    /// Sets BaseId through the object initializer, so each instance is tied to one messenger
    /// channel from creation.
    /// </summary>
    internal static AssignClutchTachiViewModel Create(ulong baseId)
    {
        return new AssignClutchTachiViewModel
        {
            BaseId = baseId,
        };
    }

    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Observable collections let bound views follow any later additions or removals in either
    /// grid.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<UnifiedKey> _topButtons = [
                new(GamePadDestinationKeyCode.DPadUp),
                new(GamePadDestinationKeyCode.DPadLeft),
                new(GamePadDestinationKeyCode.DPadRight),
                new(GamePadDestinationKeyCode.DPadDown),
                new(GamePadDestinationKeyCode.X),
                new(GamePadDestinationKeyCode.Y),
                new(GamePadDestinationKeyCode.LeftThumbstick)
            ];

    [ObservableProperty]
    private ObservableCollection<UnifiedKey> _bottomButtons = [
                new(GamePadDestinationKeyCode.RightThumbstick),
                new(GamePadDestinationKeyCode.A),
                new(GamePadDestinationKeyCode.B),
                new(GamePadDestinationKeyCode.RightTrigger),
                new(GamePadDestinationKeyCode.RightBumper)
            ];

    /// <summary>
    /// Starts on RightBumper, the same code as the last bottom button.
    /// </summary>
    [ObservableProperty]
    private UnifiedKey _upKey = new UnifiedKey((object)GamePadDestinationKeyCode.RightBumper);

    // ------------------------------------------------------------------
    // Assignment controls.
    // ------------------------------------------------------------------
    [RelayCommand]
    public void ButtonSelected(object target)
    {
        // Any argument that is not a UnifiedKey, null included, is ignored and nothing is sent.
        if (target is UnifiedKey unifiedKey)
        {
            // A recipient must register with this same ulong token to receive the message.
            WeakReferenceMessenger.Default.Send
            (new KeyAssignmentMessage(unifiedKey), BaseId);
        }
    }
}
