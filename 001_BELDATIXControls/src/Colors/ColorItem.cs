using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Colors;

/// <summary>
/// One colour setting: its kind (solid, gradient, the insert button of a palette ...) and the
/// colour stops it is made of. A solid colour is its first stop.
/// </summary>
public partial class ColorItem : ObservableObject
{
    [ObservableProperty]
    ColorType _colorType;

    [ObservableProperty]
    ObservableCollection<ColorStop> _colors;

    /// <summary>
    /// Raised when a stop is added, removed or edited, or the stops are replaced.
    /// </summary>
    public event EventHandler? ColorChanged;

    public ColorItem(ColorType type, ObservableCollection<ColorStop>? colorStops = null)
    {
        _colorType = type;
        _colors = colorStops ?? new ObservableCollection<ColorStop>();
        Hook(_colors);
    }

    public ColorItem(Color color)
        : this(ColorType.Solid, new ObservableCollection<ColorStop> { new ColorStop(color) })
    {
    }

    /// <summary>
    /// The colour of the first stop; setting it on an item without stops adds one.
    /// </summary>
    public Color SolidColor
    {
        get => Colors.Count > 0 ? Colors[0].Color : default;
        set
        {
            if (Colors.Count > 0)
                Colors[0].Color = value;
            else
                Colors.Add(new ColorStop(value));
            OnPropertyChanged();
        }
    }

    public ColorItem Clone() =>
        new(ColorType, new ObservableCollection<ColorStop>(
            Colors.Select(o => new ColorStop(o.Color, o.Position, o.IsSelected))));

    partial void OnColorsChanged(ObservableCollection<ColorStop>? oldValue, ObservableCollection<ColorStop> newValue)
    {
        if (oldValue != null)
        {
            oldValue.CollectionChanged -= Stops_CollectionChanged;
            foreach (var stop in oldValue)
                stop.PropertyChanged -= Stop_PropertyChanged;
        }
        Hook(newValue);
        OnPropertyChanged(nameof(SolidColor));
        ColorChanged?.Invoke(this, EventArgs.Empty);
    }

    private void Hook(ObservableCollection<ColorStop>? stops)
    {
        if (stops == null)
            return;
        stops.CollectionChanged += Stops_CollectionChanged;
        foreach (var stop in stops)
            stop.PropertyChanged += Stop_PropertyChanged;
    }

    private void Stops_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
            foreach (ColorStop stop in e.OldItems)
                stop.PropertyChanged -= Stop_PropertyChanged;
        if (e.NewItems != null)
            foreach (ColorStop stop in e.NewItems)
                stop.PropertyChanged += Stop_PropertyChanged;
        ColorChanged?.Invoke(this, EventArgs.Empty);
    }

    private void Stop_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ColorStop.IsSelected))
            return;
        ColorChanged?.Invoke(this, EventArgs.Empty);
    }
}
