using Avalonia.Controls;
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Views;
using BELDATIX.Messages;

namespace BELDATIX.Views.General;

public partial class DriverInstallationView : UserControl
{
    public DriverInstallationView()
    {
        InitializeComponent();
        // The view model starts the install or removal when it is activated.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    /// <summary>
    /// Leaves the page as the view model does after an install: a null content brings back the
    /// navigation shell.
    /// </summary>
    private void Back_Click(object? sender, RoutedEventArgs e) =>
        WeakReferenceMessenger.Default.Send(new NavigateMainContentMessage());
}
