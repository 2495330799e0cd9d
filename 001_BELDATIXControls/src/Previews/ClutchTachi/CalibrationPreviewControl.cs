/*
 * Shows a product image with clickable calibration buttons laid over it, and turns pointer clicks
 * and rubber-band drags into select and unselect requests on the bound config. Whenever the config
 * or the control's size changes, SetupChildren rebuilds the overlay: it maps each key layout from
 * image coordinates into the area the image is drawn in, and wraps a button in a Viewbox at that
 * spot. Pointer handlers share the press and move positions and a dragging flag. Press starts a
 * selection rectangle, move grows it once dragging has begun, and release either ends the drag or
 * treats the gesture as a single click. Hits in drawn coordinates are mapped back to the config's
 * own elements by GetOriginCalibrationElement before they are raised.
 */
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BELDATIX.Controls.Helpers;
using BELDATIX.Controls.Previews.Commons;
using BELDATIX.Controls.Previews.Models;
using System;
using System.Collections.Generic;

namespace BELDATIX.Controls.Previews.ClutchTachi
{
    public class CalibrationPreviewControl : Control
    {
        /// <summary>
        /// Setting this rebuilds the whole button overlay through OnPropertyChanged.
        /// </summary>
        public static readonly StyledProperty<CalibrationPreviewConfig> ConfigProperty = AvaloniaProperty.Register<CalibrationPreviewControl, CalibrationPreviewConfig>(nameof(Config));

        public CalibrationPreviewConfig Config
        {
            get { return GetValue(ConfigProperty); }
            set { SetValue(ConfigProperty, value); }
        }

        private Avalonia.Controls.Image _backgroundImage = new Avalonia.Controls.Image();
        private Canvas _canvas = new Canvas();
        private Canvas _selectCanvas = new Canvas();
        private Rectangle _selectZone = new Rectangle();

        /// <summary>
        /// Latest pointer position over this control; with the press position it gives the two
        /// corners of the drag rectangle.
        /// </summary>
        private Point? _mouseMovePosition;
        /// <summary>
        /// Set on press and cleared on every release, so a drag can only begin while a press is
        /// being tracked.
        /// </summary>
        private Point? _mousePressedPosition;
        /// <summary>
        /// Size seen by the last SetupChildren call, used to skip rebuilds when a bounds
        /// notification brings the same rectangle.
        /// </summary>
        private Rect _oldBounds;
        /// <summary>
        /// True from the moment the pointer passes the drag threshold until SelectEnd, and it makes
        /// release run box selection instead of a click.
        /// </summary>
        private bool _isDragging;

        public CalibrationPreviewControl()
        {
            // The selection canvas is added first, so the button canvas is drawn above it.
            VisualChildren.Add(_selectCanvas);
            VisualChildren.Add(_canvas);

            LogicalChildren.Add(_selectCanvas);
            LogicalChildren.Add(_canvas);

            ((ISetLogicalParent)_canvas).SetParent(this);
            ((ISetLogicalParent)_selectCanvas).SetParent(this);

            // A brush that is almost fully transparent still lets the canvas receive pointer input
            // while it looks empty.
            _selectCanvas.Background = new SolidColorBrush(0x01000000);
            _selectCanvas.Name = "Selection";

            // Stays hidden until SetupChildren has filled it for a usable config and size.
            _canvas.IsVisible = false;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == ConfigProperty)
            {
                SetupChildren();
            }
            if (change.Property == BoundsProperty)
            {
                // Layout can report bounds again without any change, and each rebuild recreates
                // every button, so equal bounds are ignored.
                if (!(change.GetNewValue<Rect>()).Equals(_oldBounds))
                {
                    SetupChildren();
                }
            }
        }

        /// <summary>
        /// Tests the point against each element in drawn coordinates, using the rectangle
        /// IncreaseRect(1, ...) derives from it, and returns the matching config element or null
        /// when there is no image or no hit.
        /// </summary>
        private CalibrationElement? GetButtonElementAt(Point point)
        {
            if (Config?.Image == null)
            {
                return null;
            }

            Rect renderRect = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);
            var elements = KeyLayoutCalculator<CalibrationElement>.GetActualKeyLayouts(Config.Image, renderRect, Config.KeyLayouts);

            foreach (var element in elements)
            {
                Rect increasedElementRect = KeyLayoutCalculator<CalibrationElement>.IncreaseRect(1, element);
                if (increasedElementRect.Contains(point))
                {
                    return GetOriginCalibrationElement(element);
                }
            }

