/*
 * Builds, in code, the brushes, converter and template pieces that the equalizer panel uses as
 * resources. The brushes and controls pull their colours and CSS from theme resources through
 * resource observables, so they follow later changes to those resources. The two content builders
 * create a small control tree and register its named parts in the supplied name scope, so template
 * lookups can find them by name. The items panel lays the item containers out in a single row.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using BELDATIX.Controls.Converters;
using BELDATIX.Controls.Image;

namespace BELDATIX.Controls.Composed.Audio;

public partial class AdvancedEqualizerPanel : UserControl
{
    private static partial class ResourceFactory
    {
        public static object CreateHighlightBrush(IResourceHost host)
        {
            var brush = new SolidColorBrush();
            // The colour stays bound to the "ColorShadesWhite10" resource, so the brush updates
            // when that resource changes.
            brush.Bind(SolidColorBrush.ColorProperty, host.GetResourceObservable("ColorShadesWhite10"));
            return brush;
        }

        public static object CreateColorToBrushConverter()
        {
            return new ColorToBrushConverter();
        }

        public static object CreateHitTestBrush()
        {
            // Color.FromUInt32 reads ARGB, so this is black with alpha 1 of 255, barely visible
            // yet not an empty brush.
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(0x01000000u)
            };
        }

        public static Control CreateItemContainerContent(INameScope nameScope)
        {
            var root = new Grid();
            // Template priority marks this value as set by the template, not as a local value.
            root.SetValue(Layoutable.UseLayoutRoundingProperty, false, BindingPriority.Template);

            var presenter = new ContentPresenter();
            root.Children.Add(presenter);
            presenter.Name = "PART_ContentPresenter";
            // The registered name must match the name set above, or a lookup for
            // "PART_ContentPresenter" in this scope finds nothing.
            nameScope.Register("PART_ContentPresenter", presenter);

            // Alpha 0, so the background is fully transparent.
            presenter.SetValue(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
            presenter.Bind(ContentPresenter.ForegroundProperty, presenter.GetResourceObservable("LabelForegroundBrush"));
            presenter.SetValue(ContentPresenter.FontFamilyProperty, new FontFamily("Segoe UI"), BindingPriority.Template);
            presenter.SetValue(ContentPresenter.FontSizeProperty, 14d, BindingPriority.Template);
            presenter.SetValue(ContentPresenter.FontWeightProperty, FontWeight.SemiBold, BindingPriority.Template);
            // These template bindings show the templated parent's content, content template and
            // padding through the presenter.
            presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            presenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
            presenter.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);

            // The converter gets two values: the item's own data context and the Items of the
            // nearest ListBox ancestor.
            var verticalAlignment = new MultiBinding
            {
                Converter = ListBoxItemToVerticalContentAlignmentConverter.Instance
            };
            verticalAlignment.Bindings.Add(new ReflectionBinding { Path = "." });
            verticalAlignment.Bindings.Add(new ReflectionBinding
            {
                Path = "Items",
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ListBox)
                }
            });
            presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, verticalAlignment);

            return root;
        }

        public static Control CreateItemsPanel()
        {
            var panel = new UniformGrid();
            // With one row, the UniformGrid puts every container side by side in equal-width
            // cells.
            panel.SetValue(UniformGrid.RowsProperty, 1, BindingPriority.Template);
            return panel;
        }

        public static Control CreateFilterTypeContent(IServiceProvider serviceProvider, INameScope nameScope)
        {
            var root = new Grid();
            root.SetValue(Layoutable.UseLayoutRoundingProperty, false, BindingPriority.Template);
            root.Bind(Panel.BackgroundProperty, root.GetResourceObservable("InteractTransparentBrush"));

            var border = new Border();
            root.Children.Add(border);
            border.Name = "PART_Border";
            nameScope.Register("PART_Border", border);

            // The service provider is handed to the icon so it can be constructed within the
            // caller's context.
            var icon = new ThemedSvg(serviceProvider);
            root.Children.Add(icon);
            // The templated parent's Content is turned into an SVG path by the converter, so the
            // icon changes with the content.
            icon.Bind(Avalonia.Svg.Svg.PathProperty, new TemplateBinding(ContentControl.ContentProperty)
            {
                Converter = FilterTypeToIconPathConverter.Instance
            });
            icon.Bind(ThemedSvg.CssProperty, icon.GetResourceObservable("IconCssThemeDefault"));
            // The icon gets a fixed 24 by 24 size, whatever the size of the SVG it loads.
            icon.SetValue(Layoutable.WidthProperty, 24d, BindingPriority.Template);
            icon.SetValue(Layoutable.HeightProperty, 24d, BindingPriority.Template);

            return root;
        }
    }
}
