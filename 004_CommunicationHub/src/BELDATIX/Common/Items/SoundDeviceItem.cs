/*
 * Bindable sound device entry for ISoundDeviceItem, with a title, an icon path and a numeric base
 * id, each behind a generated notifying property.
 */
using BELDATIX.Controls.Composed.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Common.Items;

public partial class SoundDeviceItem : ObservableObject, ISoundDeviceItem
{
    [ObservableProperty] private string _title;
    [ObservableProperty] private string _iconPath;
    [ObservableProperty] private ulong _baseId;
}
