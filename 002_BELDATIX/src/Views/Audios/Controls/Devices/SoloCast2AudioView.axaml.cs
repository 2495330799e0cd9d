using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using BELDATIX.Common.Views;

namespace BELDATIX.Views.Audios.Controls.Devices
{
    public class SoloCast2AudioView : UserControl
    {
        public SoloCast2AudioView()
        {
            InitializeComponent();
            ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
