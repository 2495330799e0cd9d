/*
 * Builds the appearance of BalanceSlider entirely in code, with no loaded markup. It fills a
 * resource dictionary with light and dark brush factories, fixed sizes and deferred sub-themes,
 * and assigns it to the slider. It then creates a ControlTheme with orientation templates,
 * tick-bar visibility rules and state styles, and applies it through a style on the slider's own
 * Styles. The small static helpers below assemble the selectors and setters the main method
 * reuses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls.Templates;
using BELDATIX.Controls.Commons;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;

namespace BELDATIX.Controls.Sliders;

public partial class BalanceSlider : Slider
{
    /// <summary>
    /// Runs once per slider instance. Resources go in first because the theme is stored in that
    /// same dictionary, and the BalanceSlider style at the end needs the finished theme.
    /// serviceProvider is passed down so that every dynamic-resource setter resolves through it.
    /// </summary>
    private static void IntializeComponent(IServiceProvider serviceProvider, BalanceSlider root)
    {
        ((ISupportInitialize)root).BeginInit();

        // Resources
        var resources = new ResourceDictionary();

        // With AddDeferred, each factory runs only when its key is first looked up, not here. The
        // lambdas capture root, so each brush is built for this slider instance.
        var light = new ResourceDictionary();
        ((IThemeVariantProvider)light).Key = ThemeVariant.Light;
        light.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceBrushes.CreateLightSliderThumbOuterBorderBorderBrush(root));
        light.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceBrushes.CreateLightSliderThumbInnerBorderBorderBrush(root));
        light.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceBrushes.CreateLightSliderThumbCoreBorderBrush(root));
        light.AddDeferred("BalanceSliderTrackBorderBrush", _ => ResourceBrushes.CreateLightBalanceSliderTrackBorderBrush(root));
        light.AddDeferred("BalanceSliderTrackBackgroundBrush", _ => ResourceBrushes.CreateLightBalanceSliderTrackBackgroundBrush(root));
        light.AddDeferred("BalanceSliderProgressBorderBrush", _ => ResourceBrushes.CreateLightBalanceSliderProgressBorderBrush(root));
        light.AddDeferred("BalanceSliderStyleBackgroundBrush", _ => ResourceBrushes.CreateLightBalanceSliderStyleBackgroundBrush(root));
        light.AddDeferred("VerticalBalanceSliderStyleBackgroundBrush", _ => ResourceBrushes.CreateLightVerticalBalanceSliderStyleBackgroundBrush(root));
        light.AddDeferred("BalanceSliderNotchBrush", _ => ResourceBrushes.CreateLightBalanceSliderNotchBrush(root));
        light.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceBrushes.CreateLightSliderThumbOuterBorderBorderDisabledBrush(root));
        light.AddDeferred("BalanceSliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceBrushes.CreateLightBalanceSliderThumbOuterBorderBackgroundDisabledBrush(root));
        light.AddDeferred("BalanceSliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceBrushes.CreateLightBalanceSliderThumbInnerBorderBackgroundDisabledBrush(root));
        light.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceBrushes.CreateLightSliderThumbInnerBorderBorderDisabledBrush(root));
        light.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceBrushes.CreateLightSliderThumbCoreBorderDisabledBrush(root));
        resources.ThemeDictionaries.Add(ThemeVariant.Light, light);

        // Must list the same keys as the light dictionary. A DynamicResource lookup then finds a
        // value in whichever variant is active, and switching variants re-resolves to the other
        // factory.
        var dark = new ResourceDictionary();
        ((IThemeVariantProvider)dark).Key = ThemeVariant.Dark;
        dark.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceBrushes.CreateDarkSliderThumbOuterBorderBorderBrush(root));
        dark.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceBrushes.CreateDarkSliderThumbInnerBorderBorderBrush(root));
        dark.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceBrushes.CreateDarkSliderThumbCoreBorderBrush(root));
        dark.AddDeferred("BalanceSliderTrackBorderBrush", _ => ResourceBrushes.CreateDarkBalanceSliderTrackBorderBrush(root));
        dark.AddDeferred("BalanceSliderTrackBackgroundBrush", _ => ResourceBrushes.CreateDarkBalanceSliderTrackBackgroundBrush(root));
        dark.AddDeferred("BalanceSliderProgressBorderBrush", _ => ResourceBrushes.CreateDarkBalanceSliderProgressBorderBrush(root));
        dark.AddDeferred("BalanceSliderStyleBackgroundBrush", _ => ResourceBrushes.CreateDarkBalanceSliderStyleBackgroundBrush(root));
        dark.AddDeferred("VerticalBalanceSliderStyleBackgroundBrush", _ => ResourceBrushes.CreateDarkVerticalBalanceSliderStyleBackgroundBrush(root));
        dark.AddDeferred("BalanceSliderNotchBrush", _ => ResourceBrushes.CreateDarkBalanceSliderNotchBrush(root));
        dark.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceBrushes.CreateDarkSliderThumbOuterBorderBorderDisabledBrush(root));
        dark.AddDeferred("BalanceSliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceBrushes.CreateDarkBalanceSliderThumbOuterBorderBackgroundDisabledBrush(root));
        dark.AddDeferred("BalanceSliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceBrushes.CreateDarkBalanceSliderThumbInnerBorderBackgroundDisabledBrush(root));
        dark.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceBrushes.CreateDarkSliderThumbInnerBorderBorderDisabledBrush(root));
        dark.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceBrushes.CreateDarkSliderThumbCoreBorderDisabledBrush(root));
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, dark);

        // These values apply to both variants. A 22 x 22 thumb with corner radius 11 (half of 22)
        // draws as a full circle. The 22 height and width match the MinHeight and MinWidth set in
        // the orientation styles below.
        resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
        resources.Add("SliderPreContentMargin", new GridLength(0, GridUnitType.Pixel));
        resources.Add("SliderPostContentMargin", new GridLength(0, GridUnitType.Pixel));
        resources.Add("SliderHorizontalHeight", 22d);
        resources.Add("SliderVerticalWidth", 22d);
        resources.Add("SliderThumbCornerRadius", new CornerRadius(11, 11, 11, 11));
        resources.Add("SliderHorizontalThumbWidth", 22d);
        resources.Add("SliderHorizontalThumbHeight", 22d);
        resources.Add("SliderVerticalThumbWidth", 22d);
        resources.Add("SliderVerticalThumbHeight", 22d);
        // The left and right track buttons share one builder, and the top and bottom buttons share
        // another. Each sub-theme is built only when something first asks for its key.
        resources.AddDeferred("HadoukenSliderLeftRepeatButton", _ => BuildExtendedTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderRightRepeatButton", _ => BuildExtendedTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderTopRepeatButton", _ => BuildPlainTrackButtonTheme());
        resources.AddDeferred("HadoukenSliderBottomRepeatButton", _ => BuildPlainTrackButtonTheme());
        // Only the thumb theme gets serviceProvider, passed straight through to its builder.
        resources.AddDeferred("HadoukenSliderThumbTheme", _ => BuildThumbTheme(serviceProvider));
        root.Resources = resources;

        // Styles
        var toolTipStyle = CreateStyle(Selectors.OfType(null, typeof(ToolTip)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToolTip>((_, _) => BuildValuePopup())));
        root.Styles.Add(toolTipStyle);

        // The theme is registered under its key before it is filled. This works because the
        // dictionary holds this same object, so the setters and children added later are visible
        // through the key.
        var theme = new ControlTheme { TargetType = typeof(BalanceSlider) };
        // The markup names this theme HadoukenLikeSlider.
        resources.Add("HadoukenLikeSlider", theme);
        // None of these keys (SliderTrackFill and the others) is added in this method, so they
        // must resolve from resources further up the tree.
        theme.Setters.Add(DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderTrackFill"));
        theme.Setters.Add(DynamicSetter(serviceProvider, TemplatedControl.BorderThicknessProperty, "SliderBorderThemeThickness"));
        theme.Setters.Add(DynamicSetter(serviceProvider, TemplatedControl.ForegroundProperty, "SliderTrackValueFill"));

        // Horizontal sliders get a minimum size of 100 x 22. Their template is built per instance
        // by BuildHorizontalTemplate, which also receives the slider.
        theme.Children.Add(CreateStyle(PseudoClass(":horizontal"),
            new Setter(Layoutable.MinWidthProperty, 100d),
            new Setter(Layoutable.MinHeightProperty, 22d),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<BalanceSlider>((slider, nameScope) => BuildHorizontalTemplate(slider, nameScope)))));

        // Vertical sliders swap the minimums to 22 x 100. Their template comes from
        // TemplateBuilder, with nameScope wrapped so that named parts register in this template's
        // scope.
        theme.Children.Add(CreateStyle(PseudoClass(":vertical"),
            new Setter(Layoutable.MinWidthProperty, 22d),
            new Setter(Layoutable.MinHeightProperty, 100d),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<BalanceSlider>((_, nameScope) => (Control)TemplateBuilder.BuildTemplate(new NameScopeServiceProvider(nameScope))))));

        // Each tick bar is shown for its own side or for Outside. For example,
        // TickPlacement.TopLeft shows LeftTickBar and TopTickBar, BottomRight shows BottomTickBar
        // and RightTickBar, and Outside matches all four styles. Any other placement matches none
        // of these styles.
        theme.Children.Add(CreateStyle(TickBarSelector("LeftTickBar", TickPlacement.TopLeft, TickPlacement.Outside),
            new Setter(Visual.IsVisibleProperty, true)));
        theme.Children.Add(CreateStyle(TickBarSelector("TopTickBar", TickPlacement.TopLeft, TickPlacement.Outside),
            new Setter(Visual.IsVisibleProperty, true)));
        theme.Children.Add(CreateStyle(TickBarSelector("BottomTickBar", TickPlacement.BottomRight, TickPlacement.Outside),
            new Setter(Visual.IsVisibleProperty, true)));
        theme.Children.Add(CreateStyle(TickBarSelector("RightTickBar", TickPlacement.BottomRight, TickPlacement.Outside),
            new Setter(Visual.IsVisibleProperty, true)));

        // The thumb's ToolTip content is bound through TemplateBinding to the slider's
        // TipProperty. A ShowDelay of 0 opens it immediately on hover, above the thumb and offset
        // upward by one unit.
        theme.Children.Add(CreateStyle(TemplatePart(typeof(Thumb), "thumb"),
            new Setter(ToolTip.TipProperty, new TemplateBinding(TipProperty)),
            new Setter(ToolTip.PlacementProperty, PlacementMode.Top),
            new Setter(ToolTip.VerticalOffsetProperty, -1d),
            new Setter(ToolTip.ShowDelayProperty, 0)));

        // A disabled slider keeps its layout but fades its ProgressBar and PART_Notch grids to 40%
        // opacity.
        var disabled = CreateStyle(PseudoClass(":disabled"));
        disabled.Children.Add(CreateStyle(TemplatePart(typeof(Grid), "ProgressBar"), new Setter(Visual.OpacityProperty, 0.4)));
        disabled.Children.Add(CreateStyle(TemplatePart(typeof(Grid), "PART_Notch"), new Setter(Visual.OpacityProperty, 0.4)));
        theme.Children.Add(disabled);

        // While the pointer is over the slider, each listed template part takes its brush from a
        // dynamic key, so the brushes follow theme changes.
        var pointerOver = CreateStyle(PseudoClass(":pointerover"));
        pointerOver.Children.Add(CreateStyle(TemplatePart(typeof(Grid), "SliderContainer"),
            DynamicSetter(serviceProvider, Panel.BackgroundProperty, "SliderContainerBackgroundDisabled")));
        pointerOver.Children.Add(CreateStyle(TemplatePart(typeof(RepeatButton), "PART_IncreaseButton"),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderTrackFillPointerOver")));
        pointerOver.Children.Add(CreateStyle(TemplatePart(typeof(Thumb)),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderThumbBackgroundPointerOver")));
        pointerOver.Children.Add(CreateStyle(TemplatePart(typeof(Grid), "SliderContainer"),
            DynamicSetter(serviceProvider, Panel.BackgroundProperty, "SliderContainerBackgroundPointerOver")));
        pointerOver.Children.Add(CreateStyle(TemplatePart(typeof(RepeatButton), "PART_DecreaseButton"),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderTrackValueFillPointerOver")));
        theme.Children.Add(pointerOver);

        // While the slider is pressed, the container, both track buttons and the thumb switch to
        // their pressed brushes.
        var pressed = CreateStyle(PseudoClass(":pressed"));
        pressed.Children.Add(CreateStyle(TemplatePart(typeof(Grid), "SliderContainer"),
            DynamicSetter(serviceProvider, Panel.BackgroundProperty, "SliderContainerBackgroundPressed")));
        pressed.Children.Add(CreateStyle(TemplatePart(typeof(RepeatButton), "PART_DecreaseButton"),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderTrackValueFillPressed")));
        pressed.Children.Add(CreateStyle(TemplatePart(typeof(RepeatButton), "PART_IncreaseButton"),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderTrackFillPressed")));
        pressed.Children.Add(CreateStyle(TemplatePart(typeof(Thumb)),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SliderThumbBackgroundPressed")));
        theme.Children.Add(pressed);

        // In the error state, the slider's Foreground and the thumb's Background both use the same
        // error brush key.
        var error = CreateStyle(PseudoClass(":error"),
            DynamicSetter(serviceProvider, TemplatedControl.ForegroundProperty, "SystemControlErrorTextForegroundBrush"));
        error.Children.Add(CreateStyle(TemplatePart(typeof(Thumb)),
            DynamicSetter(serviceProvider, TemplatedControl.BackgroundProperty, "SystemControlErrorTextForegroundBrush")));
        theme.Children.Add(error);

        // Sets Theme on every BalanceSlider within root's style scope, which includes root itself.
        // This is the step that attaches the ControlTheme built above.
        var balanceSliderStyle = CreateStyle(Selectors.OfType(null, typeof(BalanceSlider)),
            new Setter(StyledElement.ThemeProperty, theme));
        root.Styles.Add(balanceSliderStyle);

        ((ISupportInitialize)root).EndInit();
    }

    /// <summary>
    /// Accepts zero setters, which is how the disabled, pointerover and pressed styles are created
    /// as empty containers whose nested Children do the work.
    /// </summary>
    private static Style CreateStyle(Selector selector, params SetterBase[] setters)
    {
        var style = new Style { Selector = selector };
        foreach (var setter in setters)
        {
            style.Setters.Add(setter);
        }

        return style;
    }

    /// <summary>
    /// ProvideValue is given the shared serviceProvider, and the resulting value stays tied to
    /// resourceKey, so the property updates when that resource or the theme variant changes.
    /// </summary>
    private static Setter DynamicSetter(IServiceProvider serviceProvider, AvaloniaProperty property, string resourceKey) =>
        new Setter(property, new DynamicResourceExtension(resourceKey).ProvideValue(serviceProvider));

    /// <summary>
    /// Builds a selector relative to the styled control. For example, ":disabled" becomes
    /// "^:disabled" and matches only while that pseudo-class is set.
    /// </summary>
    private static Selector PseudoClass(string pseudoClass) =>
        Selectors.Nesting(null).Class(pseudoClass);

    /// <summary>
    /// For example, (typeof(Thumb), "thumb") gives "^ /template/ Thumb#thumb". With a null name it
    /// matches every Thumb in the control's template.
    /// </summary>
    private static Selector TemplatePart(Type type, string? name = null)
    {
        var selector = Selectors.Nesting(null).Template().OfType(type);
        return name is null ? selector : selector.Name(name);
    }

    /// <summary>
    /// Matches the named TickBar in the template when TickPlacement equals either value. For
    /// example, ("TopTickBar", TopLeft, Outside) matches for TopLeft or Outside but not for
    /// BottomRight.
    /// </summary>
    private static Selector TickBarSelector(string name, TickPlacement first, TickPlacement second) =>
        Selectors.Or(new List<Selector>
        {
            Selectors.Nesting(null).PropertyEquals(Slider.TickPlacementProperty, first).Template().OfType(typeof(TickBar)).Name(name),
            Selectors.Nesting(null).PropertyEquals(Slider.TickPlacementProperty, second).Template().OfType(typeof(TickBar)).Name(name)
        });
}
