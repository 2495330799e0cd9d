/*
 * Shows a menu of presets when this control is tapped, rebuilt from the view model on every tap.
 * The tap handler stops unless a MenuFlyout is attached, the data context is a
 * PresetComboboxViewModel and its dropdown is enabled. It then clears and refills the flyout and
 * opens it. Picking an item runs the view model's MenuChangedCommand with that preset.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using BELDATIX.Common;
using BELDATIX.Common.Views;
using BELDATIX.ViewModels;
using BELDATIX.Controls;


namespace BELDATIX.Views;

public partial class PresetComboboxView : UserControl
{
    /// <summary>
    /// Same asset as PresetIconPath; each item's icon is given both.
    /// </summary>
    private static readonly Uri PresetIconUri = new Uri("avares://BELDATIX/Assets/Icons/icon-action-config.svg");
    private const string PresetIconPath = "avares://BELDATIX/Assets/Icons/icon-action-config.svg";
    public PresetComboboxView()
    {
        this.InitializeComponent();

        // Enable auto-calling IsActive/IsInactive on attached/detached from visual tree.
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    private void ActiveStatus_Tapped(object? sender, TappedEventArgs e)
    {
        // Find the flyout attached to this control.
        if (FlyoutBase.GetAttachedFlyout(this) is not MenuFlyout flyout)
        {
            return;
        }

        if (DataContext is not PresetComboboxViewModel comboboxVM)
        {
            return;
        }

        // Only show items when dropdown is enabled.
        if (!comboboxVM.IsDropDownEnabled)
        {
            return;
        }

        // Rebuild items on demand.
        RebuildFlyoutItems(flyout, comboboxVM);

        // Show the flyout anchored at this control
        flyout.ShowAt(sender as Control ?? this);
    }

    private static void RebuildFlyoutItems(MenuFlyout flyout, PresetComboboxViewModel comboboxVM)
    {
        // The flyout is refilled on every tap, so clearing first keeps items from piling up.
        flyout.Items.Clear();

        if (comboboxVM.Presets == null || comboboxVM.Presets.Count == 0)
        {
            // A disabled placeholder means a null or empty list still opens a menu, but nothing in
            // it can be picked.
            flyout.Items.Add(new MenuItem { Header = "(No presets)", IsEnabled = false });
            return;
        }

        foreach (var preset in comboboxVM.Presets)
        {
            var menuItem = new MenuItem
            {
                Header = preset?.Name,
                Command = comboboxVM.MenuChangedCommand,
                CommandParameter = preset,
                Icon = new Avalonia.Svg.Svg(PresetIconUri){ Path = PresetIconPath }
            };
            flyout.Items.Add(menuItem);
        }
    }
}
