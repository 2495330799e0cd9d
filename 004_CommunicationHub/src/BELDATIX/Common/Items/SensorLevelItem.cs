/*
 * Bindable sensor level entry for ISensorRadioButtonsItem, holding its index, split and enabled
 * flags, X and Y position, default value, colour and description. The constructor fills all of
 * these except IsChecked and Description, so each item starts unchecked with an empty description.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Composed.Models;

namespace BELDATIX.Common.Items;

public partial class SensorLevelItem : ObservableObject, ISensorRadioButtonsItem
{
    [ObservableProperty] private bool _isChecked;
    [ObservableProperty] private bool _isSplit;
    [ObservableProperty] private bool _isEnabled;
    [ObservableProperty] private int _index;
    [ObservableProperty] private int _x;
    [ObservableProperty] private int _y;
    [ObservableProperty] private int _default;
    [ObservableProperty] private Color _color;
    [ObservableProperty] private string _description = string.Empty;

    /// <summary>
    /// The argument d is stored as Default.
    /// </summary>
    public SensorLevelItem(int index, bool isSplit, int d, int x, int y, bool isEnabled, Color color)
    {
        IsEnabled = isEnabled;
        IsSplit = isSplit;
        Index = index;
        X = x;
        Y = y;
        Default = d;
        Color = color;
    }
}
