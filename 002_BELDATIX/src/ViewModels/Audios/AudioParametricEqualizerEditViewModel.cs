/*
 * Edits parametric equalizer presets of one type. It shows the subset of a shared preset
 * collection that matches the chosen preset's type, and keeps that subset and the shared
 * collection in step when presets are added, duplicated or deleted. It pushes the selected
 * preset's active bands either to the local audio engine or, for onboard output EQ, to the device
 * through the communication hub. Band edits are debounced by a 50 ms one-shot timer before they
 * are reapplied. A bundled wav can be looped through input replay so changes can be heard, and
 * closing sends its result on the messenger channel keyed by BaseId.
 */
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Audios;
using BELDATIX.Models.Audio;
using Serilog;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Audios;

public partial class AudioParametricEqualizerEditViewModel : ObservableRecipient
{
    /// <summary>
    /// Serves both as the messenger token in Close and as the device id passed to
    /// SetOnboardEQConfiguration.
    /// </summary>
    [ObservableProperty] private ulong _baseId;
    /// <summary>
    /// Filtered view of presets of the current EqualizerType, while _allEqPresetList holds every
    /// type, so each add or remove here has to touch both.
    /// </summary>
    [ObservableProperty] private ObservableCollection<IEqualizerPreset> _eqPresetList;
    [ObservableProperty] private IEqualizerPreset? _selectedEqPreset;
    /// <summary>
    /// Replaced with the active band collection of each newly selected preset.
    /// </summary>
    [ObservableProperty] private ObservableCollection<EqualizerBand> _currentSelectedEqualizerBands;
    /// <summary>
    /// Assigned through the field in the constructor, before any binding exists, so no change
    /// notification is needed.
    /// </summary>
    [ObservableProperty] private ObservableCollection<EqualizerBandType> _equalizerFilterTypes;
    [ObservableProperty] private ObservableCollection<int> _gainRanges;
    [ObservableProperty] private string _playSampleButtonIText;
    [ObservableProperty] private bool _isPlaySampleSectionEnabled;
    [ObservableProperty] private EqualizerType _equalizerType;
    [ObservableProperty] private ObservableCollection<AudioSampleDetail> _audioSampleList;
    [ObservableProperty] private AudioSampleDetail? _selectedAudioSampleDetail;
    /// <summary>
    /// Decides whether the next PlaySampleAudio call stops or starts replay.
    /// </summary>
    private bool _isPlayingSample;
    /// <summary>
    /// One-shot timer that each band edit replaces, so only the last edit in a burst triggers an
    /// apply.
    /// </summary>
    private Timer? _delayUpdateTimer;

    private readonly ObservableCollection<IEqualizerPreset> _allEqPresetList;
    private readonly AudioEngineManager _audioEngineManager;
    private readonly CommunicationHubManager _communicationHubManager;

    // Edit menu
    public ObservableCollection<IEqualizerPreset> SelectedEqPresets { get; }
    public bool IsMultiSelecting => SelectedEqPresets.Count > 1;

    /// <summary>
    /// This also runs when the selection becomes null, for example after the last preset is
    /// deleted, and then ApplyEqualizer takes its null branch.
    /// </summary>
    partial void OnSelectedEqPresetChanged(IEqualizerPreset? oldValue, IEqualizerPreset? newValue)
    {
        if (newValue != null)
        {
            CurrentSelectedEqualizerBands = newValue.BandsCollection[newValue.SelectedBandCollectionIndex];
        }
        ApplyEqualizer(SelectedEqPreset);
    }

    [RelayCommand]
    public void AddNewEQPreset()
    {
        // Counts both local and onboard output parametric presets across all types, so with three
        // existing the new one is named with suffix 4.
        int parametricCount = _allEqPresetList.Count(x =>
            x.EqualizerType == EqualizerType.OutputParametric ||
            x.EqualizerType == EqualizerType.OnboardOutputParametric);

        // The new preset takes the editor's EqualizerType, so it belongs in the filtered list.
        var preset = new GeneralEqualizerPreset
        {
            Name = $"{Resources.NewParametricPreset} {parametricCount + 1}",
            EqualizerType = EqualizerType
        };

        EqPresetList.Add(preset);
        _allEqPresetList.Add(preset);
        // Selecting the new preset runs OnSelectedEqPresetChanged, which applies it straight away.
        SelectedEqPreset = preset;
    }

