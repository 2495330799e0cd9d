using System;
using System.Collections.ObjectModel;
using Avalonia.Media;
using BELDATIX.Controls.Composed.Audio;

namespace BELDATIX.Models.Storages.Audios
{
    /// <summary>
    /// JSON form of an EqualizerBand (see EqualizerBandDTOConverter); the band type is kept as its
    /// number.
    /// </summary>
    public class EqualizerBandDTO
    {
        public int Frequency { get; set; }
        public double Gain { get; set; }
        public double BandWidth { get; set; }
        public int BandType { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// JSON form of an IEqualizerPreset (see EqualizerPresetDTOConverter); the equalizer type is
    /// kept as its number.
    /// </summary>
    public class EqualizerPresetDTO
    {
        public Guid Guid { get; set; }
        public string Name { get; set; } = string.Empty;
        public int EqualizerType { get; set; }
        public int SelectedBandCollectionIndex { get; set; }
        public ObservableCollection<ObservableCollection<EqualizerBand>> BandsCollection { get; set; } = new();
    }
}
