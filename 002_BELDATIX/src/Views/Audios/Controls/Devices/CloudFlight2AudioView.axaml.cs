using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Styling;
using Avalonia.Svg;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Views;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Collection;
using BELDATIX.ViewModels.Audios.Controls.Devices;

namespace BELDATIX.Views.Audios.Controls.Devices;

public partial class CloudFlight2AudioView : UserControl
{
    public CloudFlight2AudioView()
    {
        InitializeComponent(loadXaml: true);
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }
}
