/*
 * Lets the user edit simple equalizer presets of one EqualizerType and hear the result live. The
 * constructor keeps a reference to the caller's full preset collection and shows only the presets
 * of the chosen preset's type. Any add, duplicate or delete goes to both collections. Selecting a
 * preset moves band change subscriptions onto it; band edits are debounced and then pushed either
 * to the audio engine or, for onboard presets, to the device through the communication hub. Close
 * reports the final selection through messages tagged with BaseId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Input;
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

namespace BELDATIX.ViewModels.Audios;

public partial class AudioSimpleEqualizerEditViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ulong _baseId;

    [ObservableProperty]
    private ObservableCollection<IEqualizerPreset> _eqPresetList;

    public ObservableCollection<IEqualizerPreset> SelectedEqPresets { get; } = [];

    public bool IsMultiSelecting => SelectedEqPresets.Count > 1;

    [ObservableProperty]
    private IEqualizerPreset _selectedEqPreset;

    [ObservableProperty]
    private ObservableCollection<EqualizerBand> _currentSelectedEqualizerBands;

    [ObservableProperty]
    private ObservableCollection<int> _gainRanges;

    [ObservableProperty]
    private string _playSampleButtonIText;

    [ObservableProperty]
    private bool _isPlaySampleSectionEnabled;

    [ObservableProperty]
    private bool _allowAddNewPreset = true;

    [ObservableProperty]
    private bool _allowEditPresetName = true;

    [ObservableProperty]
    private EqualizerType _equalizerType;

    [ObservableProperty]
    private ObservableCollection<AudioSampleDetail> _audioSampleList;

    [ObservableProperty]
    private AudioSampleDetail _selectedAudioSampleDetail;

    private bool _isPlayingSample;

    private Timer? _delayUpdateTimer;

    private readonly ObservableCollection<IEqualizerPreset> _allEqPresetList;

    private readonly AudioEngineManager _audioEngineManager;

    private readonly CommunicationHubManager _communicationHubManager;

    public AudioSimpleEqualizerEditViewModel()
    {
        _audioEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
        _communicationHubManager = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();

        EqPresetList = [];
        _allEqPresetList = [];

        SelectedEqPreset = null;

        CurrentSelectedEqualizerBands = [];
        PlaySampleButtonIText = Resources.PlaySample;
        IsPlaySampleSectionEnabled = true;

        // Default gain scale from +8 down to -8 in steps of 4; Create replaces it with the
        // caller's list.
        GainRanges =
        [
            8,
            4,
            0,
            -4,
            -8
        ];


        // The sample WAV is resolved against the application base directory, so it must ship under
        // Assets/Others beside the executable.
        var sampleDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "Others");
        var pinkNoiseWavPath = Path.Combine(sampleDir, "pink_noise.wav");
        AudioSampleList =
        [
            new AudioSampleDetail("Pink Noise", pinkNoiseWavPath)
        ];
    }

    /// <summary>
    /// The full collection is kept by reference rather than copied, so presets added or removed
    /// here also appear in or leave the caller's collection.
    /// </summary>
    public AudioSimpleEqualizerEditViewModel(ObservableCollection<IEqualizerPreset> allEqPresets, IEqualizerPreset selectedPreset) : this()
    {
        _allEqPresetList = allEqPresets;

        var simplePresetList = new ObservableCollection<IEqualizerPreset>();
        // Only presets sharing the selected preset's type are listed, so an input-simple preset
        // never offers output or onboard presets beside it.
        foreach (var p in _allEqPresetList.Where(p => p.EqualizerType == selectedPreset.EqualizerType).ToList())
        {
            simplePresetList.Add(p);
        }
        EqPresetList = simplePresetList;

        SelectedEqPreset = selectedPreset;

        EqualizerType = selectedPreset.EqualizerType;
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // Reapplies the selection after Create's initializer has set BaseId, which the onboard
        // branch of ApplyEqualizer passes to the device call.
        ApplyEqualizer(SelectedEqPreset);
    }

    protected override async void OnDeactivated()
    {
        base.OnDeactivated();

        // Stop sampling audio
        await _audioEngineManager.StopInputReplay();
    }

    /// <summary>
    /// Every band in every band collection of the old preset is unsubscribed before the new one's
    /// are subscribed. Without that, edits to a preset no longer shown would still trigger a
    /// reapply of the current selection.
    /// </summary>
    partial void OnSelectedEqPresetChanged(IEqualizerPreset? oldValue, IEqualizerPreset? newValue)
    {
        if (oldValue is not null)
        {
            foreach (var band in oldValue.BandsCollection.SelectMany(c => c))
            {
                band.PropertyChanged -= OnBandPropertyChanged;
            }
        }

        if (newValue is not null)
        {
            foreach (var band in newValue.BandsCollection.SelectMany(c => c))
            {
                band.PropertyChanged += OnBandPropertyChanged;
            }
        }

        ApplyEqualizer(newValue);
    }

    private void OnBandPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // The timer fires on a thread-pool thread, so the apply is marshalled back to the UI
        // thread. The selection is checked again because it may have been cleared during the 50 ms
        // delay.
        StartOrResetDelayUpdateTimer(_ => CommonUtils.RunOnUIThread(() =>
        {
            if (SelectedEqPreset is null)
            {
                return;
            }

            ApplyEqualizer(SelectedEqPreset);
        }));
    }

    private void StartOrResetDelayUpdateTimer(TimerCallback callback)
    {
        // Stops the pending timer and replaces it with a one-shot timer due in 50 ms with no
        // repeat period. If a slider drag raises band changes every 10 ms, only one apply runs, 50
        // ms after the last change.
        _delayUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        _delayUpdateTimer = new Timer(callback, null, 50, 0);
    }

    [RelayCommand]
    public void AddNewEQPreset()
    {
        // The suffix counts same-type presets in the full collection, not only those listed here.
        // With three existing, the new one gets the suffix 4.
        var allPresetCount = _allEqPresetList.Count(x => x.EqualizerType == EqualizerType);

        var newPreset = new GeneralEqualizerPreset { Name = $"{Resources.NewSimplePreset} {allPresetCount + 1}", EqualizerType = EqualizerType };

        // Added to both lists so the caller's collection keeps the preset after this view model
        // closes.
        EqPresetList.Add(newPreset);
        _allEqPresetList.Add(newPreset);

        SelectedEqPreset = newPreset;
    }

    [RelayCommand]
    public void Close()
    {
        // Both messages use BaseId as the messenger token, so only recipients registered for that
        // id receive the selection result and the request to clear the overlay and show the tab
        // again.
        WeakReferenceMessenger.Default.Send(new EqualizerEditCompletedMessage { EqualizerType = EqualizerType, SelectedPreset = SelectedEqPreset }, BaseId);
        WeakReferenceMessenger.Default.Send(new NavigateDeviceContentOverlayMessage { OverlayViewModel = null, IsShowTab = true }, BaseId);
    }

    [RelayCommand]
    public async Task PlaySampleAudio()
    {
        // The section stays disabled while engine calls are awaited, so a second click cannot
        // start or stop replay halfway through.
        IsPlaySampleSectionEnabled = false;
        if (_isPlayingSample)
        {
            PlaySampleButtonIText = Resources.PlaySample;
            await _audioEngineManager.StopInputReplay();
            _isPlayingSample = false;
        }
        else
        {
            // With no sample chosen the section is re-enabled and the playing state is left
            // unchanged.
            if (SelectedAudioSampleDetail is null)
            {
                IsPlaySampleSectionEnabled = true;
                return;
            }

            PlaySampleButtonIText = Resources.Stop;
            // Any running replay is stopped before the WAV is loaded and replay starts, so only
            // one replay runs at a time.
            await _audioEngineManager.StopInputReplay();
            await _audioEngineManager.StartInputReplayWithWavFile(SelectedAudioSampleDetail.FilePath);
            await _audioEngineManager.StartInputReplay();
            _isPlayingSample = true;
        }
        IsPlaySampleSectionEnabled = true;
    }

    [RelayCommand]
    public void DeleteEQPreset(IEqualizerPreset target)
    {
        // Right-clicking a preset that is part of the multi-selection deletes every selected
        // preset. Otherwise only the clicked one is deleted. The selection is copied before it is
        // cleared.
        var targets = SelectedEqPresets.Contains(target)
            ? SelectedEqPresets.ToList()
            : [target];

        SelectedEqPresets.Clear();
        foreach (var preset in targets)
        {
            EqPresetList.Remove(preset);
            _allEqPresetList.Remove(preset);
        }

        // Falls back to the first remaining preset. If none are left, the selection becomes null,
        // which makes ApplyEqualizer send a null preset or flat bands.
        SelectedEqPreset = EqPresetList.FirstOrDefault();

        Dispatcher.UIThread.Post(() =>
        {
        });
    }

    [RelayCommand]
    public void ResetEQPreset(IEqualizerPreset? target)
    {
        if (target is null)
        {
            return;
        }

        target.Reset();
    }

    [RelayCommand]
    public void DuplicateEQPreset(IEqualizerPreset target)
    {
        // The copy goes into both lists but does not become the selection.
        var newTarget = target.Duplicate();

        EqPresetList.Add(newTarget);
        _allEqPresetList.Add(newTarget);
    }

    [RelayCommand]
    public void RenameEQPreset(IEqualizerPreset target)
    {
        target.IsRenaming = true;
    }

    private void ApplyEqualizer(IEqualizerPreset? preset)
    {
        // With no preset, the engine types receive null. The onboard type receives ten flat bands
        // from 32 Hz to 16 kHz at 0 gain, with no profile, type or index.
        if (preset is null)
        {
            switch (EqualizerType)
            {
                case EqualizerType.InputSimple:
                    _audioEngineManager.ApplyInputEqualizerPresetAsync(preset);
                    break;
                case EqualizerType.OutputSimple:
                    _audioEngineManager.ApplyOutputEqualizerPresetAsync(preset);
                    break;
                case EqualizerType.OnboardOutputSimple:
                    var fullZeroSimpleEqBands = new ObservableCollection<EqualizerBand>
                    {
                        new() { Frequency = 32, Gain = 0 },
                        new() { Frequency = 64, Gain = 0 },
                        new() { Frequency = 125, Gain = 0 },
                        new() { Frequency = 250, Gain = 0 },
                        new() { Frequency = 500, Gain = 0 },
                        new() { Frequency = 1000, Gain = 0 },
                        new() { Frequency = 2000, Gain = 0 },
                        new() { Frequency = 4000, Gain = 0 },
                        new() { Frequency = 8000, Gain = 0 },
                        new() { Frequency = 16000, Gain = 0 },
                    };
                    _communicationHubManager.SetOnboardEQConfiguration(BaseId, null, null, null, null, fullZeroSimpleEqBands);
                    break;
                default:
                    Log.Warning("Unsupported EQ type for AudioSimpleEqualizerEditViewModel {Type}", EqualizerType);
                    break;
            }

            return;
        }
        
        // Only the onboard branch sends this single active band set, chosen by
        // SelectedBandCollectionIndex. The engine branches receive the whole preset.
        var selectedCollection = preset.BandsCollection[preset.SelectedBandCollectionIndex];
        switch (EqualizerType)
        {
            case EqualizerType.InputSimple:
                _audioEngineManager.ApplyInputEqualizerPresetAsync(preset);
                break;
            case EqualizerType.OutputSimple:
                _audioEngineManager.ApplyOutputEqualizerPresetAsync(preset);
                break;
            case EqualizerType.OnboardOutputSimple:
                // Only GeneralEqualizerPreset supplies the onboard profile bytes, EQ type and
                // index. Other preset implementations send only the bands, with nulls for those
                // fields.
                if (preset is GeneralEqualizerPreset presetValue)
                {
                    Log.Information($"SimpleEQ: SetOnboardEQConfiguration(Index:{presetValue.UniversalOnboardEqIndex})");
                    _communicationHubManager.SetOnboardEQConfiguration(
                        BaseId,
                        presetValue.UniversalOnboardProfileLowByte,
                        presetValue.UniversalOnboardProfileHighByte,
                        presetValue.UniversalOnboardEqType,
                        presetValue.UniversalOnboardEqIndex,
                        selectedCollection);
                }
                else
                {
                    _communicationHubManager.SetOnboardEQConfiguration(BaseId, null, null, null, null, selectedCollection);
                }
                break;
            default:
                Log.Warning("Unsupported EQ type for AudioSimpleEqualizerEditViewModel {Type}", EqualizerType);
                break;
        }
    }

    /// <summary>
    /// The object initializer runs after the constructor has already set the selection, so BaseId,
    /// GainRanges and both permission flags are assigned after that first selection change.
    /// </summary>
    public static AudioSimpleEqualizerEditViewModel Create(ulong baseId, ObservableCollection<IEqualizerPreset> allEqPresets, IEqualizerPreset selectedPreset, ObservableCollection<int> gainRanges,
        bool allowAddNewPreset = true, bool allowEditPresetName = true)
        => new(allEqPresets, selectedPreset)
        {
            BaseId = baseId,
            GainRanges = gainRanges,
            AllowAddNewPreset = allowAddNewPreset,
            AllowEditPresetName = allowEditPresetName
        };
}
