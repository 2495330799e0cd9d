/*
 * Builds, in code, the resources and control themes used around this numeric up-down: colour
 * brushes whose colours follow theme resources, a theme for repeat buttons, and a theme for the
 * button spinner. Every factory takes the IServiceProvider of the XAML context that asks for it
 * and passes it to DynamicResourceExtension or StaticResourceExtension, so resource keys resolve
 * from that context. The repeat button theme gets its template from BuildRepeatButtonTemplate. The
 * spinner theme gets its template from BuildButtonSpinnerTemplate, then restyles parts of that
 * template with nested styles for the pointer-over, left and error states.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Styling;
using BELDATIX.Controls.Image;

namespace BELDATIX.Controls.Text;

/// <summary>
/// A numeric up-down control that allows users to select or input a numeric value.
/// </summary>
public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    /// <summary>
    /// Returns the binding made by a dynamic resource extension rather than a resolved value, so
    /// the target keeps updating when the resource under that key changes, for example on a theme
    /// switch.
    /// </summary>
    private static BindingBase DynamicResource(IServiceProvider serviceProvider, object key) =>
        new DynamicResourceExtension(key).ProvideValue(serviceProvider);

    /// <summary>
    /// Resolves the key once through the service provider and returns the value itself, so later
    /// changes to that resource are not picked up.
    /// </summary>
    private static object? StaticResource(IServiceProvider serviceProvider, object key) =>
        new StaticResourceExtension(key).ProvideValue(serviceProvider);

    /// <summary>
    /// Gives a brush whose Color is bound to a colour resource, so the brush object stays the same
    /// while its colour follows the resource.
    /// </summary>
    private static SolidColorBrush CreateColorResourceBrush(IServiceProvider serviceProvider, string colorKey)
    {
        var brush = new SolidColorBrush();
        // The key names a Color resource, not a brush, which is why the binding targets
        // ColorProperty instead of being used as a brush directly.
        brush.Bind(SolidColorBrush.ColorProperty, DynamicResource(serviceProvider, colorKey));
        return brush;
    }

    private static object CreateAccentBrush(IServiceProvider serviceProvider) =>
        CreateColorResourceBrush(serviceProvider, "SystemAccentColor");

    private static object CreateNeutral100Brush(IServiceProvider serviceProvider) =>
        CreateColorResourceBrush(serviceProvider, "ColorNeutral100");

    private static object CreateNeutral500Brush(IServiceProvider serviceProvider) =>
        CreateColorResourceBrush(serviceProvider, "ColorNeutral500");

    // Almost transparent, so the area still receives pointer input.
    private static object CreateTouchableTransparentBrush(IServiceProvider serviceProvider) =>
        new SolidColorBrush { Color = Color.FromUInt32(0x01000000u) };

    private static object CreateAccentTranslucentBrush(IServiceProvider serviceProvider)
    {
        // Each call creates a fresh brush, so setting Opacity on it does not affect brushes handed
        // out by the other factories.
        var brush = CreateColorResourceBrush(serviceProvider, "SystemAccentColor");
        // Opacity is applied on top of the bound colour, so a fully opaque accent colour is drawn
        // at 30 percent, and it stays so when the colour resource changes.
        brush.Opacity = 0.3;
        return brush;
    }

    private static object CreateRepeatButtonTheme(IServiceProvider serviceProvider)
    {
        // Themes each RepeatButton it is applied to: background from the RepeatButtonBackground
        // resource, no padding, centred in both directions, no render transform, and a template
        // built by BuildRepeatButtonTemplate.
        return new ControlTheme(typeof(RepeatButton))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, DynamicResource(serviceProvider, "RepeatButtonBackground")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0)),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(Visual.RenderTransformProperty, TransformOperations.Parse("none")),
                new Setter(TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<RepeatButton>((button, scope) => BuildRepeatButtonTemplate(button, scope))),
            },
        };
    }

    /// <summary>
    /// The template is a single ContentPresenter; the button's background, border, corner radius,
    /// content, padding and content alignment are forwarded to it through template bindings, so the
    /// presenter draws the whole button.
    /// </summary>
    private static Control BuildRepeatButtonTemplate(RepeatButton button, INameScope scope)
    {
        var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
        // Registering the name in the template's name scope is what lets the button find this part
        // by name; setting Name alone does not add it to the scope.
        scope.Register("PART_ContentPresenter", presenter);
        presenter.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        presenter.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
        presenter.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
        presenter.Bind(ContentPresenter.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
        presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
        presenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
        presenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
        presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
        return presenter;
    }

    /// <summary>
    /// Themes the ButtonSpinner with text control colours, border and corner radius taken from
    /// resources, 10 units of horizontal padding, a minimum height of 32, focus enabled, and a
    /// template from BuildButtonSpinnerTemplate.
    /// </summary>
    private static object CreateButtonSpinnerTheme(IServiceProvider serviceProvider)
    {
        // The nested styles use Nesting so they apply only to the spinner this theme styles, and
        // Template so they reach controls inside its template rather than its logical children.
        return new ControlTheme(typeof(ButtonSpinner))
        {
            Setters =
            {
                new Setter(TemplatedControl.ForegroundProperty, DynamicResource(serviceProvider, "TextControlForeground")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)),
                new Setter(TemplatedControl.BackgroundProperty, DynamicResource(serviceProvider, "TextControlBackground")),
                new Setter(TemplatedControl.BorderBrushProperty, DynamicResource(serviceProvider, "TextControlBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, DynamicResource(serviceProvider, "TextControlBorderThemeThickness")),
                new Setter(TemplatedControl.CornerRadiusProperty, DynamicResource(serviceProvider, "ControlCornerRadius")),
                new Setter(Layoutable.MinHeightProperty, 32d),
                new Setter(Layoutable.MinWidthProperty, DynamicResource(serviceProvider, "TextControlThemeMinWidth")),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(InputElement.FocusableProperty, true),
                new Setter(TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<ButtonSpinner>((spinner, scope) => BuildButtonSpinnerTemplate(spinner, scope))),
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":pointerover"))
                {
                    // While the pointer is over the spinner, the repeat buttons in its template
                    // and their content presenters get the near-transparent brush, and each
                    // ThemedSvg inside those presenters takes the pressed icon CSS from resources.
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>())
                        {
                            // The factory is called again for each setter, so the button and its
                            // presenter each get their own brush instance instead of sharing one.
                            Setters =
                            {
                                new Setter(TemplatedControl.BackgroundProperty, CreateTouchableTransparentBrush(serviceProvider)),
                            },
                        },
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>().Descendant().OfType<ContentPresenter>().Descendant().OfType<ThemedSvg>())
                        {
                            Setters =
                            {
                                new Setter(ThemedSvg.CssProperty, DynamicResource(serviceProvider, "RepeatButtonIconCssPressed")),
                            },
                        },
                        new Style(x => x.Nesting().Template().OfType<RepeatButton>().Descendant().OfType<ContentPresenter>())
                        {
                            Setters =
                            {
                                new Setter(ContentPresenter.BackgroundProperty, CreateTouchableTransparentBrush(serviceProvider)),
                            },
                        },
                    },
                },
                new Style(x => x.Nesting().Class(":left"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<StackPanel>().Name("PART_SpinnerPanel"))
                        {
                            // With the :left pseudo-class, the StackPanel named PART_SpinnerPanel
                            // in the template is docked to the left of its DockPanel; the :error
                            // style that follows sets the border brush from the
                            // SystemErrorTextColor resource.
                            Setters =
                            {
                                new Setter(DockPanel.DockProperty, Dock.Left),
                            },
                        },
                    },
                },
                new Style(x => x.Nesting().Class(":error"))
                {
                    Setters =
                    {
                        new Setter(TemplatedControl.BorderBrushProperty, DynamicResource(serviceProvider, "SystemErrorTextColor")),
                    },
                },
            },
        };
    }
}
