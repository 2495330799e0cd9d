/*
 * Positions a trigger calibration overlay by turning the element's Minimum, Maximum and
 * TriggerLockLevel percentages into two margins, RangeMargin for the band between the limits and
 * SpotMargin for the lock level. The control subscribes to the element's PropertyChanged while
 * loaded or when Element is replaced, and recomputes both margins on those changes and whenever
 * Bounds changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using BELDATIX.Controls.Previews.Models;
namespace BELDATIX.Controls.Previews.Xbox
{
    public partial class TriggerOverlay : TemplatedControl
    {
        /// <summary>
        /// Source of the three percentages; replacing it moves the PropertyChanged subscription to
        /// the new element.
        /// </summary>
        public static readonly StyledProperty<TriggerCalibrationElement> ElementProperty = AvaloniaProperty.Register<TriggerOverlay, TriggerCalibrationElement>(nameof(Element));
        public TriggerCalibrationElement Element
        {
            get => GetValue(ElementProperty);
            set { SetValue(ElementProperty, value); }
        }
        /// <summary>
        /// Top part is the height above Maximum and bottom part the height below Minimum, so the
        /// band spans Minimum to Maximum.
        /// </summary>
        public static readonly StyledProperty<Thickness?> RangeMarginProperty = AvaloniaProperty.Register<TriggerOverlay, Thickness?>(nameof(RangeMargin), defaultValue: new Thickness());
        public Thickness? RangeMargin
        {
            get => GetValue(RangeMarginProperty);
            set { SetValue(RangeMarginProperty, value); }
        }
        /// <summary>
        /// Only the top part is set, placing the spot at TriggerLockLevel measured from the bottom.
        /// </summary>
        public static readonly StyledProperty<Thickness?> SpotMarginProperty = AvaloniaProperty.Register<TriggerOverlay, Thickness?>(nameof(SpotMargin), defaultValue: new Thickness());
        public Thickness? SpotMargin
        {
            get => GetValue(SpotMarginProperty);
            set { SetValue(SpotMarginProperty, value); }
        }
        /// <summary>
        /// Fifty-one values, 0 through 50.
        /// </summary>
        public int[] Marks { get; set; } = Enumerable.Range(0, 51).ToArray();
        public TriggerOverlay()
        {
            InitializeComponent();
        }
        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            if (Element is not null)
            {
                // Detaching first keeps repeated loads from attaching the handler twice.
                Element.PropertyChanged -= Element_PropertyChanged;
                Element.PropertyChanged += Element_PropertyChanged;
                CalculateLayouts();
            }
        }
        protected override void OnUnloaded(RoutedEventArgs e)
        {
            base.OnUnloaded(e);
            if (Element is not null)
            {
                // Detaching stops updates after unload and drops the element's reference to this
                // control.
                Element.PropertyChanged -= Element_PropertyChanged;
            }
        }
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            try
            {
                base.OnPropertyChanged(change);
                if (change.Property == ElementProperty)
                {
                    // The previous element must lose the handler, or its changes would still
                    // update this control.
                    var oldValue = change.GetOldValue<TriggerCalibrationElement>();
                    if (oldValue is not null)
                        oldValue.PropertyChanged -= Element_PropertyChanged;
                    if (Element is not null)
                    {
                        Element.PropertyChanged += Element_PropertyChanged;
                        CalculateLayouts();
                    }
                }
                // Margins scale with Height, so any resize needs new values.
                if (change.Property == BoundsProperty)
                {
                    CalculateLayouts();
                }
            }
            catch (Exception)
            {
            }
        }
        private void Element_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only these properties feed the margins.
            if (e.PropertyName is nameof(TriggerCalibrationElement.Minimum) or nameof(TriggerCalibrationElement.Maximum) or nameof(TriggerCalibrationElement.TriggerLockLevel))
                CalculateLayouts();
        }
        private void CalculateLayouts()
        {
            // Without a measured size the margins would be meaningless.
            if (Bounds.Width <= 0)
                return;
            if (Bounds.Height <= 0)
                return;
            if (Element is null)
                return;
            // Height 200, Maximum 80, Minimum 10: top = 200 * (1 - 0.8) = 40, bottom = 200 * 10 /
            // 100 = 20.
            var topMargin = Bounds.Height * (1 - (Element.Maximum / 100d));
            var bottomMargin = Bounds.Height * Element.Minimum / 100d;
            RangeMargin = new Thickness(0, topMargin, 0, bottomMargin);
            // TriggerLockLevel 25 with Height 200 gives top = 150.
            topMargin = Bounds.Height * (1 - (Element.TriggerLockLevel / 100d));
            SpotMargin = new Thickness(0, topMargin, 0, 0);
        }
    }
}
