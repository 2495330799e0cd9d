/*
 * ColorSlider builds its whole look in code, in InitializeLayout, instead of loading it from
 * markup. That method first gathers brushes from CreateResourceBrushes and stores them in light
 * and dark theme dictionaries. It adds fixed sizes and lazily built thumb and track-button themes,
 * and installs all of this as the control's Resources. It then assembles a ControlTheme whose
 * nested styles pick a horizontal or vertical template, reveal tick bars by TickPlacement, and
 * swap backgrounds for pointer-over, pressed and error states. Finally it attaches that theme
 * through a style in the control's own Styles collection.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Metadata;
using Avalonia.Styling;

namespace BELDATIX.Controls.Sliders
{
    /// <summary>
    /// ColorSlider control
    /// </summary>
    public partial class ColorSlider: Slider
    {
        /// <summary>
        /// Replaces Resources with a new dictionary and appends a new style to Styles on every
        /// call, so a second call on the same instance stacks another theme-setting style.
        /// </summary>
        private void InitializeLayout()
        {
            // These are local values, which outrank style setters in Avalonia. While they stand,
            // the MinWidth and MinHeight setters in the :horizontal and :vertical styles below
            // have no effect on this instance.
            MinHeight = 20;
            MinWidth = 120;

            // The factories below index this array from 0 to 19, so it needs at least 20 entries.
            // A shorter array fails with an index error only when a factory first runs, not here.
            var brushes = CreateResourceBrushes();
            var resources = new ResourceDictionary();

            var lightResources = new ResourceDictionary();
            // AddDeferred stores a factory instead of a brush. Each factory runs only when its key
            // is first requested.
            lightResources.AddDeferred("SliderColorBarBorderBrush", _ => brushes[0]);
            // Each lambda captures the brushes array, so every lookup of a key returns the same
            // brush object from it rather than a fresh copy.
            lightResources.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => brushes[1]);
            lightResources.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => brushes[2]);
            lightResources.AddDeferred("SliderThumbCoreBorderBrush", _ => brushes[3]);
            lightResources.AddDeferred("IncreaseButtonBorderBrush", _ => brushes[4]);
            lightResources.AddDeferred("IncreaseButtonBackgroundBrush", _ => brushes[5]);
            lightResources.AddDeferred("VerticalIncreaseButtonBackgroundBrush", _ => brushes[6]);
            lightResources.AddDeferred("DecreaseButtonBorderBrush", _ => brushes[7]);
            lightResources.AddDeferred("RepeatButtonDisabledBorderBrush", _ => brushes[8]);
            lightResources.AddDeferred("RepeatButtonDisabledBackgroundBrush", _ => brushes[9]);
            lightResources.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => brushes[10]);
            lightResources.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => brushes[11]);
            // Index 11 serves three disabled keys, so they share one brush. Keys must match the
            // template's lookups character for character, spelling included.
            lightResources.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => brushes[11]);
            lightResources.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => brushes[11]);
            // Avalonia picks the dictionary whose ThemeVariant matches the active theme, which is
            // why each key is defined in both the light and the dark dictionary.
            resources.ThemeDictionaries.Add(ThemeVariant.Light, lightResources);

            var darkResources = new ResourceDictionary();
            darkResources.AddDeferred("SliderColorBarBorderBrush", _ => brushes[12]);
            darkResources.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => brushes[13]);
            darkResources.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => brushes[14]);
            darkResources.AddDeferred("SliderThumbCoreBorderBrush", _ => brushes[15]);
            darkResources.AddDeferred("IncreaseButtonBorderBrush", _ => brushes[16]);
            darkResources.AddDeferred("IncreaseButtonBackgroundBrush", _ => brushes[17]);
            darkResources.AddDeferred("VerticalIncreaseButtonBackgroundBrush", _ => brushes[18]);
            darkResources.AddDeferred("DecreaseButtonBorderBrush", _ => brushes[19]);
            // The disabled keys reuse indices 8 to 11 from the light set, so the disabled look is
            // the same in both themes. Only indices 12 to 19 are dark-specific.
            darkResources.AddDeferred("RepeatButtonDisabledBorderBrush", _ => brushes[8]);
            darkResources.AddDeferred("RepeatButtonDisabledBackgroundBrush", _ => brushes[9]);
            darkResources.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => brushes[10]);
            darkResources.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => brushes[11]);
            darkResources.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => brushes[11]);
            darkResources.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => brushes[11]);
            resources.ThemeDictionaries.Add(ThemeVariant.Dark, darkResources);

            // Values that do not change with the theme go in the root dictionary and are found in
            // either variant.
            resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
            resources.Add("SliderPreContentMargin", new GridLength(0, GridUnitType.Pixel));
            resources.Add("SliderPostContentMargin", new GridLength(0, GridUnitType.Pixel));
            // The d suffix stores a double. An int literal would be boxed as Int32 and would not
            // fit double-typed width and height properties.
            resources.Add("SliderHorizontalHeight", 20d);
            resources.Add("SliderVerticalWidth", 20d);
            resources.Add("SliderThumbCornerRadius", new CornerRadius(10, 10, 10, 10));
            resources.Add("SliderHorizontalThumbWidth", 20d);
            resources.Add("SliderHorizontalThumbHeight", 20d);
            resources.Add("SliderVerticalThumbWidth", 20d);
            resources.Add("SliderVerticalThumbHeight", 20d);
            // Left and right track buttons share the extended builder, top and bottom the plain
            // one. Each key runs its own factory, so each gets a separate theme object.
            resources.AddDeferred("HadoukenSliderLeftRepeatButton", _ => BuildExtendedTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderRightRepeatButton", _ => BuildExtendedTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderTopRepeatButton", _ => BuildPlainTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderBottomRepeatButton", _ => BuildPlainTrackButtonTheme());
            // The thumb builder needs a XAML service provider, which is created only when this key
            // is first resolved.
            resources.AddDeferred("HadoukenSliderThumbTheme", _ => BuildThumbTheme(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            // Assigned before the theme is built. The DynamicResource lookups below resolve later,
            // at runtime, against this dictionary and its ancestors.
            Resources = resources;

            var theme = new ControlTheme(typeof(ColorSlider));
            // Keys such as SliderTrackFill are not defined in this dictionary, so they must come
            // from an ancestor or the application resources.
            theme.Setters.Add(new Setter(BackgroundProperty, new DynamicResourceExtension("SliderTrackFill")));
            theme.Setters.Add(new Setter(BorderThicknessProperty, new DynamicResourceExtension("SliderBorderThemeThickness")));
            theme.Setters.Add(new Setter(ForegroundProperty, new DynamicResourceExtension("SliderTrackValueFill")));

            // Slider sets the :horizontal or :vertical pseudo-class from its Orientation, so
            // exactly one of these two styles supplies the template at a time.
            theme.Children.Add(new Style(x => x.Nesting().Class(":horizontal"))
            {
                Setters =
                {
                    new Setter(MinWidthProperty, 100d),
                    new Setter(MinHeightProperty, 20d),
                    new Setter(TemplateProperty, new FuncControlTemplate<ColorSlider>(BuildHorizontalTemplate))
                }
            });

            theme.Children.Add(new Style(x => x.Nesting().Class(":vertical"))
            {
                Setters =
                {
                    new Setter(MinWidthProperty, 20d),
                    new Setter(MinHeightProperty, 100d),
                    new Setter(TemplateProperty, new FuncControlTemplate<ColorSlider>(BuildVerticalTemplate))
                }
            });

            // Template() reaches into the applied template for a TickBar named LeftTickBar. The Or
            // makes it visible for TopLeft and for Outside.
            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("LeftTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("LeftTickBar")))
            {
                // These styles only turn tick bars on. With TickPlacement None no selector
                // matches, and the template's own IsVisible value stays.
                Setters = { new Setter(IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("TopTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("TopTickBar")))
            {
                Setters = { new Setter(IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("BottomTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("BottomTickBar")))
            {
                Setters = { new Setter(IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("RightTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("RightTickBar")))
            {
                Setters = { new Setter(IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => x.Nesting().Class(":pointerover"))
            {
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        // Two children of this style set the SliderContainer background. When both
                        // match, the one later in the list takes effect.
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundDisabled")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_IncreaseButton"))
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderTrackFillPointerOver")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderThumbBackgroundPointerOver")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundPointerOver")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_DecreaseButton"))
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderTrackValueFillPointerOver")) }
                    }
                }
            });

            // :pressed and :pointerover usually match together while dragging. This style is added
            // later, so its setters win for the same parts and properties.
            theme.Children.Add(new Style(x => x.Nesting().Class(":pressed"))
            {
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundPressed")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_DecreaseButton"))
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderTrackValueFillPressed")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_IncreaseButton"))
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderTrackFillPressed")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SliderThumbBackgroundPressed")) }
                    }
                }
            });

            // Slider gets the :error pseudo-class from data validation errors. Foreground and the
            // thumb background then both use the error brush.
            theme.Children.Add(new Style(x => x.Nesting().Class(":error"))
            {
                Setters = { new Setter(ForegroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")) },
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        // Without this nested style the thumb would keep its normal or hover
                        // background in the error state.
                        Setters = { new Setter(BackgroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")) }
                    }
                }
            });

            // The selector matches the control itself, so the theme applies to this instance
            // through a style setter. A Theme set locally on the instance overrides it.
            Styles.Add(new Style(x => x.OfType<ColorSlider>())
            {
                Setters = { new Setter(ThemeProperty, theme) }
            });
        }
    }
}
