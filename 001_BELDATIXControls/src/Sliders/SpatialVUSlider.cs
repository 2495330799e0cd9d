/*
 * Builds the slider's whole look in code: resources, styles and a control theme that templates
 * render. InitializeLayout installs a resource dictionary, three styles and an empty name scope on
 * the instance. CreateResources fills light and dark theme dictionaries with lazily built brushes,
 * and adds fixed sizes and repeat-button and thumb themes. CreateControlTheme supplies the
 * vertical template, tick-bar visibility, the thumb tooltip and per-state part styles. Small
 * helpers shorten selector, template and dynamic-resource construction, and the automation peer
 * reports a fixed class name.
 */
using System;
using Avalonia;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Automation.Peers;
using Avalonia.Controls.Automation.Peers;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace BELDATIX.Controls.Sliders;

/// <summary>
/// Keeps all of SliderAutomationPeer's range-value behaviour and changes only the class name
/// reported to automation clients.
/// </summary>
public class SpatialVUSliderAutomationPeer : SliderAutomationPeer
{
    public SpatialVUSliderAutomationPeer(SpatialVUSlider owner) : base(owner)
    {
    }

    protected override string GetClassNameCore()
    {
        // Automation clients see "VUSlider" here rather than the CLR type name.
        return "VUSlider";
    }
}

/// <summary>
/// String constants used as resource keys, so the key written into the dictionary and the key read
/// back by a style are the same literal.
/// </summary>
public class SpatialVUSliderPrivateSettings
{
    public const string SliderPreContentMargin = "SliderPreContentMargin";
    public const string SliderPostContentMargin = "SliderPostContentMargin";
    public const string SliderOuterThumbWidth = "SliderOuterThumbWidth";
    public const string SliderOuterThumbHeight = "SliderOuterThumbHeight";
    public const string SliderContainerBackgroundDisabled = "SliderContainerBackgroundDisabled";
    public const string SliderThumbIndeterminateWidth = "SliderThumbIndeterminateWidth";
    public const string SliderIndeterminateTrackAnimationDuration = "SliderIndeterminateTrackAnimationDuration";
    public const string SliderSmallThumbWidth = "SliderSmallThumbWidth";
    public const string SliderSmallThumbHeight = "SliderSmallThumbHeight";
    public const string HadoukenSliderLeftRepeatButton = "HadoukenSliderLeftRepeatButton";
    public const string HadoukenSliderRightRepeatButton = "HadoukenSliderRightRepeatButton";
    public const string HadoukenSliderTopRepeatButton = "HadoukenSliderTopRepeatButton";
    public const string HadoukenSliderBottomRepeatButton = "HadoukenSliderBottomRepeatButton";
    public const string HadoukenSliderThumbTheme = "HadoukenSliderThumbTheme";
}

public partial class SpatialVUSlider : Slider
{
    /// <summary>
    /// Between BeginInit and EndInit, styling is held back, so resources and styles are applied
    /// together once initialization ends rather than after each addition.
    /// </summary>
    private void InitializeLayout()
    {
        BeginInit();

        // With rounding off, sizes and offsets are not snapped to whole device pixels, so
        // fractional thumb positions render as computed.
        UseLayoutRounding = false;
        // Replaces the whole Resources dictionary, so any resources assigned to this instance
        // before this call are dropped.
        Resources = CreateResources();

        // ToolTip controls styled through this slider get the value-popup template built by
        // ResourceBuilders.BuildValuePopupTemplate.
        Styles.Add(new Style(x => x.OfType<ToolTip>())
        {
            Setters = { new Setter(TemplateProperty, CreateTemplate(ResourceBuilders.BuildValuePopupTemplate)) }
        });

        // Styles presenters with the NotchText class. 0x00FFFFFF has zero alpha, so the background
        // is invisible but non-null, which still makes the label hit-testable.
        Styles.Add(new Style(x => x.OfType<ContentPresenter>().Class("NotchText"))
        {
            Setters =
            {
                new Setter(ContentPresenter.FontFamilyProperty, new FontFamily("Segoe UI")),
                new Setter(ContentPresenter.FontSizeProperty, 10d),
                new Setter(ContentPresenter.FontWeightProperty, FontWeight.SemiBold),
                new Setter(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF)),
                new Setter(ContentPresenter.ForegroundProperty, Dynamic("SliderGainLabelForeground")),
                new Setter(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Right),
            }
        });

