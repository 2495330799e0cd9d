/*
 * Adds two nullable double fields and a boolean flag to the partial AudioEngineView; both doubles
 * start as null.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using Avalonia.Interactivity;
using Avalonia.VisualTree;

namespace BELDATIX.Views.Apps;

public partial class AudioEngineView : UserControl
{
    private double? _previousAudioDelayS;
    private double? _pendingAudioDelayS;
    private bool _suppressAudioDelayEvents;
}
