/*
 * ListItem is a 32-unit-high list row showing text, optionally alongside an icon, image or colour
 * swatch, with in-place renaming and a "more" flyout. Property changes go through
 * OnPropertyChanged, which keeps the pseudo-classes and the text margin current and starts or ends
 * edit mode. OnApplyTemplate finds the named template parts and wires the text box's Escape and
 * focus-loss handlers plus the more-button tap. While IsEditing is true, edits live only in
 * PART_TextBox until focus loss or deselection copies them into Text. A right-button release or a
 * tap on PART_More opens the flyout through ShowMore.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Svg;
using Avalonia.VisualTree;
using BELDATIX.Controls.Colors;
using TextBox = BELDATIX.Controls.Text.TextBox;

namespace BELDATIX.Controls.Collection
{
    [PseudoClasses(":selected", ":showmore")]
    public partial class ListItem : UserControl, ISelectable
    {
        public static readonly StyledProperty<string> IconPathProperty =
            AvaloniaProperty.Register<ListItem, string>(nameof(IconPath));

        public static readonly StyledProperty<string> IconSourceProperty =
            AvaloniaProperty.Register<ListItem, string>(nameof(IconSource));

        public static readonly StyledProperty<IImage?> ImageSourceProperty =
            AvaloniaProperty.Register<ListItem, IImage?>(nameof(ImageSource));

        public static readonly StyledProperty<ColorItem?> ColorProperty =
            AvaloniaProperty.Register<ListItem, ColorItem?>(nameof(Color), new ColorItem(ColorType.Solid, null));

        /// <summary>
        /// Two-way by default, so a text committed from the edit box flows back to a bound source
        /// without an explicit binding mode.
        /// </summary>
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<ListItem, string?>(nameof(Text), defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true);

        public static readonly StyledProperty<bool> ShowIconProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(ShowIcon));

        public static readonly StyledProperty<bool> ShowNotificationProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(ShowNotification));

        public static readonly StyledProperty<bool> IsFavoriteProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(IsFavorite));

        public static readonly StyledProperty<bool> ShowImageProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(ShowImage));

        public static readonly StyledProperty<bool> ShowSwatchProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(ShowSwatch));

        public static readonly StyledProperty<bool> ShowActionButtonProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(ShowActionButton));

        public static readonly StyledProperty<bool> IsSelectedProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(IsSelected));

        /// <summary>
        /// Two-way so a bound source can start or end editing and also observe when the control
        /// ends it itself.
        /// </summary>
        public static readonly StyledProperty<bool> IsEditingProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(IsEditing), defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<bool> AllowEditingProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(AllowEditing), defaultBindingMode: BindingMode.TwoWay);

        public static readonly StyledProperty<bool> HoverShowMoreProperty =
            AvaloniaProperty.Register<ListItem, bool>(nameof(HoverShowMore));

        /// <summary>
        /// Backing field for the direct property below; change it only through
        /// IsActionButtonChecked so SetAndRaise raises change notification and OnPropertyChanged
        /// updates the pseudo-classes.
        /// </summary>
        private bool _isActionButtonChecked;

        public static readonly DirectProperty<ListItem, bool> IsActionButtonCheckedProperty =
            AvaloniaProperty.RegisterDirect<ListItem, bool>(
                nameof(IsActionButtonChecked),
                o => o.IsActionButtonChecked,
                (o, v) => o.IsActionButtonChecked = v,
                defaultBindingMode: BindingMode.TwoWay,
                enableDataValidation: true);

        public static readonly StyledProperty<SwatchGradientMode> GradientModeProperty =
            AvaloniaProperty.Register<Swatch, SwatchGradientMode>(nameof(GradientMode), SwatchGradientMode.Gradient);

        /// <summary>
        /// Template parts stay null until OnApplyTemplate runs, and remain null if the template
        /// lacks them, so every use is null-checked.
        /// </summary>
        private TextBlock? _PART_TextContent;
        private TextBox? _PART_TextBox;
        private Grid? _PART_More;

        public string IconPath
        {
            get => GetValue(IconPathProperty);
            set => SetValue(IconPathProperty, value);
        }

        public string IconSource
        {
            get => GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public IImage? ImageSource
        {
            get => GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ColorItem? Color
        {
            get => GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public string? Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool ShowIcon
        {
            get => GetValue(ShowIconProperty);
            set => SetValue(ShowIconProperty, value);
        }

        public bool ShowNotification
        {
            get => GetValue(ShowNotificationProperty);
            set => SetValue(ShowNotificationProperty, value);
        }

        public bool IsFavorite
        {
            get => GetValue(IsFavoriteProperty);
            set => SetValue(IsFavoriteProperty, value);
        }

        public bool ShowImage
        {
            get => GetValue(ShowImageProperty);
            set => SetValue(ShowImageProperty, value);
        }

        public bool ShowSwatch
        {
            get => GetValue(ShowSwatchProperty);
            set => SetValue(ShowSwatchProperty, value);
        }

        public bool ShowActionButton
        {
            get => GetValue(ShowActionButtonProperty);
            set => SetValue(ShowActionButtonProperty, value);
        }

        public bool IsSelected
        {
            get => GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsEditing
        {
            get => GetValue(IsEditingProperty);
            set => SetValue(IsEditingProperty, value);
        }

        public bool AllowEditing
        {
            get => GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public bool HoverShowMore
        {
            get => GetValue(HoverShowMoreProperty);
            set => SetValue(HoverShowMoreProperty, value);
        }

        public bool IsActionButtonChecked
        {
            get => _isActionButtonChecked;
            set => SetAndRaise(IsActionButtonCheckedProperty, ref _isActionButtonChecked, value);
        }

        public SwatchGradientMode GradientMode
        {
            get => GetValue(GradientModeProperty);
            set => SetValue(GradientModeProperty, value);
        }

        /// <summary>
        /// Setting both the minimum and maximum height defaults to 32 fixes every row at 32 units
        /// unless an instance or style overrides them.
        /// </summary>
        static ListItem()
        {
            MinHeightProperty.OverrideDefaultValue<ListItem>(32.0);
            MaxHeightProperty.OverrideDefaultValue<ListItem>(32.0);
        }

        /// <summary>
        /// Pseudo-classes are set once here because OnPropertyChanged only updates them when a
        /// property actually changes, which the defaults never do.
        /// </summary>
        public ListItem()
        {
            InitializeComponent();
            UpdatePseudoClasses();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == IsSelectedProperty ||
                change.Property == IsActionButtonCheckedProperty ||
                change.Property == HoverShowMoreProperty ||
                change.Property == IsEditingProperty)
            {
                UpdatePseudoClasses();

                // Deselecting a row mid-edit commits the text box contents, trimmed; unlike the
                // focus-loss path, this assigns even an empty result.
                if (change.Property == IsSelectedProperty
                    && !IsSelected
                    && IsEditing)
                {
                    if (_PART_TextBox is not null) Text = _PART_TextBox.Text?.Trim();
                    IsEditing = false;
                }
            }

            // Entering edit mode reloads the box from Text, discarding leftovers. For example,
            // with Text "Alpha", typing "Beta" and pressing Escape leaves Text as "Alpha", and the
            // next edit shows "Alpha" again.
            if (change.Property == IsEditingProperty && IsEditing
                                                     && _PART_TextBox is not null)
            {
                _PART_TextBox.Text = Text;
            }

            // These properties decide whether the text is the row's only content, which controls
            // its margin.
            if (change.Property == ShowImageProperty ||
                change.Property == ShowIconProperty ||
                change.Property == ShowSwatchProperty ||
                change.Property == TextProperty)
            {
                UpdateLayout();
            }
        }

        /// <summary>
        /// Handlers are attached to the parts found by this call, so each applied template gets its
        /// own subscriptions.
        /// </summary>
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            _PART_TextContent = e.NameScope.Find<TextBlock>("PART_TextContent");
            _PART_TextBox = e.NameScope.Find<TextBox>("PART_TextBox");
            _PART_More = e.NameScope.Find<Grid>("PART_More");

            // Runs now because changes made before the template existed returned early while
            // PART_TextContent was still null.
            UpdateLayout();

            if (_PART_TextBox is not null)
            {
                _PART_TextBox.Text = Text;

                // Escape only clears IsEditing without touching Text; the later LostFocus handler
                // then sees IsEditing false and returns, so the typed text is dropped.
                _PART_TextBox.PreKeyUp += (s, a) =>
                {
                    if (a.Key == Key.Escape)
                    {
                        IsEditing = false;
                    }
                };

                // Focus loss commits the trimmed text only when it is non-empty. For example, "  "
                // trims to "" and is ignored, keeping the old Text, but edit mode still ends.
                _PART_TextBox.LostFocus += (s, b) =>
                {
                    if (!IsEditing)
                        return;

                    var newText = _PART_TextBox.Text?.Trim();

                    if (!string.IsNullOrEmpty(newText))
                    {
                        Text = newText;
                    }

                    IsEditing = false;
                };
            }

            if (_PART_More is not null)
            {
                // Tapping the more-button opens the flyout anchored at the button itself.
                _PART_More.Tapped += (s, c) =>
                {
                    ShowMore(_PART_More);
                };
            }
        }

        /// <summary>
        /// Gives the text an 8-unit horizontal margin only when it is non-empty and no icon, image
        /// or swatch is shown. For example, Text "Docs" with all three flags off gets 8,0; turning
        /// ShowIcon on resets it to 0.
        /// </summary>
        private void UpdateLayout()
        {
            if (_PART_TextContent == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(Text) && !ShowIcon && !ShowImage && !ShowSwatch)
            {
                _PART_TextContent.Margin = new Thickness(8, 0);
            }
            else
            {
                _PART_TextContent.Margin = new Thickness(0);
            }
        }

        /// <summary>
        /// The :showmore class is set only while HoverShowMore is on and no edit is in progress.
        /// </summary>
        private void UpdatePseudoClasses()
        {
            PseudoClasses.Set(":selected", IsSelected);
            PseudoClasses.Set(":actionButtonChecked", IsActionButtonChecked);
            PseudoClasses.Set(":showmore", (HoverShowMore && !IsEditing));
        }

        /// <summary>
        /// Starts editing only when AllowEditing is true; the IsEditing check skips setting a value
        /// that is already true.
        /// </summary>
        private void ListItem_DoubleTapped(object? sender, TappedEventArgs e)
        {
            if (AllowEditing && !IsEditing)
            {
                IsEditing = true;
            }
        }

        /// <summary>
        /// A right-button release opens the more flyout anchored at the whole row, but only when
        /// HoverShowMore is enabled.
        /// </summary>
        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);

            var properties = e.GetCurrentPoint(this).Properties;

            if (HoverShowMore && properties.PointerUpdateKind == PointerUpdateKind.RightButtonReleased)
            {
                ShowMore(this);
            }
        }

        /// <summary>
        /// A flyout attached to the ListItem itself takes precedence and is copied onto PART_More.
        /// PART_More's attached flyout is then used, so one defined only on PART_More is the
        /// fallback. If neither exists, nothing opens, and the anchor only decides placement.
        /// </summary>
        public void ShowMore(Control anchor)
        {
            Avalonia.Controls.Primitives.FlyoutBase flyout = FlyoutBase.GetAttachedFlyout(this);

            if (flyout is not null)
            {
                FlyoutBase.SetAttachedFlyout(_PART_More, flyout);
            }

            flyout = FlyoutBase.GetAttachedFlyout(_PART_More);

            if (flyout is null)
                return;

            if (flyout is MenuFlyout menu)
            {
                flyout.ShowAt(anchor);
            }
            else
            {
                flyout.ShowAt(anchor);
            }
        }
    }
}
