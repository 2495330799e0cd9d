/*
 * Adds a styled CurrentSection property to the partial Navigation control, so the selected
 * NavSection can be set, bound or styled through Avalonia's property system.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.VisualTree;
using ChevronsController.ViewModels;

namespace BELDATIX.Controls.Composed;

[PseudoClasses(":collapsed")]
public partial class Navigation : UserControl
{
    /// <summary>
    /// Registered without a default value, so the property reads null until something sets or binds
    /// it.
    /// </summary>
    public static readonly StyledProperty<NavSection?> CurrentSectionProperty =
        AvaloniaProperty.Register<Navigation, NavSection?>(nameof(CurrentSection));

    public NavSection? CurrentSection
    {
        get => GetValue(CurrentSectionProperty);
        set => SetValue(CurrentSectionProperty, value);
    }
}
