using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Views.Effects.Hardware
{
    public partial class AlternatingView : UserControl
    {
        public AlternatingView()
        {
            this.InitializeComponent();
        }
    }
}
