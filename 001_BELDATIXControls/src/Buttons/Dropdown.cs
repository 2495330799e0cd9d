using System;
using Avalonia.Controls;

namespace BELDATIX.Controls.Buttons
{
    /// <summary>
    /// A drop-down list of <see cref="DropdownItem"/> entries or templated items, drawn as the
    /// theme's combo box.
    /// </summary>
    public class Dropdown : ComboBox
    {
        protected override Type StyleKeyOverride => typeof(ComboBox);
    }
}
