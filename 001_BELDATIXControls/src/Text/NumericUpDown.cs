/*
 * Extends Avalonia's NumericUpDown with prefix and suffix text and a caller-supplied hook that
 * runs before each spin. The constructor builds its resources and styles in code. Each spin first
 * asks the hook for a new increment, prefix, suffix and format string, applies them, then lets the
 * base class step the value.
 */
using Avalonia;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;


using System;

namespace BELDATIX.Controls.Text;

public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    #region DEPENDENCY_PROPERTIES

    public static readonly StyledProperty<string> PrefixProperty =
        AvaloniaProperty.Register<NumericUpDown, string>(nameof(Prefix));

    public string Prefix
    {
        get { return GetValue(PrefixProperty); }
        set { SetValue(PrefixProperty, value); }
    }

    public static readonly StyledProperty<string> SuffixProperty =
        AvaloniaProperty.Register<NumericUpDown, string>(nameof(Suffix));

    public string Suffix
    {
        get { return GetValue(SuffixProperty); }
        set { SetValue(SuffixProperty, value); }
    }

    #endregion

    #region PreSpin_DP
    public static readonly StyledProperty<
        Func<decimal?, SpinEventArgs, (decimal, string, string, string)>
    > PreSpinProperty = AvaloniaProperty.Register<
        NumericUpDown,
        Func<decimal?, SpinEventArgs, (decimal, string, string, string)>
    >(nameof(PreSpin));

    /// <summary>
    /// Hàm tùy biến trước mỗi lần spin để cập nhật Increment và FormatString.
    /// </summary>
    public Func<decimal?, SpinEventArgs, (decimal increment, string prefix, string suffix, string format)> PreSpin
    {
        get => GetValue(PreSpinProperty);
        set => SetValue(PreSpinProperty, value);
    }
    #endregion
    public NumericUpDown() : base()
    {
        InitializeComponent();
        // Called in the constructor, after InitializeComponent has set Resources, so the keys
        // exist before the control template is applied and looks them up.
        AddBrushResources();
    }

    protected override void OnSpin(SpinEventArgs e)
    {
        // With no hook set, the current Increment, Prefix, Suffix and FormatString stay as they
        // are.
        if (PreSpin != null)
        {
            // Gọi hàm người dùng truyền vào
            var (inc, pre, suf, fmt) = PreSpin(this.Value, e);
            // These are set before base.OnSpin, so this same click already steps by the returned
            // increment; returning 10 makes it add or subtract 10.
            Increment = inc;
            Prefix = pre;
            Suffix = suf;
            FormatString = fmt;
        }

        base.OnSpin(e);
    }

    /// <summary>
    /// Replaces Resources with one dictionary holding light and dark pressed-icon CSS plus spinner
    /// and text-box themes. Adds one style for centered text, disabled foregrounds and focus
    /// borders, with brushes looked up dynamically.
    /// </summary>
    private void InitializeComponent()
    {
        MinHeight = 32;

        var resources = new ResourceDictionary();

        var light = new ResourceDictionary();
        light["RepeatButtonIconCssPressed"] = "\n                        .outlined { stroke: #282828; }\n                        .filled { fill: #282828; }\n                    ";
        resources.ThemeDictionaries[ThemeVariant.Light] = light;

        var dark = new ResourceDictionary();
        dark["RepeatButtonIconCssPressed"] = "\n                        .outlined { stroke: #F9F9F9; }\n                        .filled { fill: #F9F9F9; }\n                    ";
        resources.ThemeDictionaries[ThemeVariant.Dark] = dark;

        resources["NumericUpDownButtonSpinner"] = CreateButtonSpinnerTheme(XamlIlRuntimeHelpers.CreateRootServiceProviderV2());
        resources["NumericUpDownTextBox"] = new ControlTheme(typeof(Avalonia.Controls.TextBox)) { Setters = { new Setter(TemplateProperty, TextBoxTemplate) } };
        Resources = resources;

        var style = new Style(x => x.OfType<NumericUpDown>());
        style.Setters.Add(new Setter(TextAlignmentProperty, TextAlignment.Center));
        style.Setters.Add(new Setter(TemplateProperty, SpinnerTemplate));

        var disabled = new Style(x => x.Nesting().Class(":disabled"));

        var disabledTextBox = new Style(x => x.Nesting().Template().OfType<TextBox>());
        disabledTextBox.Setters.Add(new Setter(TemplatedControl.ForegroundProperty,
            new DynamicResourceExtension("NumericUpDownTextForegroundBrushDisabled")));
        disabled.Children.Add(disabledTextBox);

        var disabledTextBlock = new Style(x => x.Nesting().Template().OfType<TextBlock>());
        disabledTextBlock.Setters.Add(new Setter(TextBlock.ForegroundProperty,
            new DynamicResourceExtension("NumericUpDownTextForegroundBrushDisabled")));
        disabled.Children.Add(disabledTextBlock);

        style.Children.Add(disabled);

        var focusWithin = new Style(x => x.Nesting().Class(":focus-within"));

        var focusBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Border"));
        focusBorder.Setters.Add(new Setter(Border.BorderBrushProperty,
            new DynamicResourceExtension("NumericUpDownTextBoxBorderBrushFocus")));
        focusBorder.Setters.Add(new Setter(Border.BackgroundProperty,
            new DynamicResourceExtension("NumericUpDownTextBoxBackgroundFocus")));
        focusWithin.Children.Add(focusBorder);

        var focusInnerBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_InnerBorder"));
        focusInnerBorder.Setters.Add(new Setter(Border.BorderBrushProperty,
            new DynamicResourceExtension("NumericUpDownTextBoxInnerBorderBrushFocus")));
        focusWithin.Children.Add(focusInnerBorder);

        style.Children.Add(focusWithin);

        Styles.Add(style);
    }
}
