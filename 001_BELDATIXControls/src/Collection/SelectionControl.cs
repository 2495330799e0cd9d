using System;
using Avalonia.Controls;

namespace BELDATIX.Controls.Collection
{
    /// <summary>
    /// A list that keeps one selected item, drawn as the theme's list box; its items and panel come
    /// from the markup that uses it.
    /// </summary>
    public class SelectionControl : ListBox
    {
        protected override Type StyleKeyOverride => typeof(ListBox);
    }
}
