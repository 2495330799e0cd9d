/*
 * Draws and drives one draggable point for an equalizer band on an AdvancedEqualizerCanvas.
 * Dragging maps the pointer position through the canvas's XToFreq and YToGain into the band's
 * Frequency and Gain, clamped to the canvas ranges. Releasing the pointer asks the canvas to
 * rearrange its bands. A second press within 300 ms resets the band to its defaults, and Delete
 * removes it. Focus marks the band as focused on the canvas and shows a glow, and the core's
 * colour follows the band's Color.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

namespace BELDATIX.Controls.Composed.Audio
{
    public partial class FrequencyBandHandle : UserControl
    {
        public static readonly StyledProperty<double> CenterXProperty =
            AvaloniaProperty.Register<FrequencyBandHandle, double>(nameof(CenterX), defaultValue: 0.0, defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public static readonly StyledProperty<double> CenterYProperty =
            AvaloniaProperty.Register<FrequencyBandHandle, double>(nameof(CenterY), defaultValue: 0.0, defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public double CenterX
        {
            get => GetValue(CenterXProperty);
            set => SetValue(CenterXProperty, value);
        }

        public double CenterY
        {
            get => GetValue(CenterYProperty);
            set => SetValue(CenterYProperty, value);
        }

        public EqualizerBand Band { get; }

        private readonly AdvancedEqualizerCanvas _parent;
        private bool _isDragging = false;
        private Border? _PART_Core;
        private DateTime _lastClickTime;
        private Point _startPoint;
        private bool _isPressed;

        /// <summary>
        /// Sets no parent, no band and no transform; only the two-argument constructor does that.
        /// </summary>
        public FrequencyBandHandle() {
            InitializeComponent();
        }
        public FrequencyBandHandle(AdvancedEqualizerCanvas parent, EqualizerBand band)
        {
            InitializeComponent();
            _parent = parent;
            Band = band;
            this.Focusable = true;

            if (band != null)
            {
                // Only Color changes are handled, and only the core's background is repainted.
                band.PropertyChanged += (s, e) => {
                    if (e.PropertyName == nameof(EqualizerBand.Color))
                        UpdateCoreColor();
                };
            }

            // The offset is bound to CenterX/CenterY, so changing those moves the handle visually
            // without a new layout pass.
            var transform = new TranslateTransform();
            transform.Bind(TranslateTransform.XProperty, new Avalonia.Data.Binding(nameof(CenterX)) { Source = this });
            transform.Bind(TranslateTransform.YProperty, new Avalonia.Data.Binding(nameof(CenterY)) { Source = this });
            this.RenderTransform = transform;
        }

        protected override void OnApplyTemplate(Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            _PART_Core = e.NameScope.Get<Border>("PART_Core");
            // The colour is applied here too because the band's colour may be set before the
            // template exists; until then UpdateCoreColor does nothing.
            UpdateCoreColor();
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);

            // On the first press _lastClickTime is DateTime.MinValue, so the gap is huge and never
            // counts as a double click.
            var timeSinceLastClick = DateTime.Now - _lastClickTime;

            if (timeSinceLastClick.TotalMilliseconds < 300)
            {
                e.Handled = true;

                // Si la bande a un ID valide, on lui applique les valeurs par défaut de AdvancedEqualizerPanel.DEFAULT_FREQUENCIES
                if (Band != null && Band.Id >= 0 && Band.Id < AdvancedEqualizerPanel.DEFAULT_FREQUENCIES.Length)
                {
                    Band.Frequency = AdvancedEqualizerPanel.DEFAULT_FREQUENCIES[Band.Id];
                    Band.QFactor = 1.0;
                    Band.Gain = 0.0; // Ajout du paramètre Gain à 0
                    Band.BandType = EqualizerBandType.Bell; // Valeur par défaut
                }

                return;
            }

            // Only a press that is not a double click resets the timing reference.
            _lastClickTime = DateTime.Now;

            var point = e.GetCurrentPoint(this);
            if (point.Properties.IsLeftButtonPressed)
            {
                // The start point is taken in canvas coordinates, the same space used in
                // OnPointerMoved, so the handle's own translation does not distort the distance.
                _startPoint = e.GetPosition(_parent);
                _isPressed = true;

                e.Handled = true;
            }
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);

            _isDragging = false;
            // Every release, even a click without movement, triggers RearrangeBands.
            _isPressed = false;

            // Après le déplacement du handle (ou tout changement de position)
            _parent?.RearrangeBands(Band);
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);
            var position = e.GetPosition(_parent);

            if (!_isDragging && _isPressed)
            {
                // The drag starts at 4 pixels on either axis: from (100,50), a move to (103,53)
                // does not start it, but (104,50) does.
                if (Math.Abs(position.X - _startPoint.X) >= 4 || Math.Abs(position.Y - _startPoint.Y) >= 4)
                {
                    _isDragging = true;
                }
            }

            if (_isDragging)
            {
                // The cast truncates; for example, if the smallest entry in Frequencies is 20, a
                // mapped 19.7 becomes 19 and is then clamped to 20.
                int freq = (int)_parent.XToFreq(position.X);

                // Validation des limites pour la fréquence
                if (freq < _parent.Frequencies.Min())
                    freq = _parent.Frequencies.Min();
                if (freq > _parent.Frequencies.Max())
                    freq = _parent.Frequencies.Max();

                // The gain stays a double and is clamped only to the smallest and largest values
                // in Gains.
                double gain = _parent.YToGain(position.Y);

                // Validation des limites pour le gain
                if (gain < _parent.Gains.Min())
                    gain = _parent.Gains.Min();
                if (gain > _parent.Gains.Max())
                    gain = _parent.Gains.Max();

                Band.Frequency = freq;
                Band.Gain = gain;
                // The glow is rebuilt on every move step while dragging.
                UpdateShadowEffect();
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Key events reach the handle only while it has focus, which the constructor enables
            // through Focusable.
            if (e.Key == Key.Delete)
                _parent.RemoveBand(Band);
        }

        private void UpdateCoreColor()
        {
            if (_PART_Core != null)
                _PART_Core.Background = new SolidColorBrush(Band.Color, 1.0);
        }

        private void UpdateShadowEffect()
        {
            var shadow = new DropShadowEffect
            {
                Color = Band.Color,
                BlurRadius = 16,
                OffsetX = 0,
                OffsetY = 0
            };
            this.Effect = shadow;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == IsFocusedProperty)
            {
                // Gaining focus reports this band to the canvas and adds the glow; losing focus
                // removes any effect, including a glow left over from dragging.
                if (change.GetNewValue<bool>())
                {
                    _parent.SetFocusedBand(Band);

                    UpdateShadowEffect();
                }
                else
                    this.Effect = null;
            }
        }
    }
}
