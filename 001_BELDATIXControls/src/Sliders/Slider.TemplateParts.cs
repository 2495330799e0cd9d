using Avalonia;
using Avalonia.Controls.Metadata;
using Avalonia.Automation.Peers;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Metadata;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Internals;

namespace BELDATIX.Controls.Sliders
{
    [PseudoClasses(StdPseudoclasses.Vertical)]
    [TemplatePart("PART_OuterBorder", typeof(Border))]
    [TemplatePart("PART_InnerBorder", typeof(Border))]
    [TemplatePart("PART_Core", typeof(Border))]
    [TemplatePart("PART_EffectBorder", typeof(Grid))]
    [TemplatePart("PART_AscentBorder", typeof(Border))]
    [TemplatePart("PART_DescentBorder", typeof(Border))]
    [TemplatePart("PART_PrefixBorder", typeof(Border))]
    [TemplatePart("PART_SuffixBorder", typeof(Border), IsRequired = false)]
    [TemplatePart("PART_TrackableBorder", typeof(Border))]
    [TemplatePart("PART_ThumbOuterBorder", typeof(Border))]
    [TemplatePart("PART_ThumbInnerBorder", typeof(Border))]
    [TemplatePart("PART_ThumbCoreBorder", typeof(Border))]
    [TemplatePart("PART_GridLine", typeof(Line))]
    [TemplatePart("PART_TickTipControl", typeof(ValuePopup), IsRequired = false)]
    public partial class Slider : Avalonia.Controls.Slider
    {
    }
}
