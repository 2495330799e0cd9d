using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls
{
    /// <summary>
    /// The shared resources of the controls (their palette), as a dictionary that markup can merge
    /// by type.
    /// </summary>
    public class Resources : ResourceDictionary
    {
        public Resources()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
