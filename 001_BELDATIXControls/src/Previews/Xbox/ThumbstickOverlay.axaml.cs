/*
 * Derives the ring geometry of a thumbstick calibration overlay from a
 * ThumbstickCalibrationElement and exposes it as styled properties for the control template to
 * bind to. Assigning Element subscribes the control to that element's change notifications and
 * triggers an immediate recalculation. Loading re-subscribes and unloading unsubscribes.
 * CalculateStrokes turns the element's Minimum and Maximum percentages into border, outer-core and
 * inner-stroke radii, plus a ":filled" pseudo-class.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using BELDATIX.Controls.Previews.Models;
using System;
using System.Diagnostics;

namespace BELDATIX.Controls.Previews.Xbox
{
    public partial class ThumbstickOverlay : TemplatedControl
    {
        /// <summary>
        /// Element is the only input here; the other styled properties in this class are written by
        /// CalculateStrokes from its values.
        /// </summary>
        public static readonly StyledProperty<ThumbstickCalibrationElement> ElementProperty = AvaloniaProperty.Register<ThumbstickOverlay, ThumbstickCalibrationElement>(nameof(Element));
        public ThumbstickCalibrationElement Element
        {
            get => GetValue(ElementProperty);
            set => SetValue(ElementProperty, value);
        }

        public static readonly StyledProperty<CornerRadius> BorderCornerRadiusProperty = AvaloniaProperty.Register<ThumbstickOverlay, CornerRadius>(nameof(BorderCornerRadius));
        public CornerRadius BorderCornerRadius
        {
            get => GetValue(BorderCornerRadiusProperty);
            set => SetValue(BorderCornerRadiusProperty, value);
        }

        public static readonly StyledProperty<CornerRadius> OuterCoreCornerRadiusProperty = AvaloniaProperty.Register<ThumbstickOverlay, CornerRadius>(nameof(OuterCoreCornerRadius));
        public CornerRadius OuterCoreCornerRadius
        {
            get => GetValue(OuterCoreCornerRadiusProperty);
            set => SetValue(OuterCoreCornerRadiusProperty, value);
        }

        public static readonly StyledProperty<Thickness> OuterCoreThicknessProperty = AvaloniaProperty.Register<ThumbstickOverlay, Thickness>(nameof(OuterCoreThickness));
        public Thickness OuterCoreThickness
        {
            get => GetValue(OuterCoreThicknessProperty);
            set => SetValue(OuterCoreThicknessProperty, value);
        }

        public static readonly StyledProperty<CornerRadius> InnerStrokeCornerRadiusProperty = AvaloniaProperty.Register<ThumbstickOverlay, CornerRadius>(nameof(InnerStrokeCornerRadius));
        public CornerRadius InnerStrokeCornerRadius
        {
            get => GetValue(InnerStrokeCornerRadiusProperty);
            set => SetValue(InnerStrokeCornerRadiusProperty, value);
        }

        public ThumbstickOverlay()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
        {
            base.OnLoaded(e);

            if (Element != null)
            {
                // Removing before adding keeps exactly one subscription when OnPropertyChanged
                // already subscribed because Element was assigned before loading.
                Element.PropertyChanged -= Element_PropertyChanged;
                Element.PropertyChanged += Element_PropertyChanged;
                CalculateStrokes();
            }
        }

        protected override void OnUnloaded(Avalonia.Interactivity.RoutedEventArgs e)
        {
            base.OnUnloaded(e);

            // Unsubscribing on unload keeps the element from still calling into a detached
            // control; OnLoaded adds the handler back.
            if (Element != null)
                Element.PropertyChanged -= Element_PropertyChanged;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            // Any exception raised while handling a property change is written to debug output and
            // not rethrown.
            try
            {
                base.OnPropertyChanged(change);

                if (change.Property == ElementProperty)
                {
                    // Detaching from the previous element stops its later Minimum or Maximum
                    // changes from recalculating this control.
                    if (change.GetOldValue<ThumbstickCalibrationElement>() is ThumbstickCalibrationElement oldElement) 
                        oldElement.PropertyChanged -= Element_PropertyChanged;

                    if (Element != null)
                    {
                        Element.PropertyChanged += Element_PropertyChanged;
                        CalculateStrokes();
                    }
                }
            }
            catch (Exception ex) { Debug.WriteLine(ex); }
        }

        private void Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Minimum and Maximum changes trigger a recalculation, so a change to the
            // element's CornerRadius or Scale shows only after the next load or Element
            // assignment.
            if (e.PropertyName == nameof(ThumbstickCalibrationElement.Minimum) || e.PropertyName == nameof(ThumbstickCalibrationElement.Maximum))
                CalculateStrokes();
        }

        private void CalculateStrokes()
        {
            if (Element == null) return;

            CornerRadius = new CornerRadius(Element.CornerRadius); 

            // Clamping limits Maximum to at most 100 and Minimum to at least 0, treating both as
            // percentages of the usable ring depth.
            var max = Math.Min(Element.Maximum, 100);
            var min = Math.Max(Element.Minimum, 0);

            // Example: with an element CornerRadius of 54, diameter is 53 and width is 5, so the
            // usable depth (diameter - width) is 48.
            double diameter = Element.CornerRadius * 53.0 / 54.0;
            var width = Element.CornerRadius * 5.0 / 54.0;

            // calculate outer strokes values
            var cs = (diameter - width) * (max - min) / 100;
            // With depth 48, max 80 and min 20: cs = 48*60/100 = 28.8 and cr = 48*80/100 + 5 =
            // 43.4.
            var cr = (diameter - width) * max / 100 + width;

            BorderCornerRadius = new CornerRadius(diameter);
            OuterCoreThickness = new Thickness(cs, cs, cs, cs);
            OuterCoreCornerRadius = new CornerRadius(cr);
            // ":filled" is set only when the clamped minimum is 0, so the template can style the
            // full-range case differently.
            PseudoClasses.Set(":filled", min == 0);

            // calculate inner stroke
            cr = min / 100.0 * (diameter - width) + 6 * Element.Scale.Value;
            InnerStrokeCornerRadius = new CornerRadius(cr);
        }
    }
}