        // The theme is set through a style on the control itself, and CreateControlTheme runs on
        // each call, so every instance gets its own ControlTheme object.
        Styles.Add(new Style(x => x.OfType<SpatialVUSlider>())
        {
            Setters = { new Setter(ThemeProperty, CreateControlTheme()) }
        });

        // Closes the init batch opened by BeginInit; an unmatched BeginInit would leave styling
        // suspended.
        EndInit();

        // The scope is completed at once with nothing registered, so names cannot be added to it
        // afterwards; template parts are found through the template's own name scope instead.
        var nameScope = new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// All deferred factories share one root service provider. Each factory ignores the argument it
    /// is handed and runs only when its key is first looked up, so unused brushes are never built.
    /// </summary>
    private static ResourceDictionary CreateResources()
    {
        var services = XamlIlRuntimeHelpers.CreateRootServiceProviderV2();
        var resources = new ResourceDictionary();

        // Setting the variant key on the nested dictionary ties it to ThemeVariant.Light. Dynamic
        // lookups pick the dictionary that matches the active variant and re-resolve when the
        // variant changes.
        var light = new ResourceDictionary();
        ((IThemeVariantProvider)light).Key = ThemeVariant.Light;
        light.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceBuilders.BuildLightSliderThumbOuterBorderBorderBrush(services));
        light.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceBuilders.BuildLightSliderThumbInnerBorderBorderBrush(services));
        light.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceBuilders.BuildLightSliderThumbCoreBorderBrush(services));
        light.AddDeferred("SliderTrackBorderBrush", _ => ResourceBuilders.BuildLightSliderTrackBorderBrush(services));
        light.AddDeferred("SliderTrackBackgroundBrush", _ => ResourceBuilders.BuildLightSliderTrackBackgroundBrush(services));
        light.AddDeferred("SliderProgressBorderBrush", _ => ResourceBuilders.BuildLightSliderProgressBorderBrush(services));
        light.AddDeferred("SliderStyleBackgroundBrush", _ => ResourceBuilders.BuildLightSliderStyleBackgroundBrush(services));
        light.AddDeferred("VerticalSliderStyleBackgroundBrush", _ => ResourceBuilders.BuildLightVerticalSliderStyleBackgroundBrush(services));
        light.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceBuilders.BuildLightSliderThumbOuterBorderBorderDisabledBrush(services));
        light.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceBuilders.BuildLightSliderThumbOuterBorderBackgroundDisabledBrush(services));
        light.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceBuilders.BuildLightSliderThumbInnerBorderBackgroundDisabledBrush(services));
        light.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceBuilders.BuildLightSliderThumbInnerBorderBorderDisabledBrush(services));
        light.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceBuilders.BuildLightSliderThumbCoreBorderDisabledBrush(services));
        light.AddDeferred("SliderGainLabelForeground", _ => ResourceBuilders.BuildLightSliderGainLabelForeground(services));
        resources.ThemeDictionaries.Add(ThemeVariant.Light, light);

        // The dark dictionary repeats the light one's keys exactly, so switching variant swaps
        // each value. A key present in only one variant resolves only under that variant.
        var dark = new ResourceDictionary();
        ((IThemeVariantProvider)dark).Key = ThemeVariant.Dark;
        dark.AddDeferred("SliderThumbOuterBorderBorderBrush", _ => ResourceBuilders.BuildDarkSliderThumbOuterBorderBorderBrush(services));
        dark.AddDeferred("SliderThumbInnerBorderBorderBrush", _ => ResourceBuilders.BuildDarkSliderThumbInnerBorderBorderBrush(services));
        dark.AddDeferred("SliderThumbCoreBorderBrush", _ => ResourceBuilders.BuildDarkSliderThumbCoreBorderBrush(services));
        dark.AddDeferred("SliderTrackBorderBrush", _ => ResourceBuilders.BuildDarkSliderTrackBorderBrush(services));
        dark.AddDeferred("SliderTrackBackgroundBrush", _ => ResourceBuilders.BuildDarkSliderTrackBackgroundBrush(services));
        dark.AddDeferred("SliderProgressBorderBrush", _ => ResourceBuilders.BuildDarkSliderProgressBorderBrush(services));
        dark.AddDeferred("SliderStyleBackgroundBrush", _ => ResourceBuilders.BuildDarkSliderStyleBackgroundBrush(services));
        dark.AddDeferred("VerticalSliderStyleBackgroundBrush", _ => ResourceBuilders.BuildDarkVerticalSliderStyleBackgroundBrush(services));
        dark.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", _ => ResourceBuilders.BuildDarkSliderThumbOuterBorderBorderDisabledBrush(services));
        dark.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", _ => ResourceBuilders.BuildDarkSliderThumbOuterBorderBackgroundDisabledBrush(services));
        dark.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", _ => ResourceBuilders.BuildDarkSliderThumbInnerBorderBackgroundDisabledBrush(services));
        dark.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", _ => ResourceBuilders.BuildDarkSliderThumbInnerBorderBorderDisabledBrush(services));
        dark.AddDeferred("SliderThumbCoreBorderDisabledBrush", _ => ResourceBuilders.BuildDarkSliderThumbCoreBorderDisabledBrush(services));
        dark.AddDeferred("SliderGainLabelForeground", _ => ResourceBuilders.BuildDarkSliderGainLabelForeground(services));
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, dark);

        // Entries outside ThemeDictionaries apply under every theme variant.
        resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
        // Zero-pixel grid lengths, so the pre- and post-content columns or rows take no space
        // unless these keys are overridden.
        resources.Add(SpatialVUSliderPrivateSettings.SliderPreContentMargin, new GridLength(0, GridUnitType.Pixel));
        resources.Add(SpatialVUSliderPrivateSettings.SliderPostContentMargin, new GridLength(0, GridUnitType.Pixel));
        // Both track thickness and thumb size are 22, so the thumb fills the track's
        // cross-section.
        resources.Add("SliderHorizontalHeight", 22d);
        resources.Add("SliderVerticalWidth", 22d);
        // A radius of 11 is half the 22-pixel thumb size, which makes the thumb a circle.
        resources.Add("SliderThumbCornerRadius", new CornerRadius(11, 11, 11, 11));
        resources.Add("SliderHorizontalThumbWidth", 22d);
        resources.Add("SliderHorizontalThumbHeight", 22d);
        resources.Add("SliderVerticalThumbWidth", 22d);
        resources.Add("SliderVerticalThumbHeight", 22d);

        // Repeat-button and thumb themes are keyed by the shared constants and built lazily
        // through the same root services as the brushes.
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderLeftRepeatButton, _ => ResourceBuilders.BuildLeftRepeatButtonTheme(services));
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderRightRepeatButton, _ => ResourceBuilders.BuildRightRepeatButtonTheme(services));
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderTopRepeatButton, _ => ResourceBuilders.BuildTopRepeatButtonTheme(services));
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderBottomRepeatButton, _ => ResourceBuilders.BuildBottomRepeatButtonTheme(services));
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderThumbTheme, _ => ResourceBuilders.BuildThumbThemeResource(services));

        return resources;
    }

    /// <summary>
    /// The base setters use dynamic keys that CreateResources does not define, so they resolve
    /// through the normal lookup upward from the control.
    /// </summary>
    private static ControlTheme CreateControlTheme()
    {
        var theme = new ControlTheme(typeof(SpatialVUSlider))
        {
            Setters =
            {
                new Setter(BackgroundProperty, Dynamic("SliderTrackFill")),
                new Setter(BorderThicknessProperty, Dynamic("SliderBorderThemeThickness")),
                new Setter(ForegroundProperty, Dynamic("SliderTrackValueFill")),
            }
        };

        // The template and the 68 by 100 minimum size apply only while the :vertical pseudo-class
        // is active.
        theme.Children.Add(new Style(x => x.Nesting().Class(":vertical"))
        {
            Setters =
            {
                new Setter(MinWidthProperty, 68d),
                new Setter(MinHeightProperty, 100d),
                new Setter(TemplateProperty, new FuncControlTemplate<SpatialVUSlider>(TemplateBuilder.BuildSliderTemplate)),
            }
        });

        // Each named tick bar is made visible when TickPlacement matches its side or is Outside.
        // For example, BottomRight shows BottomTickBar and RightTickBar, Outside shows all four,
        // and any other placement leaves IsVisible to the template.
        theme.Children.Add(CreateTickBarStyle("LeftTickBar", TickPlacement.TopLeft));
        theme.Children.Add(CreateTickBarStyle("TopTickBar", TickPlacement.TopLeft));
        theme.Children.Add(CreateTickBarStyle("BottomTickBar", TickPlacement.BottomRight));
        theme.Children.Add(CreateTickBarStyle("RightTickBar", TickPlacement.BottomRight));

        // The thumb's tooltip content is bound to the slider's TipProperty. It appears above the
        // thumb, shifted by -1, with no show delay, so it shows as soon as the pointer rests on
        // the thumb.
        theme.Children.Add(new Style(x => x.Nesting().Template().OfType<Thumb>().Name("thumb"))
        {
            Setters =
            {
                new Setter(ToolTip.TipProperty, new TemplateBinding(TipProperty)),
                new Setter(ToolTip.PlacementProperty, PlacementMode.Top),
                new Setter(ToolTip.VerticalOffsetProperty, -1d),
                new Setter(ToolTip.ShowDelayProperty, 0),
            }
        });

        // While disabled, the ProgressBar and PART_Notch grids are drawn at 40% opacity.
        theme.Children.Add(new Style(x => x.Nesting().Class(":disabled"))
        {
            Children =
            {
                CreatePartStyle<Grid>("ProgressBar", OpacityProperty, 0.4),
                CreatePartStyle<Grid>("PART_Notch", OpacityProperty, 0.4),
            }
        });

        // A null part name targets every Thumb in the template. SliderContainer gets two
        // background entries here, and the later one, SliderContainerBackgroundPointerOver, wins
        // because later styles of equal priority override earlier ones.
        theme.Children.Add(new Style(x => x.Nesting().Class(":pointerover"))
        {
            Children =
            {
                CreatePartStyle<Grid>("SliderContainer", Panel.BackgroundProperty, Dynamic(SpatialVUSliderPrivateSettings.SliderContainerBackgroundDisabled)),
                CreatePartStyle<RepeatButton>("PART_IncreaseButton", BackgroundProperty, Dynamic("SliderTrackFillPointerOver")),
                CreatePartStyle<Thumb>(null, BackgroundProperty, Dynamic("SliderThumbBackgroundPointerOver")),
                CreatePartStyle<Grid>("SliderContainer", Panel.BackgroundProperty, Dynamic("SliderContainerBackgroundPointerOver")),
                CreatePartStyle<RepeatButton>("PART_DecreaseButton", BackgroundProperty, Dynamic("SliderTrackValueFillPointerOver")),
            }
        });

        // Added after the pointer-over style, so when both states apply, the pressed values win
        // for the parts they share.
        theme.Children.Add(new Style(x => x.Nesting().Class(":pressed"))
        {
            Children =
            {
                CreatePartStyle<Grid>("SliderContainer", Panel.BackgroundProperty, Dynamic("SliderContainerBackgroundPressed")),
                CreatePartStyle<RepeatButton>("PART_DecreaseButton", BackgroundProperty, Dynamic("SliderTrackValueFillPressed")),
                CreatePartStyle<RepeatButton>("PART_IncreaseButton", BackgroundProperty, Dynamic("SliderTrackFillPressed")),
                CreatePartStyle<Thumb>(null, BackgroundProperty, Dynamic("SliderThumbBackgroundPressed")),
            }
        });

        // The :error pseudo-class follows data-validation errors; it recolours the foreground and
        // every Thumb's background with the system error brush.
        theme.Children.Add(new Style(x => x.Nesting().Class(":error"))
        {
            Setters = { new Setter(ForegroundProperty, Dynamic("SystemControlErrorTextForegroundBrush")) },
            Children =
            {
                CreatePartStyle<Thumb>(null, BackgroundProperty, Dynamic("SystemControlErrorTextForegroundBrush")),
            }
        });

        return theme;
    }

    /// <summary>
    /// Selectors.Or joins two selectors for the same named TickBar: one for the given placement and
    /// one for Outside.
    /// </summary>
    private static Style CreateTickBarStyle(string name, TickPlacement placement) =>
        new(x => Selectors.Or(
            x.Nesting().PropertyEquals(TickPlacementProperty, placement).Template().OfType<TickBar>().Name(name),
            x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name(name)))
        {
            Setters = { new Setter(IsVisibleProperty, true) }
        };

    /// <summary>
    /// With a null name, the style matches every templated part of type T; otherwise it matches
    /// only the part with that name.
    /// </summary>
    private static Style CreatePartStyle<T>(string? name, AvaloniaProperty property, object value) where T : Control =>
        new(x => name is null
            ? x.Nesting().Template().OfType<T>()
            : x.Nesting().Template().OfType<T>().Name(name))
        {
            Setters = { new Setter(property, value) }
        };

    /// <summary>
    /// The build delegate becomes the template content, and Avalonia calls it with a service
    /// provider each time it builds a visual tree from the template.
    /// </summary>
    private static ControlTemplate CreateTemplate(Func<IServiceProvider, object> build) =>
        new() { Content = build };

    /// <summary>
    /// Each call makes a new extension. The value is looked up at runtime and follows later
    /// resource changes such as a theme switch.
    /// </summary>
    private static DynamicResourceExtension Dynamic(string key) => new(key);
}
