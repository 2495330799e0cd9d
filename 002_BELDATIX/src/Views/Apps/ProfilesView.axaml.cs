/*
 * Code-behind for the profiles view: the constructor loads its markup and turns on automatic
 * view-model activation, and a pointer handler focuses the pressed container.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Collection;
using BELDATIX.ViewModels.Apps;

namespace BELDATIX.Views.Apps
{
    public partial class ProfilesView : UserControl
    {
        public ProfilesView()
        {
            this.InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }

        /// <summary>
        /// Gives focus to the control that raised the press; if the sender is not a Control, the
        /// null-conditional call does nothing.
        /// </summary>
        private void Container_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            (sender as Control)?.Focus();
        }
    }
}
