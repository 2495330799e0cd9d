/*
 * Bundles a collection of function assignment storage entries and a collection of colors into one
 * message. Both properties stay null until the sender sets them.
 */
using Avalonia.Media;
using System.Collections.ObjectModel;
using BELDATIX.Models.Storages.Keys;

namespace BELDATIX.Messages.Keys;

internal class FunctionAssignmentSaveMessage
{
    public ObservableCollection<FunctionAssignmentStorage> StorageAssignments
    {
        get; set;
    }
    public ObservableCollection<Color> Colors
    {
        get; set;
    }
}
