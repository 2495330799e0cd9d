/*
 * Shows an icon path and carries a selection flag, mirroring that flag into the ":selected"
 * pseudo-class so styles can react. The constructor sets the pseudo-class once, and
 * OnPropertyChanged refreshes it whenever IsSelected changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;

namespace BELDATIX.Controls.Collection;

[PseudoClasses(":selected")]
public partial class IconListItem : UserControl, ISelectable
{
    public static readonly StyledProperty<string> IconPathProperty =
        AvaloniaProperty.Register<IconListItem, string>(nameof(IconPath));

    public static readonly StyledProperty<bool> IsSelectedProperty =
        AvaloniaProperty.Register<IconListItem, bool>(nameof(IsSelected));

    public string IconPath
    {
        get => GetValue(IconPathProperty);
        set => SetValue(IconPathProperty, value);
    }

    public bool IsSelected
    {
        get => GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public IconListItem()
    {
        InitializeComponent();
        // Matches the pseudo-class to the starting value, false unless set, since
        // OnPropertyChanged only fires on later changes.
        UpdatePseudoClasses();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == IsSelectedProperty)
        {
            UpdatePseudoClasses();
        }
    }

    private void UpdatePseudoClasses()
    {
        // Adds the pseudo-class when true and removes it when false.
        PseudoClasses.Set(":selected", IsSelected);
    }
}
