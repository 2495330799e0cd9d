using System;
using Avalonia.Controls;

namespace BELDATIX.Controls.Collection
{
    /// <summary>
    /// A selectable list of items, drawn as the theme's list box.
    /// </summary>
    public class ListView : ListBox
    {
        protected override Type StyleKeyOverride => typeof(ListBox);
    }
}
