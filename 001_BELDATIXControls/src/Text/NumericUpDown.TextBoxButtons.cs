/*
 * Builds, in code, two inner buttons for a text box template. One is a toggle that flips the
 * enclosing TextBox's RevealPassword and swaps between a reveal icon and a hide icon. The other
 * runs the enclosing TextBox's Clear. Both reach their TextBox through ancestor bindings, so they
 * only take effect once placed inside one. Themes and icon geometry are looked up as resources
 * from this control.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Text;

public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    /// <summary>
    /// Walks up the visual tree to the nearest ancestor of type T; every binding below resolves its
    /// source this way.
    /// </summary>
    private static RelativeSource FindAncestor<T>()
    {
        return new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(T) };
    }

    private Control BuildRevealPasswordButton()
    {
        var toggleButton = new ToggleButton();
        toggleButton.SetValue(StyledElement.ThemeProperty, this.FindResource("FluentTextBoxToggleButton"), BindingPriority.Template);
        // Two-way, so clicking writes RevealPassword back to the TextBox, and a change made there
        // updates IsChecked.
        toggleButton.Bind(ToggleButton.IsCheckedProperty, new ReflectionBinding("RevealPassword")
        {
            Mode = BindingMode.TwoWay,
            RelativeSource = FindAncestor<TextBox>()
        });
        toggleButton.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

        // A Panel stacks both icons in the same cell, so whichever one is visible occupies the
        // button.
        var panel = new Panel();
        toggleButton.Content = panel;

        var revealIcon = new PathIcon();
        panel.Children.Add(revealIcon);
        revealIcon.SetValue(PathIcon.DataProperty, this.FindResource("PasswordBoxRevealButtonData"), BindingPriority.Template);
        revealIcon.SetValue(Layoutable.HeightProperty, 8d, BindingPriority.Template);
        revealIcon.SetValue(Layoutable.WidthProperty, 12d, BindingPriority.Template);
        // The nearest ToggleButton ancestor is the toggle above. This icon shows when it is
        // unchecked, and the hide icon shows when it is checked, so exactly one is visible.
        revealIcon.Bind(Visual.IsVisibleProperty, new ReflectionBinding("!IsChecked")
        {
            RelativeSource = FindAncestor<ToggleButton>()
        });

        var hideIcon = new PathIcon();
        panel.Children.Add(hideIcon);
        hideIcon.SetValue(PathIcon.DataProperty, this.FindResource("PasswordBoxHideButtonData"), BindingPriority.Template);
        hideIcon.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);
        hideIcon.SetValue(Layoutable.WidthProperty, 12d, BindingPriority.Template);
        hideIcon.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsChecked")
        {
            RelativeSource = FindAncestor<ToggleButton>()
        });

        return toggleButton;
    }

    private Control BuildClearButton()
    {
        var button = new Button();
        button.SetValue(StyledElement.ThemeProperty, this.FindResource("FluentTextBoxButton"), BindingPriority.Template);
        // Resolved by reflection against the ancestor TextBox, so the command exists only once the
        // button is attached inside one.
        button.Bind(Button.CommandProperty, new ReflectionBinding("Clear")
        {
            RelativeSource = FindAncestor<TextBox>()
        });
        button.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

        var clearIcon = new PathIcon();
        button.Content = clearIcon;
        clearIcon.SetValue(PathIcon.DataProperty, this.FindResource("TextBoxClearButtonData"), BindingPriority.Template);
        clearIcon.SetValue(Layoutable.HeightProperty, 10d, BindingPriority.Template);
        clearIcon.SetValue(Layoutable.WidthProperty, 10d, BindingPriority.Template);

        return button;
    }
}
