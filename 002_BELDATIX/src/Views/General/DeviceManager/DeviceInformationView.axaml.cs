/*
 * Shows a title-editing text box on demand: double-tapping the title shows and focuses it, while
 * Enter, Escape, losing focus or unloading hide it again. The view also ties an
 * ObservableRecipient data context's IsActive flag to its own loaded lifetime.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Reactive;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls.Text;

namespace BELDATIX.Views.General.DeviceManager;

public partial class DeviceInformationView : UserControl
{
    public DeviceInformationView()
    {
        InitializeComponent();
        // Whenever the editor becomes visible, by whatever path, it takes focus so typing goes
        // straight into it.
        Text_Title.GetObservable(IsVisibleProperty).Subscribe(new AnonymousObserver<bool>(isVisible =>
        {
            if (isVisible)
            {
                Text_Title.Focus(NavigationMethod.Directional, KeyModifiers.None);
            }
        }));

        // Registered on the editor with the tunnel strategy, so Enter and Escape are seen before the
        // text box itself handles the key.
        Text_Title.AddHandler(KeyUpEvent, TextBox_KeyUp, Avalonia.Interactivity.RoutingStrategies.Tunnel);
    }

    protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        base.OnLoaded(e);

        // Setting IsActive only while loaded means the recipient is active just while the view is
        // in the tree.
        if (DataContext is ObservableRecipient repository)
        {
            repository.IsActive = true;
        }
    }

    protected override void OnUnloaded(Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (DataContext is ObservableRecipient repository)
        {
            repository.IsActive = false;
        }

        // Hiding the editor here means it starts hidden the next time the view loads.
        Text_Title.IsVisible = false;
        base.OnUnloaded(e);
    }

    private void TextBox_Lost_Focus(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (sender is Avalonia.Controls.TextBox textbox)
        {
            textbox.IsVisible = false;
        }
    }

    private void TextBox_KeyUp(object? sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            // Enter and Escape both end editing the same way, by hiding the editor; other keys
            // pass through unchanged.
            case Key.Return: // 모드 종료 (Enter)
            case Key.Escape:
                if (sender is Avalonia.Controls.TextBox textbox)
                {
                    textbox.IsVisible = false;
                }
                break;

            default:
                break;
        }
    }

    private void Title_DoubleTapped(object sender, TappedEventArgs e)
    {
        Text_Title.IsVisible = true;
        Text_Title.Focus(NavigationMethod.Directional, KeyModifiers.None);
    }
}
