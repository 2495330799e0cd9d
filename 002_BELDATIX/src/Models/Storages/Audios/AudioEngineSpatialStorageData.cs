using System.Collections.Generic;
using BELDATIX.Common.Device;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.Storages.Audios
{
    /// <summary>
    /// Persisted spatial sound settings of one device, applied to the audio engine when the device
    /// becomes its output. ChatSpatialPosition is an index into the engine's chat position options;
    /// the per-channel lists hold one entry per output channel. Init does nothing.
    /// </summary>
    public class AudioEngineSpatialStorageData : IStorage
    {
        public bool IsSpatialEnabled { get; set; }
        public int SpatialExperience { get; set; }
        public float SpatialDistance { get; set; }
        public float SpatialFrontWidth { get; set; }
        public float SpatialRearWidth { get; set; }
        public bool IsAddHeightEnabled { get; set; }
        public bool Is12ChEnabled { get; set; }
        public bool Is8ChSideRearSwapEnabled { get; set; }
        public bool Is12ChSideRearSwapEnabled { get; set; }
        public int ChatSpatialPosition { get; set; }
        public List<float> PerChannelFaders { get; set; } = new(new float[13]);
        public List<bool> PerChannelMuteStates { get; set; } = new();
        public List<bool> PerChannelSoloStates { get; set; } = new();

        public void Init(DeviceInformation deviceInfo)
        {
        }
    }
}
