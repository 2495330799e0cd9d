/*
 * Lets a Grid's column definitions be set through an attached, bindable property: each value that
 * passes through the property's coerce step is copied onto the Grid's own ColumnDefinitions.
 */
using Avalonia;
using Avalonia.Controls;

namespace BELDATIX.Controls.Previews.Commons;

public class GridHelper
{
    public static readonly AttachedProperty<ColumnDefinitions?> ColumnDefinitionsProperty =
        AvaloniaProperty.RegisterAttached<GridHelper, Grid, ColumnDefinitions?>(
            "ColumnDefinitions",
            null,
            false,
            Avalonia.Data.BindingMode.OneWay,
            null,
            OnColumnDefinitionsChanged);

    /// <summary>
    /// Passed as the coerce callback, so it runs for every value set; a null value leaves the
    /// grid's existing columns as they are and is stored unchanged.
    /// </summary>
    private static ColumnDefinitions OnColumnDefinitionsChanged(AvaloniaObject obj, ColumnDefinitions definitions)
    {
        if (obj is Grid grid && definitions != null)
        {
            grid.ColumnDefinitions = definitions;
        }
        return definitions;
    }

    public static void SetColumnDefinitions(AvaloniaObject element, ColumnDefinitions? value)
    {
        element.SetValue(ColumnDefinitionsProperty, value);
    }

    public static ColumnDefinitions? GetColumnDefinitions(AvaloniaObject element)
    {
        return element.GetValue(ColumnDefinitionsProperty);
    }
}
