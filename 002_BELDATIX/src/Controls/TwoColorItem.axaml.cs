/*
 * Shows two colors side by side and tracks which one is selected through the IsColor1Selected
 * styled property. Pressing the left or right border sets that property, and OnPropertyChanged
 * reacts by giving only the selected side a one-unit border.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

namespace BELDATIX.Controls
{
    public partial class TwoColorItem : UserControl
    {
        /// <summary>
        /// Defaults to true, so the first color counts as selected until changed.
        /// </summary>
        public static readonly StyledProperty<bool> IsColor1SelectedProperty = AvaloniaProperty.Register<TwoColorItem, bool>(nameof(IsColor1Selected), true);


        /// <summary>
        /// Defaults to red for the first color and blue for the second.
        /// </summary>
        public static readonly StyledProperty<Color> Color1Property = AvaloniaProperty.Register<TwoColorItem, Color>(nameof(Color1), Color.FromRgb(255, 0, 0));

        public static readonly StyledProperty<Color> Color2Property = AvaloniaProperty.Register<TwoColorItem, Color>(nameof(Color2), Color.FromRgb(0, 0, 255));


        public bool IsColor1Selected
        {
            get { return GetValue(IsColor1SelectedProperty); }
            set { SetValue(IsColor1SelectedProperty, value); }
        }

        public Color Color1
        {
            get => GetValue(Color1Property);
            set => SetValue(Color1Property, value);
        }

        public Color Color2
        {
            get => GetValue(Color2Property);
            set => SetValue(Color2Property, value);
        }

        public TwoColorItem()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Any change to the selection, whether from a click, code or a binding, redraws the
            // borders here.
            if (change.Property == IsColor1SelectedProperty)
            {
                UpdateBorderThickness(IsColor1Selected);
            }
        }

        private void UpdateBorderThickness(bool isLeftColorSelected)
        {
            // The two borders always get opposite thicknesses, so exactly one side shows an
            // outline.
            LeftBorder.BorderThickness = isLeftColorSelected ? new Thickness(1) : new Thickness(0);
            RightBorder.BorderThickness = isLeftColorSelected ? new Thickness(0) : new Thickness(1);
        }


        private void LeftBorder_PointerPressed(object sender, PointerPressedEventArgs e)
        {
            // Sets the property rather than the borders, so the redraw and any bindings follow.
            IsColor1Selected = true;
        }

        private void RightBorder_PointerPressed(object sender, PointerPressedEventArgs e)
        {
            IsColor1Selected = false;
        }
    }
}
