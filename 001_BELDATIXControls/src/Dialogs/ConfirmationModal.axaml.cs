/*
 * Shows a modal Avalonia window asking the user to confirm, with its title, message, checkbox
 * label and state, and two button captions held as styled properties. Three commands close the
 * window with a result: primary and secondary return a DialogResults carrying confirmation and the
 * current checkbox state, while close returns null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;

namespace BELDATIX.Controls.Dialogs;

public partial class ConfirmationModal : Window
{
    /// <summary>
    /// Each text property defaults to an empty string, so an unset caption reads as empty rather
    /// than null.
    /// </summary>
    public static readonly StyledProperty<string> TitleProperty = AvaloniaProperty.Register<ConfirmationModal, string>(nameof(Title), string.Empty);
    public static readonly StyledProperty<string> TextProperty = AvaloniaProperty.Register<ConfirmationModal, string>(nameof(Text), string.Empty);
    public static readonly StyledProperty<string> CheckboxTextProperty = AvaloniaProperty.Register<ConfirmationModal, string>(nameof(CheckboxText), string.Empty);
    /// <summary>
    /// Starts false; its value at the moment a button command runs is what the result reports.
    /// </summary>
    public static readonly StyledProperty<bool> IsCheckedProperty = AvaloniaProperty.Register<ConfirmationModal, bool>(nameof(IsChecked), false);
    public static readonly StyledProperty<string> PrimaryTextProperty = AvaloniaProperty.Register<ConfirmationModal, string>(nameof(PrimaryText), string.Empty);
    public static readonly StyledProperty<string> SecondaryTextProperty = AvaloniaProperty.Register<ConfirmationModal, string>(nameof(SecondaryText), string.Empty);

    public string Title
    {
        get => GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string CheckboxText
    {
        get => GetValue(CheckboxTextProperty);
        set => SetValue(CheckboxTextProperty, value);
    }

    public bool IsChecked
    {
        get => GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    public string PrimaryText
    {
        get => GetValue(PrimaryTextProperty);
        set => SetValue(PrimaryTextProperty, value);
    }

    public string SecondaryText
    {
        get => GetValue(SecondaryTextProperty);
        set => SetValue(SecondaryTextProperty, value);
    }

    /// <summary>
    /// Get-only and assigned once in the constructor, so bindings always see the same command
    /// instances.
    /// </summary>
    public ICommand PrimaryCommand { get; }
    public ICommand SecondaryCommand{ get; }
    public ICommand CloseCommand { get; }

    public ConfirmationModal()
    {
        InitializeComponent();

        // The lambda reads IsChecked when the command executes, not when it is created.
        PrimaryCommand = new RelayCommand(() => Close(new DialogResults { IsConfirmed = true, IsChecked = IsChecked }));
        SecondaryCommand = new RelayCommand(() => Close(new DialogResults { IsConfirmed = false, IsChecked = IsChecked }));
        // A null result lets the caller tell dismissal apart from the secondary choice, which
        // still returns a result with IsConfirmed false.
        CloseCommand = new RelayCommand(() => Close(null));
    }
}
