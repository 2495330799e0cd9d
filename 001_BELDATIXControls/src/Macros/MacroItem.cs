/*
 * Holds one macro step as observable properties for binding: a key code, a press action, timing
 * and extra data, plus an optional sibling step. Setting the key reclassifies the step as mouse or
 * keyboard, and Link pairs two steps on the same key with different, non-toggle actions in both
 * directions.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Macros
{
    public partial class MacroItem : ObservableObject
    {
        [ObservableProperty]
        private MacroType _type;

        [ObservableProperty]
        private KeyCode _key;

        [ObservableProperty]
        private MacroActionType _action;

        [ObservableProperty]
        private uint _data;

        [ObservableProperty]
        private int _time;

        [ObservableProperty]
        private byte _keyData;

        [ObservableProperty]
        private MacroItem? _sibling;

        /// <summary>
        /// Appends an arrow for Down or Up; any other action shows the key text alone.
        /// </summary>
        public override string ToString()
        {
            string keyText = MacroUtils.KeyCodeToText(Key);
            string actionSymbol = Action switch
            {
                MacroActionType.Down => "↓",
                MacroActionType.Up => "↑",
                _ => string.Empty
            };

            return string.IsNullOrEmpty(actionSymbol) ? keyText : $"{keyText}({actionSymbol})";
        }

        public void Link(MacroItem item)
        {
            // For example, a Down and an Up step on the same key pass, while two Downs or any
            // Toggle throw.
            if (Key != item.Key || Action == item.Action || Action == MacroActionType.Toggle || item.Action == MacroActionType.Toggle)
                throw new ArgumentException();

            item.Sibling = this;
            Sibling = item;
        }

        partial void OnKeyChanged(KeyCode value)
        {
            // Key codes of 512 and above count as mouse, so 512 gives Mouse and 511 gives
            // Keyboard.
            Type = (int)value switch
            {
                >= 512 => MacroType.Mouse,
                _ => MacroType.Keyboard
            };
        }
    }
}
