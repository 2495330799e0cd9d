/*
 * Pushes values that arrive from elsewhere into the view model's bindable properties so those
 * writes are not treated as user edits. It also declares the bindable state itself. Each
 * Update...Silently method hands a lambda to CommonUtils.RunOnUIThread. Inside that lambda, a
 * dedicated _isUpdating... field is set to true, the property or collection element is assigned,
 * and the field is reset to false. The toolkit-generated setters and ObservableCollection indexers
 * raise their change notifications synchronously during the assignment, so any handler reading the
 * matching flag sees it true only for that write. The second partial section declares the fields
 * from which the toolkit generates those public properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using System.Collections.ObjectModel;
using System;

using BELDATIX.Commons;

namespace BELDATIX.ViewModels.Apps
{
    #region ParmsChangeEvents
    public partial class AudioEngineViewModel : ObservableRecipient
    {
        /// <summary>
        /// Both widths share one flag, so the flag stays true across both assignments and covers
        /// the notification from each; front is written before rear.
        /// </summary>
        private void UpdateSpatialWidthControlSilently(float frontWidth, float rearWidth)
        {
            // The flag is set and cleared inside the same lambda, so it brackets the assignment
            // wherever and whenever RunOnUIThread runs it.
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingSpatialWidthControl = true;
                // If the new value equals the current one, the generated setter raises no
                // notification, so the flag is set and cleared with nothing observing it.
                this.SpatialFrontWidth = frontWidth;
                this.SpatialRearWidth = rearWidth;
                _isUpdatingSpatialWidthControl = false;
            });
        }

        private void UpdatePreGainVolumeSilently(float vol)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingPreGainVolume = true;
                this.PreGainVolume = vol;
                _isUpdatingPreGainVolume = false;
            });
        }

        private void UpdateBassBoostGainSilently(float gain)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingBassBoostGain = true;
                this.BassBoostGain = gain;
                _isUpdatingBassBoostGain = false;
            });
        }


        private void UpdateIsOutputParametricEQEnabledSilently(bool value)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputParametricEQEnabled = true;
                this.IsOutputParametricEQEnabled = value;
                _isUpdatingOutputParametricEQEnabled = false;
            });
        }

        /// <summary>
        /// Writes one element rather than the collection property: the ObservableCollection indexer
        /// raises CollectionChanged with a Replace action for index i, and no PropertyChanged for
        /// OutputParametricEQFreqs itself. Unlike the scalar setters, it raises even when freq
        /// equals the stored value. i must lie in 0..Count-1; with a 10-band collection, i = 10
        /// throws ArgumentOutOfRangeException before the flag is reset.
        /// </summary>
        private void UpdateOutputParametricEQFreqsSilently(int i, float freq)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputParametricEQFreqs = true;
                this.OutputParametricEQFreqs[i] = freq;
                _isUpdatingOutputParametricEQFreqs = false;
            });
        }

        /// <summary>
        /// Uses its own flag, distinct from the frequency flag, so only the band-width flag is true
        /// while this element changes.
        /// </summary>
        private void UpdateOutputParametricEQBandWidthsSilently(int i, float bandWidth)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputParametricEQBandWidths = true;
                this.OutputParametricEQBandWidths[i] = bandWidth;
                _isUpdatingOutputParametricEQBandWidths = false;
            });
        }

        private void UpdateOutputParametricEQGainsSilently(int i, float gain)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputParametricEQGains = true;
                this.OutputParametricEQGains[i] = gain;
                _isUpdatingOutputParametricEQGains = false;
            });
        }

        /// <summary>
        /// The type is stored as a plain int element and assigned at index i without any check on
        /// its value.
        /// </summary>
        private void UpdateOutputParametricEQTypesSilently(int i, int type)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputParametricEQTypes = true;
                this.OutputParametricEQTypes[i] = type;
                _isUpdatingOutputParametricEQTypes = false;
            });
        }

        /// <summary>
        /// Input-side counterpart of the output EQ updates, writing the InputParametricEQ
        /// collections under their own flags; the same index range and Replace notification apply.
        /// </summary>
        private void UpdateInputParametricEQFreqsSilently(int i, float freq)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputParametricEQFreqs = true;
                this.InputParametricEQFreqs[i] = freq;
                _isUpdatingInputParametricEQFreqs = false;
            });
        }

        private void UpdateInputParametricEQBandWidthsSilently(int i, float bandWidth)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputParametricEQBandWidths = true;
                this.InputParametricEQBandWidths[i] = bandWidth;
                _isUpdatingInputParametricEQBandWidths = false;
            });
        }

        private void UpdateInputParametricEQGainsSilently(int i, float gain)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputParametricEQGains = true;
                this.InputParametricEQGains[i] = gain;
                _isUpdatingInputParametricEQGains = false;
            });
        }

        private void UpdateInputParametricEQTypesSilently(int i, int type)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputParametricEQTypes = true;
                this.InputParametricEQTypes[i] = type;
                _isUpdatingInputParametricEQTypes = false;
            });
        }

        /// <summary>
        /// Each bool toggle from here on follows the scalar pattern: one flag, one assignment, and
        /// no notification when the state is unchanged.
        /// </summary>
        private void UpdateUpmixStateSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingUpmixState = true;
                this.IsUpmixEnabled = enabled;
                _isUpdatingUpmixState = false;
            });
        }

        private void UpdateUpmixHeightStateSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingUpmixHeightState = true;
                this.IsUpmixHeightEnabled = enabled;
                _isUpdatingUpmixHeightState = false;
            });
        }

        private void UpdateIs12ChEnabledSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdating12ChEnabled = true;
                this.Is12ChEnabled = enabled;
                _isUpdating12ChEnabled = false;
            });
        }

        private void UpdateIsChSwap12EnabledSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingChSwap12Enabled = true;
                this.IsChSwap12Enabled = enabled;
                _isUpdatingChSwap12Enabled = false;
            });
        }

        private void UpdateIsChSwap8EnabledSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingChSwap8Enabled = true;
                this.IsChSwap8Enabled = enabled;
                _isUpdatingChSwap8Enabled = false;
            });
        }

        private void UpdateIsSoftwareOutputMuteEnabledilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingSoftwareOutputMuteEnabled = true;
                this.IsSoftwareOutputMuteEnabled = enabled;
                _isUpdatingSoftwareOutputMuteEnabled = false;
            });

        }

        private void UpdateIsMicEchoCancellationEnabledSilently(bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingMicEchoCancellationEnabled = true;
                this.IsMicEchoCancellationEnabled = enabled;
                _isUpdatingMicEchoCancellationEnabled = false;
            });
        }

        /// <summary>
        /// The experience arrives as an int and is assigned as is; no range is enforced here.
        /// </summary>
        private void UpdateOutputExperienceSilently(int experience)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputExperience = true;
                this.OutputExperience = experience;
                _isUpdatingOutputExperience = false;
            });
        }

        private void UpdateOutputDistanceSilently(float distance)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingOutputDistance = true;
                this.OutputDistance = distance;
                _isUpdatingOutputDistance = false;
            });
        }

        /// <summary>
        /// Solo and mute are element writes like the EQ updates: i indexes PerChannelSoloStates and
        /// must be within its current count, and the Replace notification fires even for an
        /// unchanged value.
        /// </summary>
        private void UpdatePerChannelSoloStateSilently(int i, bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingPerChannelSoloStates = true;
                this.PerChannelSoloStates[i] = enabled;
                _isUpdatingPerChannelSoloStates = false;
            });
        }

        private void UpdatePerChannelMuteStateSilently(int i, bool enabled)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingPerChannelMuteStates = true;
                this.PerChannelMuteStates[i] = enabled;
                _isUpdatingPerChannelMuteStates = false;
            });
        }

        /// <summary>
        /// Threshold is assigned before frequency under one flag, so both notifications occur while
        /// _isUpdatingInputDeEsserParameters is true.
        /// </summary>
        private void UpdateInputDeEsserParametersSilently(float threshold, float freq)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputDeEsserParameters = true;
                this.InputDeEsserThreshold = threshold;
                this.InputDeEsserFreq = freq;
                _isUpdatingInputDeEsserParameters = false;
            });
        }

        /// <summary>
        /// Same two-value pattern as the de-esser: threshold first, then makeup, both covered by
        /// _isUpdatingInputLimiterParameters.
        /// </summary>
        private void UpdateInputLimiterParametersSilently(float threshold, float makeup)
        {
            CommonUtils.RunOnUIThread(() =>
            {
                _isUpdatingInputLimiterParameters = true;
                this.InputLimiterThreshold = threshold;
                this.InputLimiterMakeup = makeup;
                _isUpdatingInputLimiterParameters = false;
            });
        }
    }
    #endregion

    #region ObservableProperties
    public partial class AudioEngineViewModel
    {
        /// <summary>
        /// Each field marked ObservableProperty becomes a generated public property with the
        /// underscore dropped and the first letter capitalized, e.g. _libVersion becomes
        /// LibVersion. The setters compare with the old value and notify only on change.
        /// </summary>
        [ObservableProperty] private String _libVersion;
        [ObservableProperty] private String _driverVersion;

        [ObservableProperty] private bool _isEnableAll;

        [ObservableProperty] private bool _isDriverInstalled;

        /// <summary>
        /// Replacing the whole collection raises PropertyChanged for the property. Adding, removing
        /// or replacing items raises CollectionChanged on the collection instead, so bound views
        /// see item edits only through CollectionChanged.
        /// </summary>
        [ObservableProperty] private ObservableCollection<String> _outputDeviceNames;
        
        [ObservableProperty] private ObservableCollection<String> _inputDeviceNames;


        [ObservableProperty] private ObservableCollection<String> _roomModels;




        /// <summary>
        /// Gains and faders are held as float elements and bypass states as bool elements. Writing
        /// one element by index raises a Replace notification on that collection only.
        /// </summary>
        [ObservableProperty] private ObservableCollection<float> _outputEqualizerGains;
        [ObservableProperty] private ObservableCollection<float> _inputEqualizerGains;
        [ObservableProperty] private ObservableCollection<float> _perChannelFaders;
        [ObservableProperty] private ObservableCollection<bool> _micModuleBypassStates;

        /// <summary>
        /// Running state and progress are separate properties, each raising its own notification
        /// when its value changes.
        /// </summary>
        [ObservableProperty] private bool _isInstallationRunning;
        [ObservableProperty] private int _installationProgress;

        /// <summary>
        /// Meter levels are ints: one property for each channel meter plus chat, input and limiter
        /// reduction. Each changed value raises its own PropertyChanged, so refreshing every meter
        /// at once can raise up to fifteen notifications.
        /// </summary>
        [ObservableProperty] private int _chatMeter;
        [ObservableProperty] private int _leftMeter;
        [ObservableProperty] private int _centerMeter;
        [ObservableProperty] private int _rightMeter;
        [ObservableProperty] private int _lssMeter;
        [ObservableProperty] private int _rssMeter;
        [ObservableProperty] private int _lsrMeter;
        [ObservableProperty] private int _rsrMeter;
        [ObservableProperty] private int _lfeMeter;
        [ObservableProperty] private int _tslMeter;
        [ObservableProperty] private int _tsrMeter;
        [ObservableProperty] private int _lrhMeter;
        [ObservableProperty] private int _rrhMeter;
        [ObservableProperty] private int _inputMeter;
        [ObservableProperty] private int _limiterReductionMeter;
    }
    #endregion
}
