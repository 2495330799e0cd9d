/*
 * Code-behind that builds the preview control from its markup and then switches on the shared
 * automatic activation flag.
 */
using Avalonia;
using Avalonia.Controls;

using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Previews.Devices;

/// <summary>
/// FlipCast 专属预览位：灯光矩阵 + 输入静音指示。
/// </summary>
public partial class FlipCastAudioPreviewView : UserControl
{
    public FlipCastAudioPreviewView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
