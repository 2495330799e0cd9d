using System;
using Avalonia;
using Avalonia.Controls;

namespace BELDATIX.Controls.Containers
{
    /// <summary>
    /// A tab of the icon tab control, shown by its icon.
    /// </summary>
    public class TabControlItem : TabItem
    {
        public static readonly StyledProperty<string?> IconPathProperty =
            AvaloniaProperty.Register<TabControlItem, string?>(nameof(IconPath));

        public string? IconPath
        {
            get => GetValue(IconPathProperty);
            set => SetValue(IconPathProperty, value);
        }

    }
}
