using Avalonia;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Common.Views;

/// <summary>
/// Attached flag that keeps a view model's IsActive in step with its view: set while the view is
/// loaded, cleared when it is unloaded.
/// </summary>
public static class ViewModelActivationBehavior
{
    public static readonly AttachedProperty<bool> EnableAutoIsActiveProperty =
        AvaloniaProperty.RegisterAttached<Control, bool>("EnableAutoIsActive", typeof(ViewModelActivationBehavior));

    static ViewModelActivationBehavior()
    {
        EnableAutoIsActiveProperty.Changed.AddClassHandler<Control>(OnEnableAutoIsActiveChanged);
    }

    public static bool GetEnableAutoIsActive(Control control) => control.GetValue(EnableAutoIsActiveProperty);

    public static void SetEnableAutoIsActive(Control control, bool enabled) => control.SetValue(EnableAutoIsActiveProperty, enabled);

    private static void OnEnableAutoIsActiveChanged(Control control, AvaloniaPropertyChangedEventArgs e)
    {
        control.Loaded -= OnLoaded;
        control.Unloaded -= OnUnloaded;

        if (e.NewValue is not true)
            return;

        control.Loaded += OnLoaded;
        control.Unloaded += OnUnloaded;

        if (control.IsLoaded)
            SetIsActive(control.DataContext, true);
    }

    private static void OnLoaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        => SetIsActive((sender as Control)?.DataContext, true);

    private static void OnUnloaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        => SetIsActive((sender as Control)?.DataContext, false);

    private static void SetIsActive(object? dataContext, bool isActive)
    {
        if (dataContext is ObservableRecipient recipient)
            recipient.IsActive = isActive;
    }
}
