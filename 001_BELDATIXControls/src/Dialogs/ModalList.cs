using System;
using Avalonia;
using Avalonia.Controls;
using BELDATIX.Controls.Collection;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Dialogs
{
    /// <summary>
    /// A selectable list shown in a pop-up (a flyout next to an entry); ArrowPosition names the
    /// side whose arrow points at the entry, None for no arrow.
    /// </summary>
    public class ModalList : ListBox
    {
        public static readonly StyledProperty<ArrowPosition> ArrowPositionProperty =
            AvaloniaProperty.Register<ModalList, ArrowPosition>(nameof(ArrowPosition));

        public ArrowPosition ArrowPosition
        {
            get => GetValue(ArrowPositionProperty);
            set => SetValue(ArrowPositionProperty, value);
        }

        protected override Type StyleKeyOverride => typeof(ListBox);
    }

    /// <summary>
    /// One entry of a <see cref="ModalList"/>: an icon and a text, drawn as a list item.
    /// </summary>
    public class ModalListItem : ListItem
    {
        public ModalListItem()
        {
            ShowIcon = true;
        }

        protected override Type StyleKeyOverride => typeof(ListItem);
    }
}