    [RelayCommand]
    public void Close()
    {
        // Send dialog result including the currently selected preset
        WeakReferenceMessenger.Default.Send(new EqualizerEditCompletedMessage
        {
            EqualizerType = EqualizerType,
            SelectedPreset = SelectedEqPreset
        }, BaseId);

        // Close the overlay and show the tabs again
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage
        {
            OverlayViewModel = null,
            IsShowTab = true
        }, BaseId);
    }

    [RelayCommand]
    public async Task PlaySampleAudio()
    {
        // The section stays disabled while the awaited engine calls run, so repeated clicks cannot
        // overlap start and stop.
        IsPlaySampleSectionEnabled = false;
        if (_isPlayingSample)
        {
            // Currently playing the sample audio, and now we need to stop it
            PlaySampleButtonIText = "Play Sample";
            await _audioEngineManager.StopInputReplay();
            _isPlayingSample = false;
        }
        else
        {
            if (SelectedAudioSampleDetail == null)
            {
                IsPlaySampleSectionEnabled = true;
                return;
            }

            PlaySampleButtonIText = "Stop";

            // Any replay still running is stopped before the wav is loaded and replay restarts.
            await _audioEngineManager.StopInputReplay();
            await _audioEngineManager.StartInputReplayWithWavFile(SelectedAudioSampleDetail.FilePath);
            await _audioEngineManager.StartInputReplay();
            _isPlayingSample = true;
        }
        IsPlaySampleSectionEnabled = true;
    }

    [RelayCommand]
    public void DeleteEQPreset(IEqualizerPreset? target)
    {
        // If the target is not part of SelectedEqPresets, take only the target
        List<IEqualizerPreset> presetsToRemove;
        // With a null target that is not in the selection, the list holds only null, nothing is
        // removed, and the selection is still cleared.
        if (!SelectedEqPresets.Contains(target))
        {
            presetsToRemove = [target];
        }
        else
        {
            // Take copy from SelectedEqPresets
            presetsToRemove = SelectedEqPresets.ToList();
        }
        // The selection is cleared before removal, so the loop works on the copy and not on a
        // collection that is changing.
        SelectedEqPresets.Clear();
        foreach (var p in presetsToRemove)
        {
            EqPresetList.Remove(p);
            _allEqPresetList.Remove(p);
        }
        // Falls back to the first remaining preset, or null if none are left; either value is
        // applied through the change handler.
        SelectedEqPreset = EqPresetList.FirstOrDefault();
        Dispatcher.UIThread.Post(() => { });
    }

    [RelayCommand]
    public void ResetEQPreset(IEqualizerPreset? target) => target?.Reset();

    [RelayCommand]
    public void DuplicateEQPreset(IEqualizerPreset target)
    {
        // The duplicate goes into both lists but is not selected.
        var dupe = target.Duplicate();
        EqPresetList.Add(dupe);
        _allEqPresetList.Add(dupe);
    }

    [RelayCommand]
    public void RenameEQPreset(IEqualizerPreset target) => target.IsRenaming = true;

    [RelayCommand]
    public void EqualizerPropertiesChange()
    {
        // The timer callback runs on a thread-pool thread, so the apply is marshalled back to the
        // UI thread.
        StartOrResetDelayUpdateTimer(_ =>
        {
            CommonUtils.RunOnUIThread(() =>
            {
                // The selection is checked when the timer fires, not when the edit was made,
                // because it may have changed during the 50 ms delay.
                if (SelectedEqPreset == null)
                {
                    return;
                }
                ApplyEqualizer(SelectedEqPreset);
            });
        });
    }

    public AudioParametricEqualizerEditViewModel()
    {
        // Every band filter type except Notch is offered.
        _equalizerFilterTypes = [.. Enum.GetValues<EqualizerBandType>().Except([EqualizerBandType.Notch]).ToList()];

        SelectedEqPresets = [];
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        EqPresetList = [];
        _allEqPresetList = [];
        // The field is already null, so this assignment does not run the change handler.
        SelectedEqPreset = null;
        CurrentSelectedEqualizerBands = [];
        PlaySampleButtonIText = "Play Sample";
        IsPlaySampleSectionEnabled = true;
        // Default gain scale, which Create replaces with the caller's ranges.
        GainRanges = [8, 4, 0, -4, -8];

        // The sample wav is resolved relative to the application base directory.
        var executableDirectory = AppDomain.CurrentDomain.BaseDirectory;
        var assetsDirectory = Path.Combine(executableDirectory, "Assets", "Others");

        AudioSampleList =
        [
            new AudioSampleDetail("Pink Noise", Path.Combine(assetsDirectory, "pink_noise.wav"))
        ];
    }

    public AudioParametricEqualizerEditViewModel(
        ObservableCollection<IEqualizerPreset> allEqPresets,
        IEqualizerPreset selectedPreset) : this()
    {
        // The caller's collection is stored by reference, so presets added or removed here are
        // visible to the caller.
        _allEqPresetList = allEqPresets;
        ObservableCollection<IEqualizerPreset> filteredEQPresets = [];
        foreach (var preset in _allEqPresetList
            .Where(p => p.EqualizerType == selectedPreset.EqualizerType)
            .ToList())
        {
            filteredEQPresets.Add(preset);
        }
        EqPresetList = filteredEQPresets;
        // This runs ApplyEqualizer before EqualizerType is assigned on the next line, so that
        // first apply uses the type's default value; OnActivated applies again with the correct
        // type.
        SelectedEqPreset = selectedPreset;
        EqualizerType = selectedPreset.EqualizerType;
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        // Reapplies the selected preset each time the view model is activated.
        ApplyEqualizer(SelectedEqPreset);
    }

    protected override async void OnDeactivated()
    {
        base.OnDeactivated();
        // Stops sample playback when the editor is deactivated.
        await _audioEngineManager.StopInputReplay();
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // The previous timer is halted rather than disposed, and the new one fires once after 50
        // ms because its period is 0.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    private void ApplyEqualizer(IEqualizerPreset? preset)
    {
        // With no preset, null is passed to the engine for input and output types, and onboard
        // types only log a warning.
        if (preset == null)
        {
            switch (EqualizerType)
            {
                case EqualizerType.InputParametric:
                    _audioEngineManager.ApplyInputEqualizerPresetAsync(preset);
                    break;
                case EqualizerType.OutputParametric:
                    _audioEngineManager.ApplyOutputEqualizerPresetAsync(preset);
                    break;
                default:
                    Log.Warning("Unsupported EQ type for AudioParametricEqualizerEditViewModel {Type}", EqualizerType);
                    break;
            }
            return;
        }

        // Only the active band collection of the preset is sent.
        var currentEQ = preset.BandsCollection[preset.SelectedBandCollectionIndex];
        var currentEQValues = currentEQ.Select(band => (float)band.Gain).ToArray();

        switch (EqualizerType)
        {
            case EqualizerType.InputParametric:
                _ = _audioEngineManager.ApplyInputEqualizerPresetAsync(preset);
                break;
            case EqualizerType.OutputParametric:
                _ = _audioEngineManager.ApplyOutputEqualizerPresetAsync(preset);
                break;
            case EqualizerType.OnboardOutputParametric:
                // Only GeneralEqualizerPreset carries the onboard profile bytes, type and index;
                // any other preset sends nulls for them along with the bands.
                if (preset is GeneralEqualizerPreset onboardOutputParametricEqualizerPreset)
                {
                    _communicationHubManager.SetOnboardEQConfiguration(BaseId,
                    onboardOutputParametricEqualizerPreset.UniversalOnboardProfileLowByte,
                    onboardOutputParametricEqualizerPreset.UniversalOnboardProfileHighByte,
                    onboardOutputParametricEqualizerPreset.UniversalOnboardEqType,
                    onboardOutputParametricEqualizerPreset.UniversalOnboardEqIndex,
                    currentEQ, false);
                }
                else
                {
                    _communicationHubManager.SetOnboardEQConfiguration(BaseId, null, null, null, null, currentEQ, false);
                }
                break;
            default:
                Log.Warning("Unsupported EQ type for AudioParametricEqualizerEditViewModel {Type}", EqualizerType);
                break;
        }
    }

    /// <summary>
    /// BaseId and GainRanges are set by the object initializer after the constructor returns, so
    /// the apply triggered inside the constructor sees BaseId as 0.
    /// </summary>
    public static AudioParametricEqualizerEditViewModel Create(
        ulong baseId,
        ObservableCollection<IEqualizerPreset> allEqPresets,
        IEqualizerPreset selectedPreset,
        ObservableCollection<int> gainRanges) =>
        new(allEqPresets, selectedPreset) { BaseId = baseId, GainRanges = gainRanges };
}
