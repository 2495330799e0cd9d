#pragma warning disable CS0612,CS0618

using System.Dynamic;

using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Metadata;
using Avalonia.Controls.Metadata;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;

using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Internals;


namespace BELDATIX.Controls.Sliders
{
    /// <summary>
    /// Declares the :down pseudo-class for styles; the thumb's nested rings and value tooltip come
    /// from this class's XAML half.
    /// </summary>
    [PseudoClasses(":down")]
    public partial class CenteredBalanceSlider : Slider
    {
    }
}
#pragma warning restore CS0612,CS0618
