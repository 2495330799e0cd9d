/*
 * Describes an observable gradient stop with a position, a colour and a selected flag. Equality
 * compares all three values, and the hash combines the same three values, so stops that compare
 * equal also hash alike.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Colors;

public partial class ColorStop : ObservableObject
{
    [ObservableProperty]
    double _position;

    [ObservableProperty]
    Color _color;

    [ObservableProperty]
    bool _isSelected;

    public ColorStop()
    {
    }

    public ColorStop(Color color, double position = 0, bool selected = false)
    {
        Color = color;
        Position = position;
        IsSelected = selected;
    }

    public override bool Equals(object obj)
    {
        if (obj is ColorStop item)
        {
            // IsSelected is part of equality, so two stops that differ only in selection are not
            // equal.
            return 
                Color == item.Color && 
                Position == item.Position &&
                IsSelected == item.IsSelected;
        }
        else
        {
            // Any object that is not a ColorStop is compared using the base comparison.
            return base.Equals(obj);
        }
    }

    public override int GetHashCode()
    {
        int hash = 17;

        hash = hash * 23 + Color.GetHashCode();
        hash = hash * 23 + Position.GetHashCode();
        hash = hash * 23 + IsSelected.GetHashCode();

        return hash;
    }
}
