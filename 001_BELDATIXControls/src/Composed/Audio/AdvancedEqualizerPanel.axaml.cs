/*
 * Builds the whole equalizer panel in code: size limits, light and dark theme brushes, styles, and
 * a control tree with a gain column on the left and, on the right, band labels, the graph canvas,
 * a frequency strip and an editor for the selected band. PopulateLayout does all of the building
 * and uses the small helpers at the bottom for theme-tracking resource bindings, localized text,
 * divider lines and parameter labels. Nearly every data binding is a path on the nearest
 * UserControl ancestor, because the root grid's DataContext is bound to that control. Each named
 * part is registered in one NameScope, which is attached to the panel and completed only after
 * every part is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Containers;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Localizable;
using BELDATIX.Controls.Text;

namespace BELDATIX.Controls.Composed.Audio;

/// <summary>
/// This is a simple <see cref="AdvancedEqualizerPanel"/> class.
/// </summary>
public partial class AdvancedEqualizerPanel : UserControl
{
    /// <summary>
    /// Localization keys for the six band labels above the graph. The order is left to right, and
    /// the count must match the six columns of the indicator grid in PopulateLayout.
    /// </summary>
    private static readonly string[] IndicatorKeys =
    {
        "Equalizer_SubBass",
        "Equalizer_Bass",
        "Equalizer_LowMids",
        "Equalizer_Mids",
        "Equalizer_HighMids",
        "Equalizer_Highs",
    };

    /// <summary>
    /// Called with the panel to fill and the service provider that the resource and localizer
    /// markup extensions need in order to produce their values. Each control is created, styled,
    /// bound and attached here, and its name is registered in the scope as it is built.
    /// </summary>
    private static void PopulateLayout(IServiceProvider serviceProvider, AdvancedEqualizerPanel panel)
    {
        // Collects every PART_ control by name. It is attached to the panel only after all
        // registrations, just before Complete.
        var nameScope = new NameScope();

        // The panel's width can stay between 888 and 1128 and its height between 420 and 550.
        panel.MaxWidth = 1128;
        panel.MinWidth = 888;
        panel.MaxHeight = 550;
        panel.MinHeight = 420;

        // The array needs at least 24 entries, because the deferred factories below index it from
        // 0 to 23.
        var brushes = panel.CreateResourceBrushes();
        var resources = new ResourceDictionary();

        // Light-theme brushes use indices 0–12, one per key in declaration order.
        var light = new ResourceDictionary();
        ((IThemeVariantProvider)light).Key = ThemeVariant.Light;
        // AddDeferred runs each factory only on first lookup, so an index is read when the brush
        // is first requested and not here.
        light.AddDeferred("GraphRefPillForegroundBrush", _ => brushes[0]);
        light.AddDeferred("GraphRefPillBackgroundBrush", _ => brushes[1]);
        light.AddDeferred("SliderPanelBorderBrush", _ => brushes[2]);
        light.AddDeferred("SliderPanelBackgroundBrush", _ => brushes[3]);
        light.AddDeferred("ParametersBorderBrush", _ => brushes[4]);
        light.AddDeferred("ParametersBackgroundBrush", _ => brushes[5]);
        light.AddDeferred("ParametersLabelForegroundBrush", _ => brushes[6]);
        light.AddDeferred("LabelForegroundBrush", _ => brushes[7]);
        light.AddDeferred("TitleForegroundBrush", _ => brushes[8]);
        light.AddDeferred("BalanceSliderTickBrush", _ => brushes[9]);
        light.AddDeferred("DividerBackgroundBrush", _ => brushes[10]);
        light.AddDeferred("FilterTypeListItemBackgroundBrushHover", _ => brushes[11]);
        light.AddDeferred("FilterTypeListItemBackgroundBrushSelected", _ => brushes[12]);
        resources.ThemeDictionaries.Add(ThemeVariant.Light, light);

        // Dark-theme brushes use indices 13–23. The selected-item brush is built from the panel by
        // ResourceFactory and not taken from the array.
        var dark = new ResourceDictionary();
        ((IThemeVariantProvider)dark).Key = ThemeVariant.Dark;
        dark.AddDeferred("GraphRefPillForegroundBrush", _ => brushes[13]);
        dark.AddDeferred("GraphRefPillBackgroundBrush", _ => brushes[14]);
        dark.AddDeferred("SliderPanelBorderBrush", _ => brushes[15]);
        dark.AddDeferred("SliderPanelBackgroundBrush", _ => brushes[16]);
        dark.AddDeferred("ParametersBorderBrush", _ => brushes[17]);
        dark.AddDeferred("ParametersLabelForegroundBrush", _ => brushes[18]);
        dark.AddDeferred("LabelForegroundBrush", _ => brushes[19]);
        dark.AddDeferred("TitleForegroundBrush", _ => brushes[20]);
        dark.AddDeferred("BalanceSliderTickBrush", _ => brushes[21]);
        dark.AddDeferred("DividerBackgroundBrush", _ => brushes[22]);
        dark.AddDeferred("FilterTypeListItemBackgroundBrushHover", _ => brushes[23]);
        dark.AddDeferred("FilterTypeListItemBackgroundBrushSelected", _ => ResourceFactory.CreateHighlightBrush(panel));
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, dark);

        // Theme-independent resources. The converter must exist before it is looked up for the
        // parameters border further down.
        resources.AddDeferred("ToBrushConverter", LayoutResources.BuildColorToBrushConverter);
        resources.AddDeferred("InteractTransparentBrush", LayoutResources.BuildHitTestBrush);
        // Resources are assigned before any FindResource call below, so those lookups can resolve
        // against this dictionary.
        panel.Resources = resources;

        // Styles the band label chips that carry the EqualizerIndicator class. Their foreground
        // and background follow the active theme through dynamic resources.
        panel.Styles.Add(new Style(x => x.OfType<ContentControl>().Class("EqualizerIndicator"))
        {
            Setters =
            {
                new Setter(TemplatedControl.FontFamilyProperty, new FontFamily("Segoe UI")),
                new Setter(TemplatedControl.FontSizeProperty, 14d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TemplatedControl.ForegroundProperty, DynamicResource("GraphRefPillForegroundBrush", serviceProvider)),
                new Setter(TemplatedControl.BackgroundProperty, DynamicResource("GraphRefPillBackgroundBrush", serviceProvider)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
            },
        });

        // Targets TextBlocks with the FrequencyLabel class. No control built here carries that
        // class.
        panel.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("FrequencyLabel"))
        {
            Setters =
            {
                new Setter(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI")),
                new Setter(TextBlock.FontSizeProperty, 14d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.ForegroundProperty, DynamicResource("LabelForegroundBrush", serviceProvider)),
            },
        });

        // Style for the FREQ, GAIN and Q labels and the filter name. Its font family comes from a
        // dynamic resource key instead of a fixed name.
        panel.Styles.Add(new Style(x => x.OfType<TextBlock>().Class("ParametersLabel"))
        {
            Setters =
            {
                new Setter(TextBlock.FontFamilyProperty, DynamicResource("RBNo31", serviceProvider)),
                new Setter(TextBlock.FontSizeProperty, 14d),
                new Setter(TextBlock.FontWeightProperty, FontWeight.Medium),
                new Setter(TextBlock.LineSpacingProperty, 0.4),
                new Setter(TextBlock.LineHeightProperty, 19d),
                new Setter(TextBlock.ForegroundProperty, DynamicResource("ParametersLabelForegroundBrush", serviceProvider)),
            },
        });

        // Columns: 44 px for the gain list, an 8 px gap, and the rest for the graph.
        var rootGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("44,8,*"),
            ClipToBounds = true,
        };
        // A binding with no path and a FindAncestor source makes the nearest UserControl ancestor
        // the DataContext, so paths such as "EqualizerBands" or "AddBandCommand" resolve on that
        // control.
        rootGrid.Bind(StyledElement.DataContextProperty, new ReflectionBinding
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(UserControl) },
        });
        panel.Content = new Section { Content = rootGrid };

        // Gain column
        var gainGrid = new Grid { RowDefinitions = new RowDefinitions("66,*,113") };
        rootGrid.Children.Add(gainGrid);

        // The gain list fills the middle row of a 66 / * / 113 grid. Each item's height is
        // computed by a converter.
        var gainList = new ListBox
        {
            Name = "PART_GainList",
            VerticalAlignment = VerticalAlignment.Stretch,
            Background = Brushes.Transparent,
            ItemContainerTheme = new ControlTheme(typeof(ListBoxItem))
            {
                Setters =
                {
                    new Setter(Layoutable.HeightProperty, new MultiBinding
                    {
                        Converter = ListBoxItemToHeightConverter.Instance,
                        Bindings =
                        {
                            new ReflectionBinding("."),
                            new ReflectionBinding("Items")
                            {
                                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ListBox) },
                            },
                            new ReflectionBinding("Bounds")
                            {
                                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ListBox) },
                            },
                        },
                    }),
                    new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                    {
                        TargetType = typeof(ListBoxItem),
                        Content = (Func<IServiceProvider, object>)LayoutResources.BuildItemContainerTemplate,
                    }),
                },
            },
        };
        // With vertical scrolling disabled the list cannot scroll, so whatever heights the
        // converter returns must fit in the row.
        Grid.SetRow(gainList, 1);
        ScrollViewer.SetVerticalScrollBarVisibility(gainList, ScrollBarVisibility.Disabled);
        nameScope.Register("PART_GainList", gainList);
        gainGrid.Children.Add(gainList);

        // Graph column
        var graphGrid = new Grid { RowDefinitions = new RowDefinitions("32,*,27,52") };
        // Column 2 is the star column, to the right of the 8 px gap. Its rows are labels (32),
        // canvas (*), frequency strip (27) and editor (52).
        Grid.SetColumn(graphGrid, 2);
        rootGrid.Children.Add(graphGrid);

        // Six equal columns, one per indicator key. The -4 outer margin cancels each chip's 4 px
        // side margin, so the first and last chips line up with the canvas edges.
        var indicators = new UniformGrid
        {
            Columns = 6,
            Margin = new Thickness(-4, 0, -4, 0),
        };
        foreach (var key in IndicatorKeys)
        {
            var indicator = new ContentControl
            {
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 4, 0),
            };
            indicator.Classes.Add("EqualizerIndicator");
            // The localized label may arrive as a binding or as a plain value, and SetLocalized
            // handles both.
            SetLocalized(indicator, ContentControl.ContentProperty, key, serviceProvider);
            indicators.Children.Add(indicator);
        }
        graphGrid.Children.Add(indicators);

        var canvas = new AdvancedEqualizerCanvas { Name = "PART_Canvas" };
        nameScope.Register("PART_Canvas", canvas);
        // The canvas reads bands, frequencies and gains from the DataContext.
        canvas.Bind(AdvancedEqualizerCanvas.EqualizerBandsProperty, new ReflectionBinding("EqualizerBands"));
        // When Frequencies is null, the canvas receives DEFAULT_FREQUENCIES instead.
        canvas.Bind(AdvancedEqualizerCanvas.FrequenciesProperty, new ReflectionBinding("Frequencies") { TargetNullValue = DEFAULT_FREQUENCIES });
        canvas.Bind(AdvancedEqualizerCanvas.GainsProperty, new ReflectionBinding("Gains"));
        // TwoWay, so a band picked on the canvas is written back to SelectedBand, which drives the
        // editor row below.
        canvas.Bind(AdvancedEqualizerCanvas.SelectedBandProperty, new ReflectionBinding("SelectedBand") { Mode = BindingMode.TwoWay });

        var canvasBorder = new Border
        {
            Margin = new Thickness(0, 8, 0, 8),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            Child = canvas,
        };
        Grid.SetRow(canvasBorder, 1);
        // Border and background use dynamic resources, so they switch with the theme variant.
        canvasBorder.Bind(Border.BorderBrushProperty, DynamicResource("SliderPanelBorderBrush", serviceProvider));
        canvasBorder.Bind(Border.BackgroundProperty, DynamicResource("SliderPanelBackgroundBrush", serviceProvider));
        graphGrid.Children.Add(canvasBorder);

        // Left without children here and reached by name. The transparent background, unlike a
        // null one, lets it receive pointer input.
        var frequencyList = new Grid
        {
            Name = "PART_FrequencyList",
            Height = 19,
            Margin = new Thickness(0, 0, 0, 8),
            Background = Brushes.Transparent,
        };
        Grid.SetRow(frequencyList, 2);
        nameScope.Register("PART_FrequencyList", frequencyList);
        graphGrid.Children.Add(frequencyList);

        // Band editor
        var editPanel = new Grid
        {
            Name = "PART_EditPanel",
            ColumnDefinitions = new ColumnDefinitions("*,1,Auto,1,Auto,1,Auto,1,110"),
            ColumnSpacing = 24,
            Height = 32,
        };
        nameScope.Register("PART_EditPanel", editPanel);

        var parametersBorder = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(16, 0, 16, 0),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Child = editPanel,
        };
        Grid.SetRow(parametersBorder, 3);
        // The border colour follows the selected band's Color through the converter registered
        // above. If the lookup does not yield an IValueConverter, the `as` cast gives null and the
        // value is passed unconverted.
        parametersBorder.Bind(Border.BorderBrushProperty, new ReflectionBinding("SelectedBand.Color")
        {
            Converter = panel.FindResource("ToBrushConverter") as Avalonia.Data.Converters.IValueConverter,
        });
        parametersBorder.Bind(Border.BackgroundProperty, DynamicResource("ParametersBackgroundBrush", serviceProvider));
        graphGrid.Children.Add(parametersBorder);

        var filterPanel = new DockPanel { LastChildFill = true };
        editPanel.Children.Add(filterPanel);

        // Picks the filter type of the selected band. Its items are built by external templates.
        var filterTypeList = new ListBox
        {
            Name = "PART_FilterTypeList",
            Margin = new Thickness(8, 0, 0, 0),
            Width = 196,
            Background = Brushes.Transparent,
            ItemsPanel = new ItemsPanelTemplate
            {
                Content = (Func<IServiceProvider, object>)LayoutResources.BuildFilterTypeItemsPanel,
            },
            ItemContainerTheme = new ControlTheme(typeof(ListBoxItem))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 32d),
                    new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                    {
                        TargetType = typeof(ListBoxItem),
                        Content = (Func<IServiceProvider, object>)LayoutResources.BuildFilterTypeItemTemplate,
                    }),
                },
                Children =
                {
                    new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Border"))
                    {
                        Setters =
                        {
                            new Setter(Border.CornerRadiusProperty, new CornerRadius(4)),
                            new Setter(Border.BackgroundProperty, DynamicResource("FilterTypeListItemBackgroundBrushHover", serviceProvider)),
                        },
                    },
                    new Style(x => x.Nesting().Class(":selected").Template().OfType<Border>().Name("PART_Border"))
                    {
                        Setters =
                        {
                            new Setter(Border.CornerRadiusProperty, new CornerRadius(4)),
                            new Setter(Border.BackgroundProperty, DynamicResource("FilterTypeListItemBackgroundBrushSelected", serviceProvider)),
                        },
                    },
                },
            },
        };
        nameScope.Register("PART_FilterTypeList", filterTypeList);
        // Docked right and added before the name TextBlock, because LastChildFill lets only the
        // last child fill the space that is left.
        DockPanel.SetDock(filterTypeList, Dock.Right);
        filterTypeList.Bind(ItemsControl.ItemsSourceProperty, new ReflectionBinding("FilterTypes"));
        // TwoWay, so choosing an item writes SelectedBand.BandType. The FilterTypes items must
        // equal BandType values for the current type to appear selected.
        filterTypeList.Bind(SelectingItemsControl.SelectedItemProperty, new ReflectionBinding("SelectedBand.BandType")
        {
            Mode = BindingMode.TwoWay,
        });
        ScrollViewer.SetVerticalScrollBarVisibility(filterTypeList, ScrollBarVisibility.Disabled);
        filterPanel.Children.Add(filterTypeList);

        var filterName = new TextBlock
        {
            Name = "PART_FilterName",
            VerticalAlignment = VerticalAlignment.Center,
            LineSpacing = 0.1,
        };
        nameScope.Register("PART_FilterName", filterName);
        // Shows a name for the current band type, converted by FilterTypeToName. It updates when
        // the list selection writes a new BandType.
        filterName.Bind(TextBlock.TextProperty, new ReflectionBinding("SelectedBand.BandType")
        {
            Converter = AudioUtilConverters.FilterTypeToName,
        });
        filterName.Classes.Add("ParametersLabel");
        filterPanel.Children.Add(filterName);

        // Each divider sits in one of the 1 px columns (1, 3, 5, 7) between parameter groups.
        editPanel.Children.Add(CreateDivider(1, serviceProvider));

        var frequencyGroup = new StackPanel { Orientation = Orientation.Horizontal };
        Grid.SetColumn(frequencyGroup, 2);
        frequencyGroup.Children.Add(CreateParameterLabel("Equalizer_FREQ", serviceProvider));
        // F0 shows whole hertz, so 1000.4 is displayed as "1000" next to the "Hz" suffix.
        var frequencyInput = new BELDATIX.Controls.Text.NumericUpDown
        {
            Name = "PART_NUDFreq",
            Width = 108,
            Suffix = "Hz",
            FormatString = "F0",
            Margin = new Thickness(8, 0, 0, 0),
        };
        nameScope.Register("PART_NUDFreq", frequencyInput);
        // No Mode is given, so the property's default binding mode applies.
        frequencyInput.Bind(Avalonia.Controls.NumericUpDown.ValueProperty, new ReflectionBinding("SelectedBand.Frequency"));
        frequencyGroup.Children.Add(frequencyInput);
        editPanel.Children.Add(frequencyGroup);

        editPanel.Children.Add(CreateDivider(3, serviceProvider));

        var gainGroup = new StackPanel { Orientation = Orientation.Horizontal };
        Grid.SetColumn(gainGroup, 4);
        gainGroup.Children.Add(CreateParameterLabel("Equalizer_GAIN", serviceProvider));
        // F1 and a 0.1 step give one decimal place, so -2.46 is displayed as "-2.5".
        var gainInput = new BELDATIX.Controls.Text.NumericUpDown
        {
            Name = "PART_NUDGain",
            Width = 88,
            Suffix = "dB",
            Increment = 0.1m,
            FormatString = "F1",
            Margin = new Thickness(8, 0, 0, 0),
        };
        nameScope.Register("PART_NUDGain", gainInput);
        gainInput.Bind(Avalonia.Controls.NumericUpDown.ValueProperty, new ReflectionBinding("SelectedBand.Gain"));
        gainGroup.Children.Add(gainInput);
        editPanel.Children.Add(gainGroup);

        editPanel.Children.Add(CreateDivider(5, serviceProvider));

        var qGroup = new StackPanel { Orientation = Orientation.Horizontal };
        Grid.SetColumn(qGroup, 6);
        qGroup.Children.Add(CreateParameterLabel("Equalizer_Q", serviceProvider));
        // Q is limited to 0.1–10.0 in steps of 0.1, which is 100 increments from the minimum to
        // the maximum.
        var qInput = new BELDATIX.Controls.Text.NumericUpDown
        {
            Name = "PART_NUDQ",
            Minimum = 0.1m,
            Maximum = 10.0m,
            Increment = 0.1m,
            FormatString = "F1",
            Width = 88,
            Margin = new Thickness(8, 0, 0, 0),
        };
        nameScope.Register("PART_NUDQ", qInput);
        qInput.Bind(Avalonia.Controls.NumericUpDown.ValueProperty, new ReflectionBinding("SelectedBand.QFactor"));
        qGroup.Children.Add(qInput);
        editPanel.Children.Add(qGroup);

        editPanel.Children.Add(CreateDivider(7, serviceProvider));

        // The action area fills the fixed 110 px last column of the editor.
        var actionPanel = new RelativePanel();
        Grid.SetColumn(actionPanel, 8);
        editPanel.Children.Add(actionPanel);

        // A 1×1 button at 0.01 opacity stays in layout and can take focus, which a control with
        // IsVisible false cannot.
        var focusButton = new Avalonia.Controls.Button
        {
            Name = "PART_FocusdButton",
            Opacity = 0.01,
            Width = 1,
            Height = 1,
        };
        nameScope.Register("PART_FocusdButton", focusButton);
        actionPanel.Children.Add(focusButton);

        var buttons = new StackPanel { Orientation = Orientation.Horizontal };
        // Aligns the button row with the right edge of the 110 px column.
        RelativePanel.SetAlignRightWithPanel(buttons, true);
        actionPanel.Children.Add(buttons);

        // Of the three buttons, only Add is visible at start. Delete and Cancel start hidden.
        var addButton = new BELDATIX.Controls.Buttons.Button
        {
            Name = "PART_ButtonAdd",
            IsPrimary = true,
            IconPath = "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-add.svg",
            Margin = new Thickness(4, 0, 0, 0),
        };
        nameScope.Register("PART_ButtonAdd", addButton);
        // Every button command is a path on the DataContext, so the panel itself holds no command
        // logic.
        addButton.Bind(Avalonia.Controls.Button.CommandProperty, new ReflectionBinding("AddBandCommand"));
        buttons.Children.Add(addButton);

        var deleteButton = new BELDATIX.Controls.Buttons.Button
        {
            Name = "PART_ButtonDelete",
            IsVisible = false,
            IconPath = "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-delete.svg",
            Margin = new Thickness(4, 0, 0, 0),
        };
        nameScope.Register("PART_ButtonDelete", deleteButton);
        deleteButton.Bind(Avalonia.Controls.Button.CommandProperty, new ReflectionBinding("DeleteBandCommand"));
        buttons.Children.Add(deleteButton);

        var cancelButton = new BELDATIX.Controls.Buttons.Button
        {
            IsPrimary = true,
            Name = "PART_ButtonCancel",
            IsVisible = false,
            IconPath = "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-cancel.svg",
            Margin = new Thickness(4, 0, 0, 0),
        };
        nameScope.Register("PART_ButtonCancel", cancelButton);
        cancelButton.Bind(Avalonia.Controls.Button.CommandProperty, new ReflectionBinding("CancelEditCommand"));
        buttons.Children.Add(cancelButton);

        // Attaches the scope to the panel. Complete then marks it finished, so every Register call
        // must come before this point.
        NameScope.SetNameScope(panel, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// Produces a binding that follows the resource key through the resource tree, so theme changes
    /// update the bound value.
    /// </summary>
    private static BindingBase DynamicResource(string key, IServiceProvider serviceProvider) =>
        new DynamicResourceExtension(key).ProvideValue(serviceProvider);

    /// <summary>
    /// Binds when the localizer returns a binding, so the text can follow language changes.
    /// Otherwise it stores the returned value once.
    /// </summary>
    private static void SetLocalized(AvaloniaObject target, AvaloniaProperty property, string key, IServiceProvider serviceProvider)
    {
        var value = new LocalizerExtension(key).ProvideValue(serviceProvider);
        if (value is BindingBase binding)
        {
            target.Bind(property, binding);
        }
        else
        {
            target.SetValue(property, value);
        }
    }

    /// <summary>
    /// An empty TextBlock used only for its background. Placed in a 1 px column of the 32 px editor
    /// row, it draws a thin vertical line.
    /// </summary>
    private static TextBlock CreateDivider(int column, IServiceProvider serviceProvider)
    {
        var divider = new TextBlock();
        Grid.SetColumn(divider, column);
        divider.Bind(TextBlock.BackgroundProperty, DynamicResource("DividerBackgroundBrush", serviceProvider));
        return divider;
    }

    /// <summary>
    /// Builds a vertically centred, localized parameter caption that takes the ParametersLabel
    /// style.
    /// </summary>
    private static TextBlock CreateParameterLabel(string key, IServiceProvider serviceProvider)
    {
        var label = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        SetLocalized(label, TextBlock.TextProperty, key, serviceProvider);
        label.Classes.Add("ParametersLabel");
        return label;
    }
}
