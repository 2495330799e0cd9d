/*
 * Code-behind that loads its markup, then sets the same automatic activation flag as the FlipCast
 * preview control.
 */
using Avalonia;
using Avalonia.Controls;

using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Previews.Devices;

/// <summary>
/// 通用灯光预览视图容器：仅承接灯光矩阵。
/// </summary>
public partial class GeneralAudioPreviewView : UserControl
{
    public GeneralAudioPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
