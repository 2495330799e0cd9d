/*
 * Avalonia control that builds its markup content when constructed and, once loaded, tells a
 * software-effect view model in its DataContext.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using BELDATIX.ViewModels.Effects.Software;

namespace BELDATIX.Views.Effects.Software
{
    /// <summary>
    /// Software Wave Effect 视图
    /// </summary>
    public partial class WaveView : UserControl
    {
        public WaveView()
        {
            this.InitializeComponent();
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // A null DataContext, or any other type, skips the notification.
            if (DataContext is SWEffectViewModelBase vm)
                vm.OnLoaded();
        }
    }
}
