/*
 * Holds an audio sample's display name and file path as properties that raise change notifications
 * when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Models.Audio;

public partial class AudioSampleDetail : ObservableObject
{
    [ObservableProperty] private string _name;
    [ObservableProperty] private string _filePath;

    public AudioSampleDetail(string name, string filePath)
    {
        Name = name;
        FilePath = filePath;
    }
}
