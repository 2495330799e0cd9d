/*
 * A user control that builds its content from its paired XAML when constructed and exposes a
 * styled Orientation property.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Scroll
{
    public class ScrollBar : UserControl
    {
        public static readonly StyledProperty<Orientation> OrientationProperty =
            AvaloniaProperty.Register<ScrollBar, Orientation>(nameof(Orientation), Orientation.Vertical);
        public Orientation Orientation
        {
            get => GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public ScrollBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing false skips loading the XAML, so the control gets no markup-defined content.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml is true)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
