using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CommunityToolkit.Mvvm.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace BELDATIX.Views.General
{
    public partial class GeneralSettingsView : UserControl
    {
        public GeneralSettingsView()
        {
            InitializeComponent(true);
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            if (DataContext is ObservableRecipient observable)
                observable.IsActive = true;
        }

        protected override void OnUnloaded(RoutedEventArgs e)
        {
            if (DataContext is ObservableRecipient observable)
                observable.IsActive = false;
            base.OnUnloaded(e);
        }
    }
}