            return null;
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);

            if (Config != null)
            {
                _mouseMovePosition = e.GetCurrentPoint(this).Position;

                // A drag begins only after a left-button press that has moved more than 10 pixels
                // on either axis, and only in free selection mode. For example, a move of 8 by 12
                // starts it, while 8 by 9 stays a click.
                if (!_isDragging && _mousePressedPosition.HasValue)
                {
                    if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
                    {
                        var deltaX = Math.Abs(_mousePressedPosition.Value.X - _mouseMovePosition.Value.X);
                        var deltaY = Math.Abs(_mousePressedPosition.Value.Y - _mouseMovePosition.Value.Y);

                        if (deltaX > 10 || deltaY > 10)
                        {
                            if (Config?.FreeSelectionMode ?? false)
                            {
                                _isDragging = true;
                            }
                        }
                    }
                }

                if (_isDragging)
                {
                    SelectMoving();
                }
            }
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (Config != null && Config.Image != null)
            {
                _mousePressedPosition = e.GetCurrentPoint(this).Position;

                if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
                { 
                    SelectStart();
                }
            }
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);
            // Both the drag and click paths need key layouts, so without them a release only
            // clears the press position.
            if (Config != null && Config.Image != null && Config.KeyLayouts != null)
            {
                if (_isDragging)
                {
                    _mouseMovePosition = e.GetCurrentPoint(this).Position;
                    SelectEnd();
                }
                else
                {
                    var currentPoint = e.GetCurrentPoint(this);
                    // Only a left-button release counts as a click; a click on empty space raises
                    // Unselect with no element.
                    if (currentPoint.Properties.PointerUpdateKind == PointerUpdateKind.LeftButtonReleased)
                    {
                        var clickedElements = GetButtonElementAt(e.GetPosition(this));

                        if (clickedElements != null)
                        {
                            Config?.RaiseKeyPressed(KeyPressAction.Select, clickedElements);
                        }
                        else
                        {
                            Config?.RaiseKeyPressed(KeyPressAction.Unselect, null);
                        }
                    }
                }
            }

            // Cleared in every case, so the next drag has to start from a new press.
            _mousePressedPosition = null;
        }

        /// <summary>
        /// Maps a drawn element back to image pixels by subtracting the drawn image origin and
        /// multiplying by image width over drawn width. It then shrinks the result to a centred
        /// rectangle one tenth its size and returns the first config element that contains it,
        /// throwing when none does. Example: image width 1000 drawn 500 wide at X=50, element at
        /// X=150 and width 40, gives X=200 and width 80, then a probe from 236 to 244.
        /// </summary>
        private CalibrationElement? GetOriginCalibrationElement(CalibrationElement renderElement)
        {
            Rect renderRect = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);
            double scale = Config.Image.Size.Width / renderRect.Width;
            Rect scaledButtonRect = new Rect(new Point(renderElement.StartPosition.X - renderRect.X, renderElement.StartPosition.Y - renderRect.Y), renderElement.Size) * scale;

            // Testing only a small centre patch tolerates rounding at the edges of the scaled
            // rectangle.
            scaledButtonRect = scaledButtonRect.CenterRect(new Rect(0, 0, scaledButtonRect.Width / 10, scaledButtonRect.Height / 10));

            foreach (CalibrationElement element in Config.KeyLayouts)
            {
                Rect elementRect = new Rect(element.StartPosition, element.Size);
                if (elementRect.Contains(scaledButtonRect))
                {
                    return element;
                }
            }

            throw new Exception("CalibrationElement not found.");
        }

        /// <summary>
        /// The Viewbox takes the drawn size and position, while the button inside keeps the
        /// element's image-pixel size, so the Viewbox scales the button to fit.
        /// </summary>
        private Control CreateButtonControl(CalibrationElement key, string name)
        {
            var originCalibrationElement = GetOriginCalibrationElement(key);
            var container = new Viewbox()
            {
                Width = key.Size.Width,
                Height = key.Size.Height,
                Margin = new Thickness(key.StartPosition.X, key.StartPosition.Y, 0, 0),
            };

            var buttonControl = new CalibrationButton()
            {
                Width = originCalibrationElement.Size.Width,
                Height = originCalibrationElement.Size.Height,
                Key = originCalibrationElement,
                Name = name,
            };

            // The automation id reuses the positional name Button_N, which follows the order of
            // the computed layouts.
            AutomationProperties.SetAutomationId(buttonControl, buttonControl.Name);

            container.Child = buttonControl;

            return container;
        }

        private void CleanupChildren()
        {
            _canvas.Children.Clear();
        }

        private void SetupChildren()
        {
            if (Config == null || Config.Image == null)
            {
                return;
            }

            // Recorded before the size check, so a zero or invalid size is remembered too and not
            // tried again until the bounds change.
            _oldBounds = this.Bounds;

            // IsNormal rejects zero, NaN, infinite and subnormal sizes, which come up before the
            // first layout pass.
            if (!double.IsNormal(Bounds.Width) || !double.IsNormal(Bounds.Height))
            {
                return;
            }

            CleanupChildren();

            Rect renderRect = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);
            var renderElements = KeyLayoutCalculator<CalibrationElement>.GetActualKeyLayouts(Config.Image, renderRect, Config.KeyLayouts);

            double scale = Config.Image.Size.Width / renderRect.Width;

            var controls = new List<Control>();
            for (int i = 0; i < renderElements.Count; i++)
            {
                CalibrationElement renderKey = renderElements[i];

                Control control = CreateButtonControl(renderKey, $"Button_{i + 1}");

                controls.Add(control);
            }

            _backgroundImage.Source = Config.Image;
            _backgroundImage.Width = renderRect.Width;
            _backgroundImage.Height = renderRect.Height;
            _backgroundImage.Margin = new Thickness(renderRect.X, renderRect.Y, 0, 0);

            if (string.IsNullOrEmpty(_backgroundImage.Name))
            {
                _backgroundImage.Name = "Product_Image";
            }

            // Added order sets stacking: the image at the bottom, then the buttons, then the
            // selection rectangle on top.
            _canvas.Children.Add(_backgroundImage);

            controls.ForEach(c => _canvas.Children.Add(c));
            controls.Clear();

            _canvas.Children.Add(_selectZone);

            _canvas.IsVisible = true;
        }

        /// <summary>
        /// Resets the rectangle to zero size at the press point and styles it from the system
        /// colour: a translucent fill at alpha 0x26 with an opaque one-pixel outline.
        /// </summary>
        private void SelectStart()
        {
            if (!_mousePressedPosition.HasValue)
            {
                return;
            }

            _selectZone.Width = 0;
            _selectZone.Height = 0;

            var systemColor = ColorHelper.GetSystemColor();

            _selectZone.Fill = new SolidColorBrush(new Color(0x26, systemColor.R, systemColor.G, systemColor.B), 1.0);
            _selectZone.Stroke = new SolidColorBrush(systemColor, 1.0);
            _selectZone.StrokeThickness = 1;

            _selectZone.Margin = new Thickness(_mousePressedPosition.Value.X, _mousePressedPosition.Value.Y, 0, 0);
        }

        private void SelectMoving()
        {
            if (!_mousePressedPosition.HasValue || !_mouseMovePosition.HasValue)
            {
                return;
            }

            if (!_selectZone.IsVisible)
            {
                _selectZone.IsVisible = true;
            }

            // Taking the minimum corner and absolute deltas lets the rectangle follow a drag in
            // any direction, for example from a press at (100,100) to (60,130) the rectangle is
            // placed at (60,100) with size 40 by 30.
            var startPositionX = Math.Min(_mousePressedPosition.Value.X, _mouseMovePosition.Value.X);
            var startPositionY = Math.Min(_mousePressedPosition.Value.Y, _mouseMovePosition.Value.Y);
            var deltaX = Math.Abs(_mouseMovePosition.Value.X - _mousePressedPosition.Value.X);
            var deltaY = Math.Abs(_mouseMovePosition.Value.Y - _mousePressedPosition.Value.Y);

            _selectZone.Margin = new Thickness(startPositionX, startPositionY, 0, 0);

            _selectZone.Width = deltaX;

            _selectZone.Height = deltaY;
        }

        /// <summary>
        /// Hides and resets the rectangle and clears dragging before any hit testing, so the drag
        /// state is already closed when a select event is raised.
        /// </summary>
        private void SelectEnd()
        {
            if (Config?.Image == null || !_mousePressedPosition.HasValue || !_mouseMovePosition.HasValue)
            {
                return;
            }

            var startPositionX = Math.Min(_mousePressedPosition.Value.X, _mouseMovePosition.Value.X);
            var startPositionY = Math.Min(_mousePressedPosition.Value.Y, _mouseMovePosition.Value.Y);
            var deltaX = Math.Abs(_mouseMovePosition.Value.X - _mousePressedPosition.Value.X);
            var deltaY = Math.Abs(_mouseMovePosition.Value.Y - _mousePressedPosition.Value.Y);

            _selectZone.IsVisible = false;
            _selectZone.Width = 0;
            _selectZone.Height = 0;
            _isDragging = false;

            var selectedRect = new Rect(startPositionX, startPositionY, deltaX, deltaY);

            Rect renderRect = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);
            var renderElements = KeyLayoutCalculator<CalibrationElement>.GetActualKeyLayouts(Config.Image, renderRect, Config.KeyLayouts);
            // Each intersected element raises its own Select event, so one drag can select several
            // elements in layout order.
            foreach (var key in renderElements)
            {
                Rect increasedKeyRect = KeyLayoutCalculator<CalibrationElement>.IncreaseRect(1, key);

                if (selectedRect.Intersects(increasedKeyRect))
                {
                    var element = GetOriginCalibrationElement(key);
                    if (element != null)
                    {
                        Config?.RaiseKeyPressed(KeyPressAction.Select, element);
                    }
                }
            }
        }
    }
}
