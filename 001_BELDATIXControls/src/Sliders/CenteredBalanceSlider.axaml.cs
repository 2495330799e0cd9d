/*
 * Gives a custom slider its whole look in code rather than markup: a resource dictionary with
 * light and dark brush sets, fixed sizes and factory-built sub-themes, a tooltip template, and a
 * control theme whose nested styles pick a template by orientation and restyle named template
 * parts for states such as disabled, pointer-over, pressed and error. Populate attaches the
 * resources first and then adds two styles to the slider. The first style gives tooltips a
 * template. The second style applies the control theme to the slider. Theme-specific brushes are
 * built lazily per slider instance, while the state styles refer to keys through dynamic resources
 * that can be resolved on this slider or further up the tree.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using System;
using System.Linq;

namespace BELDATIX.Controls.Sliders;

public partial class CenteredBalanceSlider : Slider
{
    /// <summary>
    /// Builds and attaches all resources and styles for one slider instance. The service provider
    /// is passed only to the thumb theme builder. The slider is captured by every brush factory, so
    /// each instance gets brushes made for it rather than shared ones.
    /// </summary>
    private static void Populate(IServiceProvider serviceProvider, CenteredBalanceSlider slider)
    {
        // Root dictionary for this slider. Lookups from its template parts walk up to the slider,
        // so keys defined here take precedence over the same keys defined on ancestors or at
        // application level.
        var resources = new ResourceDictionary();

        // Entries in this dictionary apply when the element's actual theme variant resolves to
        // Light. The Key is set through the interface as well as being used in
        // ThemeDictionaries.Add below.
        var lightTheme = new ResourceDictionary();
        ((IThemeVariantProvider)lightTheme).Key = ThemeVariant.Light;
        // AddDeferred stores a factory instead of a brush, so each brush is created only when the
        // key is first looked up. The factory's own argument is ignored in favour of the captured
        // slider.
        lightTheme.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => TemplateBrushes.CreateGrayBrush(slider));
        lightTheme.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => TemplateBrushes.CreateBrandWhiteBrush(slider));
        lightTheme.AddDeferred("SliderThumbCoreBorderBrush", _ => TemplateBrushes.CreateShadesBlack40Brush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderTrackBorderBrush", _ => TemplateBrushes.CreateShadesBlack20Brush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderTrackBackgroundBrush", _ => TemplateBrushes.CreateBrandBlackTintBrush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderProgressBorderBrush", _ => TemplateBrushes.CreateShadesWhite20Brush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderStyleBackgroundBrush", _ => TemplateBrushes.CreateHorizontalShadeBrush(slider));
        lightTheme.AddDeferred("VerticalCenteredBalanceSliderStyleBackgroundBrush", _ => TemplateBrushes.CreateVerticalShadeBrush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderNotchBrush", _ => TemplateBrushes.CreateShadesBlack20Brush2(slider));
        lightTheme.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => TemplateBrushes.CreateLightGrayBrush(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderThumbOuterBorderBackgroundDisabledBrush", _ => TemplateBrushes.CreateBrandWhiteBrush2(slider));
        lightTheme.AddDeferred("CenteredBalanceSliderThumbInnerBorderBackgroundDisabledBrush", _ => TemplateBrushes.CreateAccentTintBrush(slider));
        lightTheme.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => TemplateBrushes.CreatePaleGrayBrush(slider));
        lightTheme.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => TemplateBrushes.CreateShadesBlack40TintBrush(slider));
        // Registering under ThemeVariant.Light lets a theme switch pick the matching dictionary
        // without rebuilding anything here.
        resources.ThemeDictionaries.Add(ThemeVariant.Light, lightTheme);

        // The dark dictionary defines the same set of keys as the light one, so every key resolves
        // whichever variant is active. A key added to only one side would fall through to ancestor
        // resources in the other variant.
        var darkTheme = new ResourceDictionary();
        ((IThemeVariantProvider)darkTheme).Key = ThemeVariant.Dark;
        // Enabled-state keys use different factory methods from the light set, so thumb, track and
        // notch colours change with the theme.
        darkTheme.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => TemplateBrushes.CreateShadesBlack40Brush2(slider));
        darkTheme.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => TemplateBrushes.CreateBrandWhiteBrush3(slider));
        darkTheme.AddDeferred("SliderThumbCoreBorderBrush", _ => TemplateBrushes.CreateShadesBlack30Brush(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderTrackBorderBrush", _ => TemplateBrushes.CreateShadesWhite20Brush2(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderTrackBackgroundBrush", _ => TemplateBrushes.CreateShadesWhite10Brush(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderProgressBorderBrush", _ => TemplateBrushes.CreateShadesWhite20Brush3(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderStyleBackgroundBrush", _ => TemplateBrushes.CreateHorizontalShadeBrush2(slider));
        darkTheme.AddDeferred("VerticalCenteredBalanceSliderStyleBackgroundBrush", _ => TemplateBrushes.CreateVerticalShadeBrush2(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderNotchBrush", _ => TemplateBrushes.CreateShadesWhite20Brush4(slider));
        // From here down, the disabled-state keys call the same factory methods as the light
        // dictionary. The disabled look is therefore built by the same code in both variants.
        darkTheme.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => TemplateBrushes.CreateLightGrayBrush(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderThumbOuterBorderBackgroundDisabledBrush", _ => TemplateBrushes.CreateBrandWhiteBrush2(slider));
        darkTheme.AddDeferred("CenteredBalanceSliderThumbInnerBorderBackgroundDisabledBrush", _ => TemplateBrushes.CreateAccentTintBrush(slider));
        darkTheme.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => TemplateBrushes.CreatePaleGrayBrush(slider));
        darkTheme.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => TemplateBrushes.CreateShadesBlack40TintBrush(slider));
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, darkTheme);

        // The plain resources below are not theme-specific and are added directly, so they apply
        // in both variants.
        resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
        // Zero-pixel grid lengths leave no column or row space before or after the slider content.
        resources.Add("SliderPreContentMargin", new GridLength(0, GridUnitType.Pixel));
        resources.Add("SliderPostContentMargin", new GridLength(0, GridUnitType.Pixel));
        // Track thickness, thumb size and corner radius are tied together: a 22 by 22 thumb with
        // an 11 radius on every corner (half of 22) renders as a circle. The track is 22 high, so
        // the thumb fits it exactly.
        resources.Add("SliderHorizontalHeight", 22d);
        resources.Add("SliderVerticalWidth", 22d);
        resources.Add("SliderThumbCornerRadius", new CornerRadius(11, 11, 11, 11));
        resources.Add("SliderHorizontalThumbWidth", 22d);
        resources.Add("SliderHorizontalThumbHeight", 22d);
        resources.Add("SliderVerticalThumbWidth", 22d);
        resources.Add("SliderVerticalThumbHeight", 22d);
        // Left and right repeat buttons share one builder, and top and bottom share another. Each
        // key still calls its builder separately on first lookup, so each gets its own theme
        // object.
        resources.AddDeferred("HadoukenSliderLeftRepeatButton", _ => BuildExtendedTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderRightRepeatButton", _ => BuildExtendedTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderTopRepeatButton", _ => BuildPlainTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderBottomRepeatButton", _ => BuildPlainTrackButtonTheme());
        // The thumb theme is the only resource built with the service provider passed into
        // Populate.
        resources.AddDeferred("HadoukenSliderThumbTheme", _ => BuildThumbTheme(serviceProvider));
        // Assigning Resources replaces any dictionary the slider already had rather than merging
        // into it.
        slider.Resources = resources;

        // This style matches ToolTip controls within the slider's style scope, so the thumb's
        // tooltip is rendered with BuildToolTipTemplate instead of the inherited tooltip template.
        slider.Styles.Add(new Style(x => x.OfType<ToolTip>())
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToolTip>(BuildToolTipTemplate)),
            }
        });

        // Base setters read their values through dynamic resources, so keys such as
        // SliderTrackFill that are not defined above resolve from ancestors or the application and
        // update when those change.
        var controlTheme = new ControlTheme(typeof(CenteredBalanceSlider))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackFill")),
                new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("SliderBorderThemeThickness")),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SliderTrackValueFill")),
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":horizontal"))
                {
                    // Slider sets the :horizontal or :vertical pseudo-class from its orientation.
                    // That choice swaps both the template builder and the minimum sizes: 100 by 22
                    // when horizontal, 22 by 100 when vertical.
                    Setters =
                    {
                        new Setter(Layoutable.MinWidthProperty, 100d),
                        new Setter(Layoutable.MinHeightProperty, 22d),
                        new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<CenteredBalanceSlider>(BuildHorizontalTemplate)),
                    }
                },
                new Style(x => x.Nesting().Class(":vertical"))
                {
                    Setters =
                    {
                        new Setter(Layoutable.MinWidthProperty, 22d),
                        new Setter(Layoutable.MinHeightProperty, 100d),
                        new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<CenteredBalanceSlider>(BuildVerticalTemplate)),
                    }
                },
                new Style(x => Selectors.Or(
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("LeftTickBar"),
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("LeftTickBar")))
                {
                    // Each TickBar style matches either its own placement or Outside. With
                    // TickPlacement.Outside, all four named bars are made visible; with TopLeft
                    // only LeftTickBar and TopTickBar match, and with BottomRight only
                    // BottomTickBar and RightTickBar match.
                    Setters = { new Setter(Visual.IsVisibleProperty, true) }
                },
                new Style(x => Selectors.Or(
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.TopLeft).Template().OfType<TickBar>().Name("TopTickBar"),
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("TopTickBar")))
                {
                    Setters = { new Setter(Visual.IsVisibleProperty, true) }
                },
                new Style(x => Selectors.Or(
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("BottomTickBar"),
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("BottomTickBar")))
                {
                    Setters = { new Setter(Visual.IsVisibleProperty, true) }
                },
                new Style(x => Selectors.Or(
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.BottomRight).Template().OfType<TickBar>().Name("RightTickBar"),
                    x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name("RightTickBar")))
                {
                    Setters = { new Setter(Visual.IsVisibleProperty, true) }
                },
                new Style(x => x.Nesting().Template().OfType<Thumb>().Name("thumb"))
                {
                    Setters =
                    {
                        new Setter(ToolTip.TipProperty, new TemplateBinding(TipProperty)),
                        new Setter(ToolTip.PlacementProperty, PlacementMode.Top),
                        new Setter(ToolTip.VerticalOffsetProperty, -1d),
                        new Setter(ToolTip.ShowDelayProperty, 0),
                    }
                },
                new Style(x => x.Nesting().Class(":disabled"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Grid>().Name("ProgressBar"))
                        {
                            // While disabled, the progress grid and the notch are drawn at 40
                            // percent opacity. The disabled thumb colours come from the Disabled
                            // brush keys defined above.
                            Setters = { new Setter(Visual.OpacityProperty, 0.4) }
                        },
                        new Style(x => x.Nesting().Template().OfType<Grid>().Name("PART_Notch"))
                        {
                            Setters = { new Setter(Visual.OpacityProperty, 0.4) }
                        },
                    }
                },
                new Style(x => x.Nesting().Class(":pointerover"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                        {
                            // Pointer-over restyles the container, both repeat buttons and the
                            // thumb through dynamic resource keys, so their colours come from
                            // whichever dictionary defines those keys.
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
                        },
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_DecreaseButton"))
                        {
                            Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackValueFillPointerOver")) }
                        },
                    }
                },
                new Style(x => x.Nesting().Class(":pressed"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Grid>().Name("SliderContainer"))
                        {
                            // Pressed uses the same targets as pointer-over but with Pressed keys.
                            // Whether its values win over pointer-over ones depends on style order
                            // and on both classes being active together.
                            Setters = { new Setter(Panel.BackgroundProperty, new DynamicResourceExtension("SliderContainerBackgroundPressed")) }
                        },
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_DecreaseButton"))
                        {
                            Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackValueFillPressed")) }
                        },
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>().Name("PART_IncreaseButton"))
                        {
                            Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderTrackFillPressed")) }
                        },
                        new Style(x => x.Nesting().Template().OfType<Thumb>())
                        {
                            Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SliderThumbBackgroundPressed")) }
                        },
                    }
                },
                new Style(x => x.Nesting().Class(":error"))
                {
                    Setters =
                    {
                        new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")),
                    },
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Thumb>())
                        {
                            // In the :error state the foreground and the thumb background both use
                            // the error text brush, so the value fill and the thumb take the same
                            // error colour.
                            Setters = { new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")) }
                        },
                    }
                },
            }
        };

        // The control theme is applied through a style rather than assigned directly. Because the
        // setter has style priority, a Theme set locally on the slider still takes precedence over
        // it.
        slider.Styles.Add(new Style(x => x.OfType<CenteredBalanceSlider>())
        {
            Setters =
            {
                new Setter(StyledElement.ThemeProperty, controlTheme),
            }
        });
    }
}
