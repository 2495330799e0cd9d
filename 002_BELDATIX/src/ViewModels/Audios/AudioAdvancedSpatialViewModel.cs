using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Audios;
using BELDATIX.Models.Storages.Audios;
using Splat;

namespace BELDATIX.ViewModels.Audios;

/// <summary>
/// Overlay that edits the per-channel faders of a device's spatial storage. Every edit goes to the
/// engine (not for virtual devices) and into the storage; closing tells the spatial panel of the
/// same BaseId to read the engine state again.
/// </summary>
public partial class AudioAdvancedSpatialViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private ObservableCollection<float> _perChannelFaders = [];

    private readonly AudioEngineManager _audioEngineManager;
    private AudioEngineSpatialStorageData _spatialStorage;

    public AudioAdvancedSpatialViewModel()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
    }

    private async void PerChannelFadersCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // ToList copies the faders, so the storage keeps its own list that later collection edits
        // do not alter.
        _spatialStorage.PerChannelFaders = PerChannelFaders.ToList();
        StorageCenter.Instance.SaveAppStorage();

        // Storage is saved before this check, so virtual devices still persist their faders even
        // though the engine is not called.
        if (!CommonUtils.IsVirtualDevice(BaseId))
        {
            await _audioEngineManager.SetPerChannelFadersAsync(PerChannelFaders.ToArray());
        }
    }

    [RelayCommand]
    public void Close()
    {
        // The completion message is sent before the overlay is cleared.
        WeakReferenceMessenger.Default.Send(new AdvancedSpatialEditCompletedMessage(), BaseId);
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage { OverlayViewModel = null, IsShowTab = true }, BaseId);
    }

    public static AudioAdvancedSpatialViewModel Create(ulong baseId, AudioEngineSpatialStorageData spatialStorage)
    {
        var viewModel = new AudioAdvancedSpatialViewModel
        {
            BaseId = baseId,
            _spatialStorage = spatialStorage,
            PerChannelFaders = new ObservableCollection<float>(spatialStorage.PerChannelFaders)
        };
        // Subscribing after the initializer keeps the initial fill of the collection from saving
        // or calling the engine.
        viewModel.PerChannelFaders.CollectionChanged += viewModel.PerChannelFadersCollectionChanged;
        return viewModel;
    }
}
