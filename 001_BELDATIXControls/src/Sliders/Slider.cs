/*
 * Builds the look of this Slider in code: theme-dependent brushes, fixed sizes, sub-themes, a
 * tooltip template and a ControlTheme. PopulateStyles does all of it in one pass for a given
 * slider. It runs inside a BeginInit/EndInit pair and fills one ResourceDictionary with separate
 * Light and Dark brush tables plus shared values, then assigns it to the slider. Next it adds a
 * tooltip style and a ControlTheme whose nested styles react to orientation, tick placement and
 * interaction states. Last, it attaches and completes a name scope.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;

namespace BELDATIX.Controls.Sliders
{
    public partial class Slider : Avalonia.Controls.Slider
    {
        /// <summary>
        /// Every deferred factory below captures serviceProvider and calls it only when its key is
        /// first looked up, which can be long after this method returns. The provider must
        /// therefore stay usable for the slider's lifetime, not just for this call.
        /// </summary>
        private static void PopulateStyles(IServiceProvider serviceProvider, Slider slider)
        {
            // The scope is created now but attached to the slider only after EndInit, at the very
            // end of the method.
            var nameScope = new NameScope();
            // Opens an initialization block that the EndInit call at the bottom closes. The two
            // calls must stay paired, and every setup step belongs between them.
            slider.BeginInit();

            // A single dictionary holds both theme tables and the shared values. It replaces the
            // slider's whole Resources further down.
            var resources = new ResourceDictionary();

            // Tagging the dictionary with a variant through IThemeVariantProvider marks it as the
            // Light table.
            var lightTheme = new ResourceDictionary();
            ((IThemeVariantProvider)lightTheme).Key = ThemeVariant.Light;
            // AddDeferred stores a factory instead of a brush, so the brush is created on the
            // first lookup of the key. The lambda ignores its argument and uses the captured
            // serviceProvider.
            lightTheme.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceFactories.CreateMediumGrayBrush(serviceProvider));
            lightTheme.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceFactories.CreateBrandWhiteBrush(serviceProvider));
            lightTheme.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceFactories.CreateShadesBlack40Brush(serviceProvider));
            lightTheme.AddDeferred("SliderTrackBorderBrush", _ => ResourceFactories.CreateShadesBlack20Brush(serviceProvider));
            lightTheme.AddDeferred("SliderTrackBackgroundBrush", _ => ResourceFactories.CreateBrandBlackTintBrush(serviceProvider));
            lightTheme.AddDeferred("SliderProgressBorderBrush", _ => ResourceFactories.CreateShadesWhite20Brush(serviceProvider));
            lightTheme.AddDeferred("SliderStyleBackgroundBrush", _ => ResourceFactories.CreateHorizontalShadeBrush(serviceProvider));
            lightTheme.AddDeferred("VerticalSliderStyleBackgroundBrush", _ => ResourceFactories.CreateVerticalShadeBrush(serviceProvider));
            lightTheme.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceFactories.CreateLightGrayBrush(serviceProvider));
            lightTheme.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceFactories.CreateBrandWhiteBrush2(serviceProvider));
            lightTheme.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceFactories.CreateAccentTintBrush(serviceProvider));
            // Lookups elsewhere must use this key spelled exactly as written here, in both the
            // Light and Dark tables, or they find nothing.
            lightTheme.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceFactories.CreateOffWhiteBrush(serviceProvider));
            lightTheme.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceFactories.CreateShadesBlack40TintBrush(serviceProvider));
            // Because the table is registered under ThemeDictionaries, a lookup picks the Light or
            // Dark entry from the theme variant in effect on the slider.
            resources.ThemeDictionaries.Add(ThemeVariant.Light, lightTheme);

            // The Dark table defines the same thirteen keys as the Light one. Any key looked up
            // therefore resolves under either variant.
            var darkTheme = new ResourceDictionary();
            ((IThemeVariantProvider)darkTheme).Key = ThemeVariant.Dark;
            darkTheme.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceFactories.CreateShadesBlack40Brush2(serviceProvider));
            darkTheme.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceFactories.CreateBrandWhiteBrush3(serviceProvider));
            darkTheme.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceFactories.CreateShadesBlack30Brush(serviceProvider));
            darkTheme.AddDeferred("SliderTrackBorderBrush", _ => ResourceFactories.CreateShadesWhite20Brush2(serviceProvider));
            darkTheme.AddDeferred("SliderTrackBackgroundBrush", _ => ResourceFactories.CreateShadesWhite10Brush(serviceProvider));
            darkTheme.AddDeferred("SliderProgressBorderBrush", _ => ResourceFactories.CreateShadesWhite20Brush3(serviceProvider));
            darkTheme.AddDeferred("SliderStyleBackgroundBrush", _ => ResourceFactories.CreateHorizontalShadeBrush2(serviceProvider));
            darkTheme.AddDeferred("VerticalSliderStyleBackgroundBrush", _ => ResourceFactories.CreateVerticalShadeBrush2(serviceProvider));
            darkTheme.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceFactories.CreateNearBlackBrush(serviceProvider));
            darkTheme.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceFactories.CreateBrandBlackBrush(serviceProvider));
            darkTheme.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceFactories.CreateAccentTintBrush2(serviceProvider));
            darkTheme.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceFactories.CreateDarkGrayBrush(serviceProvider));
            // Two keys use the same factory, but each has its own deferred entry, so each key gets
            // its own brush when first resolved.
            darkTheme.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceFactories.CreateDarkGrayBrush(serviceProvider));
            resources.ThemeDictionaries.Add(ThemeVariant.Dark, darkTheme);

            // The entries from here on are outside the theme tables, so they are identical in
            // Light and Dark. Thickness takes left, top, right, bottom, which puts 4 px only below
            // the header.
            resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
            // Zero-pixel GridLengths give fixed, empty spacing before and after the content.
            resources.Add("SliderPreContentMargin", new GridLength(0, GridUnitType.Pixel));
            resources.Add("SliderPostContentMargin", new GridLength(0, GridUnitType.Pixel));
            // 22 matches the thumb size below and the MinHeight/MinWidth of 22 set for the
            // horizontal and vertical layouts.
            resources.Add("SliderHorizontalHeight", 22d);
            resources.Add("SliderVerticalWidth", 22d);
            // A radius of 11 is half the 22-px thumb size, so the thumb is drawn as a circle.
            resources.Add("SliderThumbCornerRadius", new CornerRadius(11, 11, 11, 11));
            resources.Add("SliderHorizontalThumbWidth", 22d);
            resources.Add("SliderHorizontalThumbHeight", 22d);
            resources.Add("SliderVerticalThumbWidth", 22d);
            resources.Add("SliderVerticalThumbHeight", 22d);
            // Left and Right share one builder, and Top and Bottom share another. Each key is
            // deferred separately, so each gets its own theme object when first resolved.
            resources.AddDeferred("HadoukenSliderLeftRepeatButton", _ => BuildExtendedTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderRightRepeatButton", _ => BuildExtendedTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderTopRepeatButton", _ => BuildPlainTrackButtonTheme());
            resources.AddDeferred("HadoukenSliderBottomRepeatButton", _ => BuildPlainTrackButtonTheme());
            // Only the thumb theme needs the service provider; the track-button builders take no
            // arguments.
            resources.AddDeferred("HadoukenSliderThumbTheme", _ => BuildThumbTheme(serviceProvider));
            slider.Resources = resources;

            // The tooltip style lives in the slider's own Styles, so it matches ToolTips within
            // this slider's scope. Casting to Func lets the ControlTemplate call
            // BuildToolTipTemplate each time the template is applied.
            slider.Styles.Add(new Style(x => x.OfType<ToolTip>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                    {
                        Content = (Func<IServiceProvider?, object?>)BuildToolTipTemplate
                    })
                }
            });

            // The base setters use dynamic resources, so they pick up new values when the resource
            // changes, for example on a theme switch. Keys such as SliderTrackFill are not in this
            // dictionary and must resolve from an ancestor or the application.
            var theme = new ControlTheme(typeof(Slider));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackFill")));
            theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("SliderBorderThemeThickness")));
            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SliderTrackValueFill")));

            // The base Slider sets the :horizontal or :vertical pseudo-class from its orientation.
            // Each case picks its own template, and the two swap their minimum sizes: 100×22 wide
            // versus 22×100 tall.
            theme.Children.Add(new Style(x => x.Nesting().Class(":horizontal"))
            {
                Setters =
                {
                    new Setter(Layoutable.MinWidthProperty, 100d),
                    new Setter(Layoutable.MinHeightProperty, 22d),
                    new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Slider>(BuildHorizontalTemplate))
                }
            });

            theme.Children.Add(new Style(x => x.Nesting().Class(":vertical"))
            {
                Setters =
                {
                    new Setter(Layoutable.MinWidthProperty, 22d),
                    new Setter(Layoutable.MinHeightProperty, 100d),
                    new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Slider>(BuildVerticalTemplate))
                }
            });

            // These four styles show tick bars by placement. TopLeft shows Left and Top,
            // BottomRight shows Bottom and Right, and Outside matches all four. With any other
            // placement they set nothing, and visibility is left to the template.
            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("LeftTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("LeftTickBar")))
            {
                Setters = { new Setter(Visual.IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("TopTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("TopTickBar")))
            {
                Setters = { new Setter(Visual.IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("BottomTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("BottomTickBar")))
            {
                Setters = { new Setter(Visual.IsVisibleProperty, true) }
            });

            theme.Children.Add(new Style(x => Selectors.Or(
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("RightTickBar"),
                x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("RightTickBar")))
            {
                Setters = { new Setter(Visual.IsVisibleProperty, true) }
            });

            // The thumb's tooltip content is template-bound to the slider's TipProperty. A
            // ShowDelay of 0 shows it as soon as the pointer is over the thumb, placed above with
            // a 3-px vertical offset.
            theme.Children.Add(new Style(x => x.Nesting().Template().OfType<Thumb>().Name("thumb"))
            {
                Setters =
                {
                    new Setter(ToolTip.TipProperty, new TemplateBinding(TipProperty)),
                    new Setter(ToolTip.PlacementProperty, PlacementMode.Top),
                    new Setter(ToolTip.VerticalOffsetProperty, 3d),
                    new Setter(ToolTip.ShowDelayProperty, 0)
                }
            });

            // When disabled, only the template part named ProgressBar is dimmed, to 40% opacity.
            theme.Children.Add(new Style(x => x.Nesting().Class(":disabled"))
            {
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("ProgressBar"))
                    {
                        Setters = { new Setter(Visual.OpacityProperty, 0.4) }
                    }
                }
            });

            // Pointer-over restyles the container, the increase button and the thumb. Two child
            // styles set the same SliderContainer background, each from a different resource key.
            theme.Children.Add(new Style(x => x.Nesting().Class(":pointerover"))
            {
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundDisabled")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_IncreaseButton"))
                    {
                        Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackFillPointerOver")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderThumbBackgroundPointerOver")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundPointerOver")) }
                    }
                }
            });

            // Pressed restyles the container, increase button and thumb with their own resource
            // keys, so a press can look different from hover.
            theme.Children.Add(new Style(x => x.Nesting().Class(":pressed"))
            {
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                    {
                        Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundPressed")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_IncreaseButton"))
                    {
                        Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackFillPressed")) }
                    },
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderThumbBackgroundPressed")) }
                    }
                }
            });

            // Under :error, both the foreground and the thumb background take the error text
            // brush.
            theme.Children.Add(new Style(x => x.Nesting().Class(":error"))
            {
                Setters = { new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")) },
                Children =
                {
                    new Style(x => x.Nesting().Template().OfType<Thumb>())
                    {
                        Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")) }
                    }
                }
            });

            // The theme is applied through a style that matches Slider in the slider's own Styles,
            // rather than by setting Theme directly.
            slider.Styles.Add(new Style(x => x.OfType<Slider>())
            {
                Setters = { new Setter(StyledElement.ThemeProperty, theme) }
            });

            // Closes the initialization block opened before the resources were built.
            slider.EndInit();
            // Attaching the scope only now means it is set on the slider after initialization has
            // ended.
            NameScope.SetNameScope(slider, nameScope);
            // Completing the scope marks it finished, so no further names can be registered in it.
            nameScope.Complete();
        }
    }
}
