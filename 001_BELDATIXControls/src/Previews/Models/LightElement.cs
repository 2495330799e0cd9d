/*
 * Light preview element that adds one observable fill-size rate to RenderElementBase, defaulting
 * to 1.4.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models
{
    public partial class LightElement : RenderElementBase
    {
        [ObservableProperty]
        private double _fillColorSizeRate = 1.4;

        public LightElement() : base()
        {
        }
    }
}
