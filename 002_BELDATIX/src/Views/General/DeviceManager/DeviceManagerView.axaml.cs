/*
 * Activates an ObservableRecipient data context while this view is loaded and deactivates it on
 * unload, tying its message registrations to the view's lifetime.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Views.General.DeviceManager;

public partial class DeviceManagerView : UserControl
{
    public DeviceManagerView()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        if (DataContext is ObservableRecipient observableRecipient)
        {
            // Setting IsActive true runs the recipient's OnActivated; other data contexts are
            // ignored.
            observableRecipient.IsActive = true;
        }
    }

    protected override void OnUnloaded(RoutedEventArgs e)
    {
        if (DataContext is ObservableRecipient observableRecipient)
        {
            // Deactivating runs OnDeactivated, which by default unregisters the recipient from its
            // messenger.
            observableRecipient.IsActive = false;
        }

        base.OnUnloaded(e);
    }
}
