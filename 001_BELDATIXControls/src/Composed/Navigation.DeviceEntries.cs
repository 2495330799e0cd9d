/*
 * Builds the Navigation control's item templates in code: plain list entries, and a device entry
 * that can open a flyout of sub-items. Every entry reads Title, IconPath and IsAttentionNeeded
 * from its data context through reflection bindings. Selection comes from the enclosing
 * ListBoxItem, so the entries must be hosted in a list box. The device entry's flyout list passes
 * loading and selection back to this control's handlers and draws its rows with
 * CreatePairedDeviceItem.
 */
namespace BELDATIX.Controls.Composed;

#region

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Collection;
using Commons;
using CommunityToolkit.Mvvm.ComponentModel;
using Dialogs;


#endregion

/// <summary>Simple Navigation with a button</summary>
[PseudoClasses(":collapsed")]
public partial class Navigation : UserControl
{
	#region Templates

	/// <summary>
	/// The listName argument becomes the Name of the flyout's sub-item list, so the load and
	/// selection handlers can tell which list raised the event.
	/// </summary>
	private Control CreateDeviceEntry(string listName)
	{
		// The grid has no rows or columns, so the list item and the button share one cell and the
		// button, added later, is drawn on top of the item.
		var grid = new Grid();

		var listItem = new ListItem
		{
			[!ListItem.TextProperty] = new ReflectionBinding("Title"),
			[!ListItem.IconPathProperty] = new ReflectionBinding("IconPath"),
			ShowIcon = true,
			[!ListItem.IsSelectedProperty] = new ReflectionBinding("IsSelected")
			{
				RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
				{
					AncestorType = typeof(ListBoxItem)
				}
			},
			[!ListItem.ShowNotificationProperty] = new ReflectionBinding("IsAttentionNeeded")
		};
		// The main entry's icon takes the active-theme CSS, unlike the sub-items styled further
		// down.
		listItem.Styles.Add(new Style(x => x.OfType<Avalonia.Svg.Svg>().Name("PART_SvgIcon"))
		{
			Setters =
			{
				new Setter(Avalonia.Svg.Svg.CssProperty, new DynamicResourceExtension("IconCssThemeActive"))
			}
		});
		grid.Children.Add(listItem);

		// "!!SubItems.Count" negates twice to turn the count into a boolean, so the button is
		// shown only when the device has at least one sub-item, e.g. a count of 2 gives true and 0
		// gives false.
		var button = new Button
		{
			Width = 32,
			Height = 32,
			Focusable = false,
			[!Visual.IsVisibleProperty] = new ReflectionBinding("!!SubItems.Count")
		};
		button.Click += OnDeviceClicked;

		// Pointer-over and pressed states also keep a transparent presenter background, so the
		// overlaid button never hides the list item beneath it.
		var buttonStyle = new Style(x => x.OfType<Button>())
		{
			Setters =
			{
				new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent)
			}
		};
		buttonStyle.Children.Add(new Style(x => x.Nesting().Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
		{
			Setters =
			{
				new Setter(ContentPresenter.BackgroundProperty, Brushes.Transparent)
			}
		});
		buttonStyle.Children.Add(new Style(x => x.Nesting().Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
		{
			Setters =
			{
				new Setter(ContentPresenter.BackgroundProperty, Brushes.Transparent)
			}
		});
		button.Styles.Add(buttonStyle);

		// The flyout opens to the right of the button, moved 11.4 units further right.
		var flyout = new Flyout();
		flyout.FlyoutPresenterClasses.Add("TransparentFlyout");
		flyout.Placement = PlacementMode.Right;
		flyout.HorizontalOffset = 11.4;

		var subItemList = new ModalList
		{
			Name = listName,
			ArrowPosition = ArrowPosition.None,
			IsEnabled = true,
			[!ItemsControl.ItemsSourceProperty] = new ReflectionBinding("SubItems")
		};
		subItemList.Loaded += SubItemListLoaded;
		subItemList.SelectionChanged += OnSelectionChanged;
		// Only visible list items inside the flyout get the default-theme icon CSS.
		subItemList.Styles.Add(new Style(x => x.OfType<ListItem>().PropertyEquals(Visual.IsVisibleProperty, true).Descendant().OfType<Avalonia.Svg.Svg>().Name("PART_SvgIcon"))
		{
			Setters =
			{
				new Setter(Avalonia.Svg.Svg.CssProperty, new DynamicResourceExtension("IconCssThemeDefault"))
			}
		});
		// Each sub-item is drawn by CreatePairedDeviceItem; the item and scope arguments are
		// ignored, and the new control binds to the sub-item through its data context.
		subItemList.ItemTemplate = new FuncDataTemplate<object>((item, scope) => CreatePairedDeviceItem());

		flyout.Content = subItemList;
		button.Flyout = flyout;
		grid.Children.Add(button);

		return grid;
	}

	/// <summary>
	/// Unlike the main entries, this item has no selection or notification bindings, only title and
	/// icon.
	/// </summary>
	private static Control CreatePairedDeviceItem()
	{
		return new ModalListItem
		{
			[!ModalListItem.TextProperty] = new ReflectionBinding("Title"),
			[!ModalListItem.IconPathProperty] = new ReflectionBinding("IconPath")
		};
	}

	private static Control CreateListItem()
	{
		return new ListItem
		{
			[!ListItem.TextProperty] = new ReflectionBinding("Title"),
			[!ListItem.IconPathProperty] = new ReflectionBinding("IconPath"),
			ShowIcon = true,
			[!ListItem.IsSelectedProperty] = new ReflectionBinding("IsSelected")
			{
				RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
				{
					AncestorType = typeof(ListBoxItem)
				}
			},
			[!ListItem.ShowNotificationProperty] = new ReflectionBinding("IsAttentionNeeded")
		};
	}

	private static Control CreateSecondaryListItem()
	{
		return new ListItem
		{
			[!ListItem.TextProperty] = new ReflectionBinding("Title"),
			[!ListItem.IconPathProperty] = new ReflectionBinding("IconPath"),
			ShowIcon = true,
			[!ListItem.IsSelectedProperty] = new ReflectionBinding("IsSelected")
			{
				RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
				{
					AncestorType = typeof(ListBoxItem)
				}
			},
			[!ListItem.ShowNotificationProperty] = new ReflectionBinding("IsAttentionNeeded")
		};
	}

	#endregion
}
