using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Internals;

namespace BELDATIX.Controls.Sliders
{
    /// <summary>
    /// The properties the slider's theme and templates bind to, and the constructor that applies
    /// the resources, styles and theme built by PopulateStyles.
    /// </summary>
    public partial class Slider
    {
        public static readonly StyledProperty<string?> TipProperty =
            AvaloniaProperty.Register<Slider, string?>(nameof(Tip));

        public static readonly StyledProperty<Color> AccentColorProperty =
            AvaloniaProperty.Register<Slider, Color>(nameof(AccentColor));

        /// <summary>
        /// Defaults to true, so the system accent is used unless a caller turns it off.
        /// </summary>
        public static readonly StyledProperty<bool> UseSystemAccentColorProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(UseSystemAccentColor), true);

        /// <summary>
        /// Defaults to true, so track progress is shown unless turned off.
        /// </summary>
        public static readonly StyledProperty<bool> ShowTrackProgressProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(ShowTrackProgress), true);

        public static readonly StyledProperty<bool> IsSnapToValuesEnabledProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(IsSnapToValuesEnabled));

        public static readonly StyledProperty<IBrush?> PointerOverBackgroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(PointerOverBackground));

        public static readonly StyledProperty<IBrush?> PointerOverForegroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(PointerOverForeground));

        public static readonly StyledProperty<IBrush?> PressedBackgroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(PressedBackground));

        public static readonly StyledProperty<IBrush?> PressedForegroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(PressedForeground));

        public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(DisabledBackground));

        public static readonly StyledProperty<IBrush?> DisabledForegroundProperty =
            AvaloniaProperty.Register<Slider, IBrush?>(nameof(DisabledForeground));

        public static readonly StyledProperty<bool> IsThumbClipperCircleRequiredProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(IsThumbClipperCircleRequired));

        public static readonly StyledProperty<bool> IsThumbClipperRoundedSegmentRequiredProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(IsThumbClipperRoundedSegmentRequired));

        /// <summary>
        /// Defaults to false, so the wheel leaves the value alone unless this is enabled.
        /// </summary>
        public static readonly StyledProperty<bool> IsMouseWheelEnabledProperty =
            AvaloniaProperty.Register<Slider, bool>(nameof(IsMouseWheelEnabled));

        public Slider()
        {
            // This runs in every constructor, before an object initializer or XAML sets any
            // property, so each instance has its resources, styles and theme before caller values
            // are applied.
            PopulateStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), this);
        }

        public string? Tip
        {
            get => GetValue(TipProperty);
            set => SetValue(TipProperty, value);
        }

        public Color AccentColor
        {
            get => GetValue(AccentColorProperty);
            set => SetValue(AccentColorProperty, value);
        }

        public bool UseSystemAccentColor
        {
            get => GetValue(UseSystemAccentColorProperty);
            set => SetValue(UseSystemAccentColorProperty, value);
        }

        public bool ShowTrackProgress
        {
            get => GetValue(ShowTrackProgressProperty);
            set => SetValue(ShowTrackProgressProperty, value);
        }

        public bool IsSnapToValuesEnabled
        {
            get => GetValue(IsSnapToValuesEnabledProperty);
            set => SetValue(IsSnapToValuesEnabledProperty, value);
        }

        public IBrush? PointerOverBackground
        {
            get => GetValue(PointerOverBackgroundProperty);
            set => SetValue(PointerOverBackgroundProperty, value);
        }

        public IBrush? PointerOverForeground
        {
            get => GetValue(PointerOverForegroundProperty);
            set => SetValue(PointerOverForegroundProperty, value);
        }

        public IBrush? PressedBackground
        {
            get => GetValue(PressedBackgroundProperty);
            set => SetValue(PressedBackgroundProperty, value);
        }

        public IBrush? PressedForeground
        {
            get => GetValue(PressedForegroundProperty);
            set => SetValue(PressedForegroundProperty, value);
        }

        public IBrush? DisabledBackground
        {
            get => GetValue(DisabledBackgroundProperty);
            set => SetValue(DisabledBackgroundProperty, value);
        }

        public IBrush? DisabledForeground
        {
            get => GetValue(DisabledForegroundProperty);
            set => SetValue(DisabledForegroundProperty, value);
        }

        public bool IsThumbClipperCircleRequired
        {
            get => GetValue(IsThumbClipperCircleRequiredProperty);
            set => SetValue(IsThumbClipperCircleRequiredProperty, value);
        }

        public bool IsThumbClipperRoundedSegmentRequired
        {
            get => GetValue(IsThumbClipperRoundedSegmentRequiredProperty);
            set => SetValue(IsThumbClipperRoundedSegmentRequiredProperty, value);
        }

        /// <summary>
        /// When true, turning the mouse wheel over the slider moves it one small change per notch.
        /// </summary>
        public bool IsMouseWheelEnabled
        {
            get => GetValue(IsMouseWheelEnabledProperty);
            set => SetValue(IsMouseWheelEnabledProperty, value);
        }

        protected override void OnPointerWheelChanged(PointerWheelEventArgs e)
        {
            base.OnPointerWheelChanged(e);
            // The base handler runs first. If it or an earlier handler has already handled the
            // event, the value is left alone.
            if (!IsMouseWheelEnabled || e.Handled)
                return;
            // Only the sign of the vertical delta counts, so each event moves the value by one
            // SmallChange whatever its size, a zero delta moves nothing, and horizontal scrolling
            // is ignored. For example, Value 9.5, SmallChange 1, Maximum 10 and Delta.Y 3 give 10.
            Value = Math.Clamp(Value + Math.Sign(e.Delta.Y) * SmallChange, Minimum, Maximum);
            // Marking the event handled keeps ancestors, such as a scroll viewer, from also
            // scrolling on the same wheel turn.
            e.Handled = true;
        }

        /// <summary>
        /// The thumb's tool tip shows its content in a value bubble pointing down at the thumb.
        /// </summary>
        protected static object? BuildToolTipTemplate(IServiceProvider? _) =>
            new TemplateResult<Control>(BuildToolTipTemplate(null!, new NameScope()), new NameScope());

        protected static Control BuildToolTipTemplate(ToolTip _, INameScope __)
        {
            var popup = new ValuePopup();
            popup.SetValue(ValuePopup.ArrowPositionProperty, ArrowPosition.Bottom, BindingPriority.Template);
            // The path "." binds Value to the popup's own DataContext.
            popup.Bind(ValuePopup.ValueProperty, new ReflectionBinding("."));
            return popup;
        }
    }
}
