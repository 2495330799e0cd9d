/*
 * Holds the observable state of a lights preview: a bitmap, the light elements placed on it, two
 * mode flags, and an event that passes key selection states to subscribers.
 */
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace BELDATIX.Controls.Previews.Models;

public partial class LightsPreviewConfig : ObservableObject
{
    [ObservableProperty] private Bitmap? _image;
    
    [ObservableProperty] private ObservableCollection<LightElement> _keyLayouts = [];
    
    [ObservableProperty] private bool _editedMode;
    [ObservableProperty] private bool _enableBlurKeys;

    public event System.Action<ObservableCollection<(object Key, bool IsSelected)>>? SelectionStateChanged;
    /// <summary>
    /// Internal, so only this assembly can raise the event; with no handler attached the call does
    /// nothing.
    /// </summary>
    internal void RaiseSelectionStateChanged(ObservableCollection<(object Key, bool IsSelected)> keySelectionStates)
        => SelectionStateChanged?.Invoke(keySelectionStates);
}
