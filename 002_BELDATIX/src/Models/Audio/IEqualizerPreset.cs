/*
 * Describes an editable equalizer preset: identity, name, type, several band collections with one
 * selected by index, a rename flag and an SVG string, plus reset and duplication.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Audio;
using System;
using System.Collections.ObjectModel;

#nullable enable

namespace BELDATIX.Models.Audio;

public interface IEqualizerPreset
{
    Guid Guid { get; set; }
    string Name { get; set; }
    EqualizerType EqualizerType { get; set; }
    int SelectedBandCollectionIndex { get; set; }
    bool IsRenaming { get; set; }
    ObservableCollection<ObservableCollection<EqualizerBand>> BandsCollection { get; set; }
    string Svg { get; set; }

    void Reset();

    IEqualizerPreset Duplicate();
}

#nullable restore
