/*
 * Runs a bindable command when the pointer-pressed handler fires, and turns on automatic
 * view-model activation once the markup is loaded.
 */
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Keys;

public partial class KeyPreviewView : UserControl
{
    public KeyPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    public static readonly StyledProperty<ICommand?> ClickCommandProperty =
        AvaloniaProperty.Register<KeyPreviewView, ICommand?>(nameof(ClickCommand));

    public ICommand? ClickCommand
    {
        get => GetValue(ClickCommandProperty);
        set => SetValue(ClickCommandProperty, value);
    }

    void KeyPreviewView_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // A null command, or one whose CanExecute returns false, makes a press do nothing; both
        // calls pass null as the parameter.
        if (ClickCommand?.CanExecute(null) == true)
            ClickCommand.Execute(null);
    }
}
