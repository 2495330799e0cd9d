using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.ViewModels.Keys;

/// <summary>
/// ViewModel for the <see cref="AssignTextFlyout"/>.
/// </summary>
public partial class AssignTextViewModel : ObservableObject
{
    /// <summary>
    /// The toolkit generates the public BaseId property with change notification from this field.
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Design-time initialization.
    /// </summary>
    /// <remarks>
    /// This parameter-less constructor should only be used by the Avalonia Previewer.
    /// </remarks>
    public AssignTextViewModel()
    {
        // Outside the previewer this constructor leaves BaseId at 0, so Create relies on it and
        // then sets the real id through the generated property, raising PropertyChanged.
        if (Design.IsDesignMode)
        {
            BaseId = 7_799_076;
        }
    }

    /// <summary>
    /// Factory for creating the ViewModel.
    /// </summary>
    /// <param name="baseId">The initially assigned TextID for the key/description.</param>
    /// <returns>An <see cref="AssignTextViewModel"/> for the specified <paramref name="baseId"/>.</returns>
    public static AssignTextViewModel Create(ulong baseId) => new AssignTextViewModel() { BaseId = baseId };
}
