/*
 * Builds the Navigation control's templates in code. One is a group template that stacks a header
 * row over an indented body, and the body shows child items only while the group is expanded. The
 * other is a tree data template that renders each navigation item as a ListItem and takes its
 * children from SubItems.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media.Immutable;
using BELDATIX.Controls.Collection;

namespace BELDATIX.Controls.Composed
{
    [PseudoClasses(":collapsed")]
    public partial class Navigation : UserControl
    {
        #region XAMLED
        private static FuncControlTemplate CreateNavigationGroupTemplate()
        {
            return new FuncControlTemplate((_, scope) =>
            {
                var root = new StackPanel();

                // Named parts are registered in the template name scope so styles and the
                // templated control can look them up by name.
                var header = new Grid { Name = "PART_Header" }.RegisterInNameScope(scope);

                var background = new Border
                {
                    Name = "PART_NavigationItemBackground",
                    CornerRadius = new CornerRadius(4d, 4d, 4d, 4d)
                }.RegisterInNameScope(scope);
                header.Children.Add(background);

                var headerPresenter = new ContentPresenter
                {
                    Name = "PART_HeaderPresenter",
                    Focusable = false,
                    Background = new ImmutableSolidColorBrush(0x00FFFFFFu)
                }.RegisterInNameScope(scope);
                headerPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(HeaderedItemsControl.HeaderProperty));
                headerPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedItemsControl.HeaderTemplateProperty));
                headerPresenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(Layoutable.HorizontalAlignmentProperty));
                headerPresenter.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(Layoutable.VerticalAlignmentProperty));
                // The group's Padding is applied as the header's margin, not as inner padding.
                headerPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                header.Children.Add(headerPresenter);

                root.Children.Add(header);

                // The columns are a 17px indent, a 1px splitter line and an 8px gap. For example,
                // child items start 17 + 1 + 8 = 26px from the group's left edge.
                var body = new Grid { ColumnDefinitions = new ColumnDefinitions("17,1,8,*") };

                var splitter = new Grid { Width = 1d };
                Grid.SetColumn(splitter, 1);
                splitter.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("TreeViewSpliterBrush"));
                body.Children.Add(splitter);

                var itemsPresenter = new ItemsPresenter { Name = "PART_ItemsPresenter" }.RegisterInNameScope(scope);
                Grid.SetColumn(itemsPresenter, 3);
                // Children are hidden while the templated parent's IsExpanded is false. This
                // binding expects the group to be a TreeViewItem.
                itemsPresenter.Bind(Visual.IsVisibleProperty, new TemplateBinding(TreeViewItem.IsExpandedProperty));
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty));
                body.Children.Add(itemsPresenter);

                root.Children.Add(body);

                return root;
            });
        }

        private FuncTreeDataTemplate<object> CreateNavigationItemTemplate(Type? selectionContainerType = null)
        {
            // The converter is looked up once, when the template is created. If it is missing, the
            // `as` cast gives null and IconPath is bound without conversion.
            this.TryFindResource("ImagePathToBitmapConverter", out var converter);

            return new FuncTreeDataTemplate<object>((_, _) =>
            {
                var item = new ListItem();
                item.Bind(ListItem.TextProperty, new ReflectionBinding("Title"));
                item.Bind(ListItem.ImageSourceProperty, new ReflectionBinding("IconPath")
                {
                    Converter = converter as IValueConverter
                });
                item.ShowImage = true;
                // Selection comes from the enclosing ListBoxItem (or the given container, as the
                // tree's TreeViewItem), not from the data item, so the item follows its selection.
                item.Bind(ListItem.IsSelectedProperty, new ReflectionBinding("IsSelected")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = selectionContainerType ?? typeof(ListBoxItem)
                    }
                });
                // The notification badge follows the data item's IsAttentionNeeded property.
                item.Bind(ListItem.ShowNotificationProperty, new ReflectionBinding("IsAttentionNeeded"));
                return item;
            }, item => (item as Models.INavigationItem)?.SubItems ?? []);
        }
        #endregion
    }
}
