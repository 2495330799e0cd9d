/*
 * Builds Avalonia data templates that render dropdown entries as DropdownItem controls, either
 * showing the bound item itself or combining two of its properties. Both static fields come from
 * separate calls to the plain-text factory, so they are distinct template instances.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using BELDATIX.Controls.Buttons;

namespace BELDATIX.Views.General
{
    public partial class GeneralSettingsView : UserControl
    {
        private static readonly IDataTemplate FirstItemTemplate = CreateTextItemTemplate();

        private static readonly IDataTemplate SecondItemTemplate = CreateTextItemTemplate();

        // Dropdown entry whose text is the bound item itself.
        private static IDataTemplate CreateTextItemTemplate()
        {
            // A Binding with no path targets the DataContext, which the template sets to the item
            // being shown.
            return new FuncDataTemplate<object>((_, _) => new DropdownItem
            {
                [!DropdownItem.TextProperty] = new Binding()
            });
        }

        // Dropdown entry whose text shows two values of the item as "first (second)".
        private static IDataTemplate CreateFormattedItemTemplate(string firstPath, string secondPath)
        {
            // For example, paths "Name" and "Code" on an item with Name "German" and Code "de"
            // give "German (de)".
            return new FuncDataTemplate<object>((_, _) => new DropdownItem
            {
                [!DropdownItem.TextProperty] = new MultiBinding
                {
                    StringFormat = "{0} ({1})",
                    Bindings =
                    {
                        new Binding(firstPath),
                        new Binding(secondPath)
                    }
                }
            });
        }
    }
}
