using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Models.General;

namespace BELDATIX.ViewModels.General.DeviceManager;

/// <summary>
/// One firmware row of a device: the host device or one of its sub-devices (BaseId set), with its
/// current and newly offered version and the progress of an update.
/// </summary>
internal partial class FirmwareStatusItem : ObservableObject
{
    [ObservableProperty]
    private ulong? _baseId;

    [ObservableProperty]
    private string _component;

    [ObservableProperty]
    private string _pid;

    [ObservableProperty]
    private string _version;

    [ObservableProperty]
    private string _newVersion;

    [ObservableProperty]
    private FirmwareStatus _status;

    [ObservableProperty]
    private string _statusText;

    [ObservableProperty]
    private int _updateProgress;
}
