/*
 * Observable view-model types for key calibration. CalibrationKey holds one key's actuation point
 * and rapid-trigger settings, and CalibrationPreset groups named sections under an identifier. The
 * toolkit's source generator turns each annotated field into a property that raises change
 * notifications.
 */
namespace BELDATIX.Common.ClutchTachi;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Common.Items;

public partial class CalibrationKey : ObservableObject {
    [ObservableProperty]
    private double _actuationPoint;
    [ObservableProperty]
    private bool _rapidTriggerEnabled;
    [ObservableProperty]
    private bool _rapidTriggerContinuous;
    [ObservableProperty]
    private bool _rapidTriggerSyncPressRelease;
    [ObservableProperty]
    private double _rapidTriggerPress;
    [ObservableProperty]
    private double _rapidTriggerRelease;
}

public partial class CalibrationPreset : ObservableObject {
    [ObservableProperty]
    private Guid _id = Guid.NewGuid();
    [ObservableProperty]
    private string _name = "UNTITLED PRESET";
    [ObservableProperty]
    private ObservableCollection<ListItemInfo> _sections = [];
}
