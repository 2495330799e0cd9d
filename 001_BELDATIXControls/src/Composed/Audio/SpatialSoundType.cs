namespace BELDATIX.Controls.Composed.Audio
{
    /// <summary>
    /// Speaker layouts; names read as main channels, subwoofer, then height channels.
    /// </summary>
    public enum SpatialSoundType
    {
        None,
        Spatial_5_1,
        Spatial_5_1_2,
        Spatial_7_1,
        Spatial_7_1_2,
        Spatial_7_1_4
    }
}
