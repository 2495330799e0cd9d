#pragma warning disable CS0108, CS0114
namespace BELDATIX.Controls.Sliders
{
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Documents;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Templates;
    using Avalonia.Data;
    using Avalonia.Data.Converters;
    using Avalonia.Diagnostics;
    using Avalonia.Input;
    using Avalonia.LogicalTree;
    using Avalonia.Media;
    using Avalonia.Media.Imaging;
    using Avalonia.Metadata;
    using Avalonia.Styling;
    using Avalonia.Markup.Xaml;
    
    public partial class ColorSlider : Slider
    {
        /// <summary>
        /// Calls InitializeLayout before InitializeComponent, so whatever it sets up is in place
        /// before the XAML is loaded.
        /// </summary>
        public ColorSlider()
        {
            InitializeLayout();
            InitializeComponent();
        }
        /// <summary>
        /// Loads the XAML through the given service provider, and this path calls only
        /// InitializeComponent.
        /// </summary>
        public ColorSlider(global::System.IServiceProvider serviceProvider) => InitializeComponent(serviceProvider);
        
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void InitializeComponent(IServiceProvider serviceProvider)
        {
            AvaloniaXamlLoader.Load(serviceProvider, this);
        }

        /// <summary>
        /// Each call returns 22 new brushes in a fixed order, so callers get their own instances,
        /// and entries that reuse the same key are still separate objects.
        /// </summary>
        private IBrush[] CreateResourceBrushes()
        {
            return new IBrush[]
            {
                CreateResourceBrush("ColorShadesBlack30"),
                CreateResourceBrush("ColorShadesBlack30"),
                CreateResourceBrush("ColorBrandWhite"),
                CreateResourceBrush("ColorShadesBlack40"),
                CreateResourceBrush("ColorShadesBlack30"),
                CreateFadeBrush(true, 0.3),
                CreateFadeBrush(false, 0.3),
                CreateResourceBrush("ColorShadesBlack30"),
                CreateResourceBrush("ColorShadesBlack20", 0.4),
                CreateResourceBrush("ColorShadesBlack08", 0.4),
                new SolidColorBrush { Color = Avalonia.Media.Color.FromUInt32(0xFFD8D8D7) },
                CreateResourceBrush("SystemAccentColor", 0.4),
                new SolidColorBrush { Color = Avalonia.Media.Color.FromUInt32(0xFFF0F0F0) },
                CreateResourceBrush("ColorShadesBlack40", 0.4),
                CreateResourceBrush("ColorShadesWhite20"),
                CreateResourceBrush("ColorShadesBlack40"),
                CreateResourceBrush("ColorBrandWhite"),
                CreateResourceBrush("ColorShadesBlack30"),
                CreateResourceBrush("ColorShadesWhite20"),
                CreateFadeBrush(true, 1d),
                CreateFadeBrush(false, 1d),
                CreateResourceBrush("ColorShadesWhite30"),
            };
        }

        /// <summary>
        /// Binding Color to the resource observable makes the brush pick up later changes to that
        /// resource. Opacity is set on the brush, on top of any alpha in the color itself.
        /// </summary>
        private SolidColorBrush CreateResourceBrush(string colorKey, double opacity = 1d)
        {
            var brush = new SolidColorBrush();
            brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable(colorKey));
            brush.Opacity = opacity;
            return brush;
        }

        /// <summary>
        /// Relative points make the gradient span whatever bounds it paints: a vertical fade runs
        /// from top center to bottom center, otherwise it runs from left middle to right middle.
        /// </summary>
        private LinearGradientBrush CreateFadeBrush(bool vertical, double opacity)
        {
            var brush = new LinearGradientBrush
            {
                StartPoint = vertical
                    ? new RelativePoint(0.5, 0d, RelativeUnit.Relative)
                    : new RelativePoint(0d, 0.5, RelativeUnit.Relative),
                EndPoint = vertical
                    ? new RelativePoint(0.5, 1d, RelativeUnit.Relative)
                    : new RelativePoint(1d, 0.5, RelativeUnit.Relative),
                Opacity = opacity
            };

            var firstStop = new GradientStop { Offset = 0d };
            // The start stop's color is bound to a theme resource, while the end stop at offset 1
            // uses a fixed color.
            firstStop.Bind(GradientStop.ColorProperty, this.GetResourceObservable("ColorShadesBlack30"));
            brush.GradientStops.Add(firstStop);
            brush.GradientStops.Add(new GradientStop { Color = Avalonia.Media.Color.FromUInt32(0x17FFFFFF), Offset = 1d });
            return brush;
        }
    }
}
