using System;
using Avalonia;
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

public class SpatialVUSliderAutomationPeer : SliderAutomationPeer
{
    public SpatialVUSliderAutomationPeer(SpatialVUSlider owner) : base(owner)
    {
    }

    protected override string GetClassNameCore()
    {
        // This is the class name reported to UI automation clients, so it differs from the CLR
        // type name.
        return "VUSlider";
    }
}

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
    private void InitializeLayout()
    {
        // Batching the resource and style changes between BeginInit and EndInit lets them take
        // effect together, not one by one.
        BeginInit();

        UseLayoutRounding = false;
        Resources = CreateResources();

        // This style sits in the slider's own Styles, so it reaches only tooltips inside this
        // control, including the one on the handle.
        Styles.Add(new Style(x => x.OfType<ToolTip>())
        {
            Setters = { new Setter(TemplateProperty, CreateTemplate(XamlClosure_71.Build_39)) }
        });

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

        Styles.Add(new Style(x => x.OfType<SpatialVUSlider>())
        {
            Setters = { new Setter(ThemeProperty, CreateControlTheme()) }
        });

        EndInit();

        // The name scope is set only after EndInit, and it is completed straight away, so no names
        // can be registered in it later.
        var nameScope = new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    private static ResourceDictionary CreateResources()
    {
        var resources = new ResourceDictionary();

        var light = new ResourceDictionary();
        ((IThemeVariantProvider)light).Key = ThemeVariant.Light;
        // AddDeferred runs each builder only on the first lookup of its key, so unused brushes are
        // never created.
        light.AddDeferred("SliderThumbOuterBorderBorderBrush", XamlClosure_71.Build_1);
        light.AddDeferred("SliderThumbInnerBorderBorderBrush", XamlClosure_71.Build_2);
        light.AddDeferred("SliderThumbCoreBorderBrush", XamlClosure_71.Build_3);
        light.AddDeferred("SliderTrackBorderBrush", XamlClosure_71.Build_4);
        light.AddDeferred("SliderTrackBackgroundBrush", XamlClosure_71.Build_5);
        light.AddDeferred("SliderProgressBorderBrush", XamlClosure_71.Build_6);
        light.AddDeferred("SliderStyleBackgroundBrush", XamlClosure_71.Build_7);
        light.AddDeferred("VerticalSliderStyleBackgroundBrush", XamlClosure_71.Build_8);
        light.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", XamlClosure_71.Build_9);
        light.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", XamlClosure_71.Build_10);
        light.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", XamlClosure_71.Build_11);
        light.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", XamlClosure_71.Build_12);
        light.AddDeferred("SliderThumbCoreBorderDisabledBrush", XamlClosure_71.Build_13);
        light.AddDeferred("SliderGainLabelForeground", XamlClosure_71.Build_14);
        resources.ThemeDictionaries.Add(ThemeVariant.Light, light);

        var dark = new ResourceDictionary();
        ((IThemeVariantProvider)dark).Key = ThemeVariant.Dark;
        // The dark set must use the same keys as the light set, or a Dynamic lookup falls back
        // elsewhere when the theme flips.
        dark.AddDeferred("SliderThumbOuterBorderBorderBrush", XamlClosure_71.Build_15);
        dark.AddDeferred("SliderThumbInnerBorderBorderBrush", XamlClosure_71.Build_16);
        dark.AddDeferred("SliderThumbCoreBorderBrush", XamlClosure_71.Build_17);
        dark.AddDeferred("SliderTrackBorderBrush", XamlClosure_71.Build_18);
        dark.AddDeferred("SliderTrackBackgroundBrush", XamlClosure_71.Build_19);
        dark.AddDeferred("SliderProgressBorderBrush", XamlClosure_71.Build_20);
        dark.AddDeferred("SliderStyleBackgroundBrush", XamlClosure_71.Build_21);
        dark.AddDeferred("VerticalSliderStyleBackgroundBrush", XamlClosure_71.Build_22);
        dark.AddDeferred("SliderThumbOuterBorderBorderDisabledBrush", XamlClosure_71.Build_23);
        dark.AddDeferred("SliderThumbOuterBorderBackgroundDisabledBrush", XamlClosure_71.Build_24);
        dark.AddDeferred("SliderThumbInnerBorderBackgroundDisabledBrush", XamlClosure_71.Build_25);
        dark.AddDeferred("SliderThumbInnerBorderBordeDisabledrBrush", XamlClosure_71.Build_26);
        dark.AddDeferred("SliderThumbCoreBorderDisabledBrush", XamlClosure_71.Build_27);
        dark.AddDeferred("SliderGainLabelForeground", XamlClosure_71.Build_28);
        resources.ThemeDictionaries.Add(ThemeVariant.Dark, dark);

        resources.Add("SliderTopHeaderMargin", new Thickness(0, 0, 0, 4));
        // A zero-pixel GridLength collapses the pre- and post-content columns or rows in the
        // template.
        resources.Add(SpatialVUSliderPrivateSettings.SliderPreContentMargin, new GridLength(0, GridUnitType.Pixel));
        resources.Add(SpatialVUSliderPrivateSettings.SliderPostContentMargin, new GridLength(0, GridUnitType.Pixel));
        resources.Add("SliderHorizontalHeight", 22d);
        resources.Add("SliderVerticalWidth", 22d);
        // A radius of 11 is half the 22-unit thumb width and height, so the thumb draws as a
        // circle. Change the radius with the size.
        resources.Add("SliderThumbCornerRadius", new CornerRadius(11, 11, 11, 11));
        resources.Add("SliderHorizontalThumbWidth", 22d);
        resources.Add("SliderHorizontalThumbHeight", 22d);
        resources.Add("SliderVerticalThumbWidth", 22d);
        resources.Add("SliderVerticalThumbHeight", 22d);

        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderLeftRepeatButton, XamlClosure_71.Build_29);
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderRightRepeatButton, XamlClosure_71.Build_31);
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderTopRepeatButton, XamlClosure_71.Build_33);
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderBottomRepeatButton, XamlClosure_71.Build_35);
        resources.AddDeferred(SpatialVUSliderPrivateSettings.HadoukenSliderThumbTheme, XamlClosure_71.Build_37);

        return resources;
    }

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

        // Only the vertical pseudo-class swaps in a separate template, with minimum sizes of 68 by
        // 100.
        theme.Children.Add(new Style(x => x.Nesting().Class(":vertical"))
        {
            Setters =
            {
                new Setter(MinWidthProperty, 68d),
                new Setter(MinHeightProperty, 100d),
                new Setter(TemplateProperty, CreateTemplate(XamlClosure_71.Build_40)),
            }
        });

        // With TopLeft placement only the left and top bars are shown. With Outside, the second
        // selector branch shows all four.
        theme.Children.Add(CreateTickBarStyle("LeftTickBar", TickPlacement.TopLeft));
        theme.Children.Add(CreateTickBarStyle("TopTickBar", TickPlacement.TopLeft));
        theme.Children.Add(CreateTickBarStyle("BottomTickBar", TickPlacement.BottomRight));
        theme.Children.Add(CreateTickBarStyle("RightTickBar", TickPlacement.BottomRight));

        // The handle tooltip shows the slider's Tip value above the thumb. It sits 1 unit higher
        // and appears with no delay while the user drags.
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

        // The track progress and notches fade to 40% opacity when disabled. The handle and the
        // rest of the control keep their own look.
        theme.Children.Add(new Style(x => x.Nesting().Class(":disabled"))
        {
            Children =
            {
                CreatePartStyle<Grid>("ProgressBar", OpacityProperty, 0.4),
                CreatePartStyle<Grid>("PART_Notch", OpacityProperty, 0.4),
            }
        });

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

        // The error state recolours both the foreground and the thumb with the same system error
        // brush.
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
    /// A bar becomes visible only when TickPlacement matches its side or is Outside. Otherwise it
    /// keeps whatever the template sets.
    /// </summary>
    private static Style CreateTickBarStyle(string name, TickPlacement placement) =>
        new(x => Selectors.Or(
            x.Nesting().PropertyEquals(TickPlacementProperty, placement).Template().OfType<TickBar>().Name(name),
            x.Nesting().PropertyEquals(TickPlacementProperty, TickPlacement.Outside).Template().OfType<TickBar>().Name(name)))
        {
            Setters = { new Setter(IsVisibleProperty, true) }
        };

    /// <summary>
    /// A null name means the style matches every control of type T in the template. Otherwise it
    /// matches only the part with that name.
    /// </summary>
    private static Style CreatePartStyle<T>(string? name, AvaloniaProperty property, object value) where T : Control =>
        new(x => name is null
            ? x.Nesting().Template().OfType<T>()
            : x.Nesting().Template().OfType<T>().Name(name))
        {
            Setters = { new Setter(property, value) }
        };

    /// <summary>
    /// The builder delegate becomes the template content and runs once for each templated control,
    /// so each slider gets its own visual tree.
    /// </summary>
    private static ControlTemplate CreateTemplate(Func<IServiceProvider, object> build) =>
        new() { Content = build };

    /// <summary>
    /// Dynamic lookups resolve at runtime and update when the theme variant or the resource
    /// changes. A key that is never defined leaves the property unset.
    /// </summary>
    private static DynamicResourceExtension Dynamic(string key) => new(key);
}
