/*
 * Groups one or more macro items into one observable display row. A row built from a single item
 * copies that item's type, key, action and delay. A row built from several items, or changed later
 * through Add or Insert, recomputes its fields from the whole list and shows a joined label of the
 * distinct keys. IsValidCombination rejects repeated down presses and more than six non-modifier
 * keyboard keys.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Macros
{
    internal partial class MacroRenderItem : ObservableObject
    {
        [ObservableProperty]
        private MacroType _type;

        [ObservableProperty]
        private KeyCode _key;

        [ObservableProperty]
        private string _text;

        [ObservableProperty]
        private MacroActionType _action;

        [ObservableProperty]
        private int _delay;

        [ObservableProperty]
        private bool _isSelected;

        [ObservableProperty]
        private bool _isPressed;

        /// <summary>
        /// FirstMacro and LastMacro are null when Macros is empty.
        /// </summary>
        public MacroItem FirstMacro => Macros?.FirstOrDefault();

        public MacroItem LastMacro => Macros?.LastOrDefault();

        public List<MacroItem> Macros { get; set; } = new List<MacroItem>();

        private MacroRenderItem()
        {
        }

        public MacroRenderItem(MacroItem item)
        {
            Macros.Add(item);
            Type = item.Type;
            Key = item.Key;
            Action = item.Action;
            Delay = item.Time;
            Text = MacroUtils.KeyCodeToText(Key);
        }

        /// <summary>
        /// The list must not be empty, because UpdateCombinationKeys dereferences the first item
        /// and calls Last(), which throws on an empty list.
        /// </summary>
        public MacroRenderItem(IList<MacroItem> keys)
        {
            foreach (var key in keys)
            {
                Macros.Add(key);
            }

            UpdateCombinationKeys();
        }

        public void Insert(int index, MacroItem item)
        {
            Macros.Insert(index, item);
            UpdateCombinationKeys();
        }

        public void Add(MacroItem item)
        {
            Macros.Add(item);
            UpdateCombinationKeys();
        }

        private void UpdateCombinationKeys()
        {
            string text = BuildComboText(Macros.Select(o => o.Key).Distinct());
            // A keyboard item is preferred for Type and Key, so a row that mixes mouse and
            // keyboard items reads as keyboard.
            MacroItem item = Macros.Where(o => o.Type == MacroType.Keyboard).FirstOrDefault();
            if (item == null)
            {
                item = Macros.FirstOrDefault();
            }

            Type = item.Type;
            Key = item.Key;
            Text = text;
            Delay = Macros.Last().Time;
            // A combination spans several down and up actions, so no single action applies.
            Action = MacroActionType.None;
        }

        /// <summary>
        /// The descending sort on a bool puts mouse buttons and modifiers first and keeps the
        /// original order within each group, so the keys A then Shift are shown with Shift first.
        /// </summary>
        private string BuildComboText(IEnumerable<KeyCode> keys) => string.Join(" + ", keys.OrderByDescending(o => MacroUtils.IsMouseButton(o) || MacroUtils.IsModifier(o)).Select(o => MacroUtils.KeyCodeToText(o)));

        internal bool Contains(MacroItem item) => Macros.Contains(item);

        internal bool IsValidCombination
        {
            get
            {
                List<KeyCode> modifierKeys = Macros.Where(o => o.Action == MacroActionType.Down && MacroUtils.IsModifier(o.Key)).Select(o => o.Key).ToList();
                if (modifierKeys.Count != modifierKeys.Distinct().Count())
                {
                    return false;
                }

                // Each non-modifier keyboard key may be pressed down only once, and at most six of
                // them are allowed.
                List<KeyCode> keys = Macros.Where(o => o.Type == MacroType.Keyboard && o.Action == MacroActionType.Down && !MacroUtils.IsModifier(o.Key)).Select(o => o.Key).ToList();
                if (keys.Count != keys.Distinct().Count())
                {
                    return false;
                }

                if (keys.Count > 6)
                {
                    return false;
                }

                return true;
            }
        }

        public override string ToString() => Text;
    }
}
