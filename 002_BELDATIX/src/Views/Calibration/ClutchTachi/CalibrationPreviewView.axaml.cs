/*
 * Highlights slider marks in the calibration preview by toggling a "highlighted" style class on
 * each MarkRectangle. Once loaded, a rectangle binds that class to a converter comparing its own
 * data value with the ActuationPoint of the nearest ancestor UserControl's DataContext. The view
 * itself only loads its markup and enables the auto-IsActive setting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Previews.ClutchTachi;

namespace BELDATIX.Views.Calibration.ClutchTachi;

/// <summary>
/// Rectangle for highlighted sliders' marks. 
/// </summary>
public class MarkRectangle : Rectangle
{
    protected override void OnLoaded(RoutedEventArgs e)
    {
        // The first binding uses the DataContext value captured at load time, so a later
        // DataContext change does not update it.
        var isHighlightedBinding = new MultiBinding
        {
            Converter = IsSliderMarkHighlightedConverter.Instance,
            Bindings =
            {
                new Binding {Source = DataContext},
                new Binding
                {
                    Path = "DataContext.ActuationPoint",
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                        { AncestorType = typeof(UserControl) }
                }
            }
        };
        // The class is added while the converter returns true and removed when it returns false.
        this.BindClass("highlighted", isHighlightedBinding, null);
    }
}

/// <summary>
/// Returns whether the current value for the given element is smaller than or equal to the other value
/// </summary>
public class IsSliderMarkHighlightedConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values.Count == 2 && values[0] is double currentValue && values[1] is double actuationPoint)
        {
            // With a mark at 0.3 and an actuation point of 0.5, this returns true, so the mark is
            // highlighted. A mark at 0.6 is not.
            return currentValue <= actuationPoint;
        }

        // Any other count, non-double or null input, such as before the ancestor is found, leaves
        // the mark unhighlighted.
        return false;
    }

    public static readonly IsSliderMarkHighlightedConverter Instance = new();
}

public partial class CalibrationPreviewView : UserControl
{
    public CalibrationPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
