using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Items;

namespace BELDATIX.ViewModels.Keys;

public partial class AssignLauncherViewModel : ObservableObject
{
    // ==========================================================================
    // Properties
    // ==========================================================================

    /// <summary>
    /// Device ID for sending commands
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    // ==========================================================================
    // Constructors & Factory Methods
    // ==========================================================================

    /// <summary>
    /// Constructor for Avalonia Designer Support
    /// </summary>
    public AssignLauncherViewModel()
    {
        // Outside the designer BaseId stays 0 until Create or the caller sets it.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076uL;
        }
    }

    /// <summary>
    /// Create ViewModel from deviceId
    /// </summary>
    public static AssignLauncherViewModel Create(ulong baseId)
    {
        // Unlike the keyboard view model, this one sends no device query. BaseId is the only state
        // it carries.
        var vm = new AssignLauncherViewModel { BaseId = baseId };
        return vm;
    }
}
