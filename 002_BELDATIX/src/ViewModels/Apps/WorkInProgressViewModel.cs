/*
 * An empty view model with no state or behaviour beyond what ObservableObject provides.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.ViewModels.Apps;

public partial class WorkInProgressViewModel : ObservableObject
{
    public WorkInProgressViewModel()
    {
    }
}
