/*
 * Holds the device id for the game-mode assignment view; Create sets it from the caller, and the
 * parameterless constructor fills in a fixed sample id only inside the designer.
 */
using Avalonia.Media;
using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;

namespace BELDATIX.ViewModels.Keys;

public partial class AssignGameModeViewModel : ObservableObject
{
    [ObservableProperty] private ulong _baseId;

    public AssignGameModeViewModel()
    {
        // This runs only in the designer, so the preview has an id without a real device.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
        }
    }

    public static AssignGameModeViewModel Create(ulong baseId)
    {
        return new AssignGameModeViewModel
        {
            BaseId = baseId
        };
    }
}
