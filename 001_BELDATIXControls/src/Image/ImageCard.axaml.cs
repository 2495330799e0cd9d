/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using BELDATIX.Controls.Helpers;

namespace BELDATIX.Controls.Image;

public partial class ImageCard : UserControl
{
    public ImageCard()
    {
        InitializeComponent();
    }
}
