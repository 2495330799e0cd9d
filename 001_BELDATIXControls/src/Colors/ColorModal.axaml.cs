using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace BELDATIX.Controls.Colors
{
    public class ColorModal : UserControl
    {
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        internal global::BELDATIX.Controls.Colors.ColorPicker PART_ColorPicker;
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        internal global::BELDATIX.Controls.Colors.SwatchList PART_Swatches;
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        internal global::Avalonia.Controls.Border PART_ShadowBox;
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        internal global::Avalonia.Controls.Border PART_Border;
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        internal global::Avalonia.Controls.Border PART_InnerBorder;
        public static readonly StyledProperty<ColorItem?> ColorProperty =
            AvaloniaProperty.Register<ColorModal, ColorItem?>(
                nameof(Color),
                defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        public ColorItem? Color
        {
            get => GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
        public static readonly StyledProperty<ObservableCollection<ColorItem>> ColorPaletteProperty =
            AvaloniaProperty.Register<ColorModal, ObservableCollection<ColorItem>>(
                nameof(ColorPalette),
                defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

        public ObservableCollection<ColorItem> ColorPalette
        {
            get => GetValue(ColorPaletteProperty);
            set => SetValue(ColorPaletteProperty, value);
        }
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
        }

        public ColorModal()
        {
            InitializeComponent();
        }
        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);

            // Force remove Popup background
            if (VisualRoot is PopupRoot popupRoot && popupRoot.Background != null)
            {
                popupRoot.Background = null;
            }
        }
        internal void ShowDevTools()
        {
        }
        [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
        [ExcludeFromCodeCoverage]
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            var nameScope = this.FindNameScope();
            PART_ColorPicker = nameScope?.Find<global::BELDATIX.Controls.Colors.ColorPicker>("PART_ColorPicker")!;
            PART_Swatches = nameScope?.Find<global::BELDATIX.Controls.Colors.SwatchList>("PART_Swatches")!;
            PART_ShadowBox = nameScope?.Find<global::Avalonia.Controls.Border>("PART_ShadowBox")!;
            PART_Border = nameScope?.Find<global::Avalonia.Controls.Border>("PART_Border")!;
            PART_InnerBorder = nameScope?.Find<global::Avalonia.Controls.Border>("PART_InnerBorder")!;
        }

    }
}
