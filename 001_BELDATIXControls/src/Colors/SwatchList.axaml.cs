/*
 * Shows a palette of color swatches as a list box, where one entry of type Insert acts as an add
 * button. Setting ColorPalette appends an Insert entry if the palette has none, then makes the
 * palette the items source. Clicking the Insert entry puts a clone of CurrentColor into the
 * palette, and clicking any other entry clones it into CurrentColor. A menu handler removes
 * entries and brings the Insert entry back when there is room. Mode sets the spacing, and width
 * changes recompute Columns.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;

namespace BELDATIX.Controls.Colors;

public partial class SwatchList : ListBox
{
    public SwatchList()
    {
        // Loads the markup half of this partial class.
        InitializeComponent();
    }

    //==============================================================================
    //  CONSTANT
    //==============================================================================

    const int DEFAULT_MAX_ITME_COUNT = 24;

    //==============================================================================
    //  PROPERTY
    //==============================================================================

    //==================  ColorPalette  ==================
    public static readonly StyledProperty<ObservableCollection<ColorItem>?> ColorPaletteProperty =
        AvaloniaProperty.Register<SwatchList, ObservableCollection<ColorItem>?>(nameof(ColorPalette), defaultBindingMode: BindingMode.TwoWay);
    /// <summary>
    /// Two-way by default. The handlers edit this collection in place, so a bound source sees each
    /// addition and removal.
    /// </summary>
    public ObservableCollection<ColorItem>? ColorPalette
    {
        get
        {
            return GetValue(ColorPaletteProperty);
        }
        set
        {
            SetValue(ColorPaletteProperty, value);
        }
    }

    //==================  MaxItemCount  ==================
    public static readonly StyledProperty<int> MaxItemCountProperty =
        AvaloniaProperty.Register<SwatchList, int>(nameof(MaxItemCount), DEFAULT_MAX_ITME_COUNT);
    /// <summary>
    /// Defaults to 24 and counts the Insert entry while it is present. For example, 23 colors plus
    /// Insert make 24. One more insert makes 25, so the Insert entry is dropped and 24 colors
    /// remain.
    /// </summary>
    public int MaxItemCount
    {
        get
        {
            return GetValue(MaxItemCountProperty);
        }
        set
        {
            SetValue(MaxItemCountProperty, value);
        }
    }
    
    //==================  CurrentColor  ==================
    public static readonly StyledProperty<ColorItem?> CurrentColorProperty =
        AvaloniaProperty.Register<SwatchList, ColorItem?>(nameof(CurrentColor));
    /// <summary>
    /// Must be non-null when the Insert entry is clicked, because it is dereferenced there without
    /// a check.
    /// </summary>
    public ColorItem? CurrentColor
    {
        get
        {
            return GetValue(CurrentColorProperty);
        }
        set
        {
            SetValue(CurrentColorProperty, value);
        }
    }

    //==================  Mode  ==================
    public static readonly StyledProperty<SwatchListMode> ModeProperty =
           AvaloniaProperty.Register<SwatchList, SwatchListMode>(nameof(Mode), SwatchListMode.Circle);
    public SwatchListMode Mode
    {
        get
        {
            return GetValue(ModeProperty);
        }
        set
        {
            SetValue(ModeProperty, value);
        }
    }

    //==================  ItemSpacing  ==================
    public static readonly StyledProperty<double> ItemSpacingProperty =
           AvaloniaProperty.Register<SwatchList, double>(nameof(ItemSpacing));
    /// <summary>
    /// Overwritten each time Mode changes: 0 for Circle and 12 otherwise.
    /// </summary>
    public double ItemSpacing
    {
        get
        {
            return GetValue(ItemSpacingProperty);
        }
        set
        {
            SetValue(ItemSpacingProperty, value);
        }
    }

    //==================  Columns  ==================
    public static readonly StyledProperty<int> ColumnsProperty =
           AvaloniaProperty.Register<SwatchList, int>(nameof(Columns));
    /// <summary>
    /// Derived from the width on each Bounds change rather than set by callers.
    /// </summary>
    public int Columns
    {
        get
        {
            return GetValue(ColumnsProperty);
        }
        set
        {
            SetValue(ColumnsProperty, value);
        }
    }

    //==================  ShowSelectionBackground  ==================
    public static readonly StyledProperty<bool> ShowSelectionBackgroundProperty =
           AvaloniaProperty.Register<SwatchList, bool>(nameof(ShowSelectionBackground));
    /// <summary>
    /// Copied into each container when it is created.
    /// </summary>
    public bool ShowSelectionBackground
    {
        get
        {
            return GetValue(ShowSelectionBackgroundProperty);
        }
        set
        {
            SetValue(ShowSelectionBackgroundProperty, value);
        }
    }


    //==============================================================================
    //  HANDLER
    //==============================================================================

    //==========  OnRemoveColorFromPalette  ==========
    private void OnRemoveColorFromPalette(object? sender, RoutedEventArgs arg)
    {
        // The MenuItem's DataContext is expected to be the ColorItem of the swatch it was opened
        // on.
        var menu_item = sender as MenuItem;

        if (menu_item != null && menu_item.DataContext != null)
        {
            var item = menu_item.DataContext as ColorItem;

            if (item != null)
            {
                // Assumes ColorPalette is set, since it is dereferenced without a check.
                ColorPalette!.Remove(item);

                //  If no add button, add one
                if (!ColorPalette.Any(x => x.ColorType == ColorType.Insert))
                {
                    // Restores the add button only below the limit. With a limit of 24, removing
                    // one of 24 colors leaves 23, so Insert is added back to make 24.
                    if (ColorPalette.Count < MaxItemCount)
                    {
                        ColorPalette.Add(new ColorItem(ColorType.Insert));
                    }
                }
            }
        }
    }


    //==============================================================================
    //  OVERRIDE
    //==============================================================================

    //==========  OnPropertyChanged  ==========
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        // Base handling runs first so the framework's own processing happens before this class
        // reacts.
        base.OnPropertyChanged(change);

        //  ColorPalette
        if (change.Property == ColorPaletteProperty)
        {
            if (ColorPalette != null)
            {
                //  If no add button, add one
                if (!ColorPalette.Any(x => x.ColorType == ColorType.Insert))
                {
                    // Appended at the end, so it sits last. OnItemClicked relies on that position
                    // when it inserts at Count - 1. No MaxItemCount check is made here.
                    ColorPalette.Add(new ColorItem(ColorType.Insert));
                }
            }
            // Also assigned when the palette is null, which empties the list.
            ItemsSource = ColorPalette;
        }

        //  Mode
        if (change.Property == ModeProperty)
        {
            if (Mode == SwatchListMode.Circle)
            {
                ItemSpacing = 0;
            }
            else
            {
                ItemSpacing = 12;
            }
        }

        //  Bounds
        if (change.Property == BoundsProperty)
        {
            if (Mode == SwatchListMode.Circle)
            {
                // Width 300 gives 300/32 = 9.375, so 9 columns. Width 80 gives 2.5, which
                // Math.Round rounds to the even number 2.
                Columns = (int)Math.Round(Bounds.Width / 32);
            }
            else
            {
                // Width 300 gives 300/140 ≈ 2.14, so 2 columns.
                Columns = (int)Math.Round(Bounds.Width / 140);
            }
        }
    }

    //==========  CreateContainerForItemOverride  ==========
    protected override Control CreateContainerForItemOverride(object? item, int index, object? recycleKey)
    {
        // Mode is passed as ListMode so each item can draw itself as a circle or in the other
        // layout.
        var swatch_item = new SwatchListBoxItem()
        {
            ListMode = Mode,
            ShowSelectionBackground = ShowSelectionBackground,
        };

        return swatch_item;
    }

    //==========  NeedsContainerOverride  ==========
    protected override bool NeedsContainerOverride(object? item, int index, out object? recycleKey)
    {
        // Wraps every data item in a SwatchListBoxItem unless the item already is one.
        var need = NeedsContainer<SwatchListBoxItem>(item, out recycleKey);
        return need;
    }



    //==============================================================================
    //  FUNCTION
    //==============================================================================

    //==================  OnItemClicked  ==================
    /// <summary>
    /// Item click event
    /// </summary>
    public void OnItemClicked(SwatchListBoxItem item)
    {
        // Public, so swatch items can report clicks here. It does nothing unless the item's
        // DataContext is a ColorItem.
        if (item != null && item.DataContext != null)
        {
            var color_item = item.DataContext as ColorItem;

            if (color_item != null)
            {
                if (color_item.ColorType == ColorType.Insert)//  Insert button
                {
                    // Stores the result of Clone rather than CurrentColor itself, so later changes
                    // to CurrentColor do not reach the palette entry.
                    var new_color = CurrentColor!.Clone();
                    // Count - 1 places the new color just ahead of the last entry, which is the
                    // Insert entry when it was appended at the end.
                    ColorPalette!.Insert(ColorPalette!.Count - 1, new_color);

                    //  Remove the selected value
                    SelectedIndex = -1;
                }
                else
                {
                    //  Copy the color
                    CurrentColor = color_item.Clone();
                }

                //  If the palette is over the limit, remove the add button
                if (color_item.ColorType == ColorType.Insert)
                {
                    // If the palette now exceeds MaxItemCount, the add button is removed. For
                    // example, with a limit of 24, 24 entries become 25, Insert is dropped, and no
                    // further colors can be added until one is removed.
                    if (ColorPalette!.Count > MaxItemCount)
                    {
                        ColorPalette.Remove(color_item);
                    }
                }
            }
        }
    }
}
