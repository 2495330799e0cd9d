/*
 * Builds, in code, the visual tree that the NumericUpDown uses as its button spinner template. The
 * root is a DataValidationErrors that wraps a Border, and the Border's look is template-bound to
 * the templated control. Inside it, a DockPanel holds a vertical stack of increase and decrease
 * repeat buttons docked on the right, with a content presenter filling the rest. The spinner
 * panel, both buttons and the presenter are registered under PART_ names in the context's name
 * scope, so they can be found by name once the template is applied. The button icons are themed
 * SVGs whose CSS follows a resource.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Primitives.PopupPositioning;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Avalonia.Reactive;
using BELDATIX.Controls.Image;

#pragma warning disable

namespace BELDATIX.Controls.Text {
    public partial class NumericUpDown : Avalonia.Controls.NumericUpDown {
        private partial class ButtonSpinnerTemplateBuilder
        {
            /// <summary>
            /// Each call creates and returns a fresh tree. The service provider is used to create
            /// the context and is also passed to the helpers that make each button's theme and
            /// background brush.
            /// </summary>
            public static object Build(System.IServiceProvider param)
            {
                // The context supplies the name scope for the PART_ registrations. It is also
                // passed to each ThemedSvg constructor.
                var context = CreateContext(param);
                INameScope nameScope = context.AvaloniaNameScope;

                object ResolveStaticResource(object key, AvaloniaProperty targetProperty)
                {
                    context.ProvideTargetProperty = targetProperty;
                    object value = new StaticResourceExtension(key).ProvideValue((System.IServiceProvider)context);
                    context.ProvideTargetProperty = null;
                    return value;
                }

                // Everything else hangs under this root as its content, so validation display
                // surrounds the whole spinner and not just the text area.
                var root = new DataValidationErrors();

                var border = new Border();
                root.Content = border;
                // These template bindings make the border's background, brush, thickness, corner
                // radius and minimum height follow whatever the templated control has set, instead
                // of fixed values.
                border.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                border.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty).ProvideValue());

                var dockPanel = new DockPanel();
                border.Child = dockPanel;

                // The spinner panel is added to the DockPanel before the presenter. This order
                // matters because the presenter, as the last child, fills whatever space the
                // right-docked panel leaves.
                var spinnerPanel = new StackPanel();
                dockPanel.Children.Add(spinnerPanel);
                spinnerPanel.Name = "PART_SpinnerPanel";
                nameScope.Register("PART_SpinnerPanel", spinnerPanel);
                // Tab index 2 here against 1 on the presenter puts the content ahead of the
                // spinner buttons in tab order.
                spinnerPanel.SetValue(InputElement.TabIndexProperty, 2, BindingPriority.Template);
                spinnerPanel.SetValue(DockPanel.DockProperty, Dock.Right, BindingPriority.Template);
                spinnerPanel.SetValue(Layoutable.MarginProperty, new Thickness(4d, 0d, 0d, 0d), BindingPriority.Template);
                spinnerPanel.SetValue(StackPanel.OrientationProperty, Orientation.Vertical, BindingPriority.Template);
                // The width of 16 matches the 16 minimum width of each button and the 16 width of
                // each icon. Together with the 4 left margin, the spinner takes 20 units from the
                // presenter's width.
                spinnerPanel.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
                // Visibility follows ShowButtonSpinner. When it is false, the panel and both
                // buttons take no space and the presenter gets the full width.
                spinnerPanel.Bind(Visual.IsVisibleProperty, new TemplateBinding(ButtonSpinner.ShowButtonSpinnerProperty).ProvideValue());

                // A RepeatButton keeps raising clicks while held, so holding it steps the value
                // repeatedly.
                var increaseButton = new RepeatButton();
                spinnerPanel.Children.Add(increaseButton);
                increaseButton.Name = "PART_IncreaseButton";
                // The control side finds the buttons by these exact names, so renaming a part
                // breaks that lookup.
                nameScope.Register("PART_IncreaseButton", increaseButton);
                increaseButton.Bind(InputElement.IsTabStopProperty, new TemplateBinding(InputElement.IsTabStopProperty).ProvideValue());
                // Each button gets its own theme and brush from a separate call, so the two
                // buttons do not share these instances.
                increaseButton.SetValue(StyledElement.ThemeProperty, CreateRepeatButtonTheme(param) as ControlTheme, BindingPriority.Template);
                increaseButton.SetValue(TemplatedControl.BackgroundProperty, CreateTouchableTransparentBrush(param) as IBrush, BindingPriority.Template);
                increaseButton.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                increaseButton.SetValue(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                increaseButton.SetValue(RelativePanel.AlignTopWithPanelProperty, true, BindingPriority.Template);
                increaseButton.SetValue(Layoutable.MinWidthProperty, 16d, BindingPriority.Template);
                increaseButton.SetValue(Layoutable.MinHeightProperty, 16d, BindingPriority.Template);

                // The icon is built with the shared context as its service provider.
                var increaseIcon = new ThemedSvg((System.IServiceProvider)context);
                increaseButton.Content = increaseIcon;
                increaseIcon.SetValue(Avalonia.Svg.Svg.PathProperty, "avares://BELDATIX.Controls/Assets/Icons/NumericUpDown/icon-up.svg", BindingPriority.Template);
                // The CSS is bound to the IconCssThemeDefault resource as an observable. The icon
                // therefore restyles when that resource changes, not only when it is first
                // created.
                increaseIcon.Bind(ThemedSvg.CssProperty, increaseIcon.GetResourceObservable("IconCssThemeDefault"));
                increaseIcon.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
                increaseIcon.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
                // At 0.8 opacity the icon is drawn slightly dimmed against the button background.
                increaseIcon.SetValue(Visual.OpacityProperty, 0.8, BindingPriority.Template);

                // The decrease button mirrors the increase button's setup and sits below it in the
                // vertical stack.
                var decreaseButton = new RepeatButton();
                spinnerPanel.Children.Add(decreaseButton);
                decreaseButton.Name = "PART_DecreaseButton";
                nameScope.Register("PART_DecreaseButton", decreaseButton);
                decreaseButton.Bind(InputElement.IsTabStopProperty, new TemplateBinding(InputElement.IsTabStopProperty).ProvideValue());
                decreaseButton.SetValue(StyledElement.ThemeProperty, CreateRepeatButtonTheme(param) as ControlTheme, BindingPriority.Template);
                decreaseButton.SetValue(TemplatedControl.BackgroundProperty, CreateTouchableTransparentBrush(param) as IBrush, BindingPriority.Template);
                decreaseButton.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                decreaseButton.SetValue(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                decreaseButton.SetValue(Layoutable.MinWidthProperty, 16d, BindingPriority.Template);
                decreaseButton.SetValue(Layoutable.MinHeightProperty, 16d, BindingPriority.Template);

                var decreaseIcon = new ThemedSvg((System.IServiceProvider)context);
                decreaseButton.Content = decreaseIcon;
                decreaseIcon.SetValue(Avalonia.Svg.Svg.PathProperty, "avares://BELDATIX.Controls/Assets/Icons/NumericUpDown/icon-down.svg", BindingPriority.Template);
                // The down icon uses the same CSS resource as the up icon, so both arrows change
                // style together.
                decreaseIcon.Bind(ThemedSvg.CssProperty, decreaseIcon.GetResourceObservable("IconCssThemeDefault"));
                decreaseIcon.SetValue(Visual.OpacityProperty, 0.8, BindingPriority.Template);
                decreaseIcon.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
                decreaseIcon.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);

                // As the last DockPanel child, the presenter receives the remaining width. For
                // example, in a 120-wide control (ignoring the border's thickness) it gets 120 −
                // 16 − 4 = 100.
                var contentPresenter = new ContentPresenter();
                dockPanel.Children.Add(contentPresenter);
                contentPresenter.Name = "PART_ContentPresenter";
                nameScope.Register("PART_ContentPresenter", contentPresenter);
                contentPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                contentPresenter.SetValue(InputElement.TabIndexProperty, 1, BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty).ProvideValue());
                // Content and its template come from the templated control, so whatever the
                // NumericUpDown supplies as content is shown here.
                contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty).ProvideValue());
                contentPresenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty).ProvideValue());
                contentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty).ProvideValue());
                // Padding is zero so the content sits flush against the border's inner edge.
                contentPresenter.SetValue(ContentPresenter.PaddingProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);

                // The caller receives the DataValidationErrors root, with all named parts already
                // registered.
                return root;
            }
        }
    }
}
