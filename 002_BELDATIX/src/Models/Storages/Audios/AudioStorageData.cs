using System;
using System.Collections.Generic;
using BELDATIX.Common.Device;
using BELDATIX.Models.Audio;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Audios
{
    /// <summary>
    /// Persisted audio settings of one device: the engine switches and selected presets in
    /// AudioEngineCommonPreset, and every equalizer preset of the device, input and output alike,
    /// told apart by their EqualizerType. Init does nothing, so a fresh instance has no presets.
    /// </summary>
    public class AudioStorageData : IStorage
    {
        public AudioEngineCommonPreset AudioEngineCommonPreset { get; set; } = new();
        public List<IEqualizerPreset> EqualizerPresets { get; set; } = new();

        public void Init(DeviceInformation deviceInfo)
        {
        }
    }

    /// <summary>
    /// Engine switches of a device's output and microphone, and the Guid of the equalizer preset
    /// chosen on each side (null when none is chosen).
    /// </summary>
    public class AudioEngineCommonPreset
    {
        public bool IsOutputSimpleEqualizerEnabled { get; set; }
        public bool IsOutputParametricEqualizerEnabled { get; set; }
        public Guid? SelectedOutputEqualizerPresetGuid { get; set; }

        public bool IsInputSimpleEqualizerEnabled { get; set; }
        public bool IsInputParametricEqualizerEnabled { get; set; }
        public Guid? SelectedInputEqualizerPresetGuid { get; set; }

        public bool IsMicMonitoringEnabled { get; set; }
        public bool IsMicEffectAINREnabled { get; set; }
        public bool IsMicEffectHighPassEnabled { get; set; }
        public bool IsMicEffectMultiBandCompressorEnabled { get; set; }
        public bool IsMicEffectPresenceEnabled { get; set; }
        public bool IsMicEffectDeesserEnabled { get; set; }
        public bool IsMicEffectLimiterEnabled { get; set; }
    }
}
