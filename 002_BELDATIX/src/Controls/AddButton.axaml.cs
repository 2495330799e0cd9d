/*
 * Button subclass with a styled IconPath property whose default is the add-action SVG asset; the
 * constructor loads the control's XAML layout.
 */
using Avalonia;
using Avalonia.Controls;

namespace BELDATIX.Controls {
	public partial class AddButton : Button {
		public static readonly StyledProperty<string> IconPathProperty = 
			AvaloniaProperty.Register<AddButton, string>("IconPath", "avares://BELDATIX/Assets/Icons/icon-action-add.svg");

		public string IconPath {
			get => GetValue(IconPathProperty);
			set => SetValue(IconPathProperty, value);
		}

		public AddButton() {
			InitializeComponent();
		}
	}
}
