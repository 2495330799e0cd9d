namespace BELDATIX.Controls.Composed.Audio
{
    /// <summary>
    /// Speaker layouts; names read as main channels, subwoofer, then height channels.
    /// Headphone and the virtual modes after them are the audio engine's channel-width modes.
    /// </summary>
    public enum SpatialSoundType
    {
        None,
        Spatial_5_1,
        Spatial_5_1_2,
        Spatial_7_1,
        Spatial_7_1_2,
        Spatial_7_1_4,
        Headphone,
        StereoVirtual51,
        StereoVirtual71,
        SurroundVirtual51,
        SurroundVirtual71,
        Headphone51
    }
}
