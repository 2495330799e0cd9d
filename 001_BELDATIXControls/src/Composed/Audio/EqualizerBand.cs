/*
 * Holds the observable settings of one equalizer band: gain in dB, centre frequency, Q factor,
 * band type, selection state and display colour. The MVVM toolkit generates the public properties
 * and change notifications from the annotated fields, and a change of Id picks the colour from a
 * fixed table.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Composed.Audio;

public partial class EqualizerBand : ObservableObject
{
    [ObservableProperty]
    double _gain;//dB

    [ObservableProperty]
    int _frequency;

    [ObservableProperty]
    bool _isSelected;

    [ObservableProperty]
    int _id;

    [ObservableProperty]
    double _qFactor;

    [ObservableProperty]
    EqualizerBandType _bandType;

    [ObservableProperty]
    Color _color = new Color(255, 255, 0, 0);

    /// <summary>
    /// Ids 0 through 9 map to fixed colours, and any other id leaves the current colour unchanged;
    /// the initial colour equals the one for id 0.
    /// </summary>
    partial void OnIdChanged(int value)
    {
        switch (Id)
        {
            case 0:
                Color = new Color(255, 255, 0, 0);
                break;
            case 1:
                Color = new Color(255, 255, 102, 0);
                break;
            case 2:
                Color = new Color(255, 247, 181, 0);
                break;
            case 3:
                Color = new Color(255, 109, 212, 0);
                break;
            case 4:
                Color = new Color(255, 68, 215, 182);
                break;
            case 5:
                Color = new Color(255, 50, 197, 255);
                break;
            case 6:
                Color = new Color(255, 0, 145, 255);
                break;
            case 7:
                Color = new Color(255, 16, 31, 200);
                break;
            case 8:
                Color = new Color(255, 98, 54, 255);
                break;
            case 9:
                Color = new Color(255, 182, 32, 224);
                break;
        }
    }

    /// <summary>
    /// The hash sums the hashes of Id, Gain, Frequency, QFactor and BandType, so it ignores
    /// IsSelected and Color. The integer sum wraps on overflow in the default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
        return Id.GetHashCode() + Gain.GetHashCode() + Frequency.GetHashCode() + QFactor.GetHashCode() + BandType.GetHashCode();
    }
}
