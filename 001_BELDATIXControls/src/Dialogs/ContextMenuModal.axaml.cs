/*
 * A context menu control whose constructor loads its layout from the paired markup file.
 */
using Avalonia;
using Avalonia.Controls;
namespace BELDATIX.Controls.Dialogs
{
    public partial class ContextMenuModal : ContextMenu
    {
        public ContextMenuModal()
        {
            InitializeComponent();
        }
    }
}
