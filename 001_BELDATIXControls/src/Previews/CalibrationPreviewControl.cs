/*
 * Shows the configured calibration image on an internal canvas and places one scaled button over
 * each key layout that can be traced back to the config's layouts. It reports selections back
 * through the config. A dictionary maps each config layout (image pixel coordinates) to its
 * rendered copy (control coordinates). The initial build, resize rescaling and both hit-testing
 * paths all use this map. The first layout or a config change rebuilds everything, while later
 * size changes rescale the existing children in place. A left press always records a drag start.
 * In free selection mode, moving draws a rectangle and releasing selects every intersecting
 * button; otherwise releasing selects the single button under the pointer or clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Media;
using BELDATIX.Controls.Helpers;
using BELDATIX.Controls.Previews.ClutchTachi;
using BELDATIX.Controls.Previews.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Previews;

public class CalibrationPreviewControl : Control
{
    public static readonly StyledProperty<CalibrationPreviewConfig?> ConfigProperty =
        AvaloniaProperty.Register<CalibrationPreviewControl, CalibrationPreviewConfig?>(nameof(Config));

    public CalibrationPreviewConfig? Config
    {
        set => SetValue(ConfigProperty, value);
        get => GetValue(ConfigProperty);
    }

    private readonly Canvas _canvas = new();

    private readonly Rectangle _draggingArea = new();

    private Point? _draggingStartPoint;

    private Rect _previousBounds;
    private Rect _previousRenderImageLayout;

    private readonly Dictionary<CalibrationElement, CalibrationElement> _originToRenderMap = [];

    public CalibrationPreviewControl()
    {
        InitCanvas(_canvas);
    }

    /// <summary>
    /// Attaches the canvas as both visual and logical child and sets this control as its logical
    /// parent, so the canvas is measured, rendered and reached by styles and resources.
    /// </summary>
    private void InitCanvas(Canvas targetCanvas, SolidColorBrush? background = null)
    {
        VisualChildren.Add(targetCanvas);
        LogicalChildren.Add(targetCanvas);
        ((ISetLogicalParent)targetCanvas).SetParent(this);

        if (background != null)
        {
            targetCanvas.Background = background;
        }
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        // Pointer handlers do nothing until a config is set. A left press records the drag start
        // even outside free selection mode, but only free selection mode uses it afterwards.
        if (Config == null) return;

        var point = e.GetCurrentPoint(this);
        if (point.Properties.IsLeftButtonPressed)
        {
            StartDraggingArea(point.Position);
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);
        if (Config == null) return;

        // The rectangle only follows the pointer while a press started a drag and the left button
        // is still held.
        if (Config.FreeSelectionMode && _draggingStartPoint.HasValue)
        {
            var point = e.GetCurrentPoint(this);
            if (point.Properties.IsLeftButtonPressed)
            {
                CalculateDraggingArea(_draggingStartPoint.Value, point.Position);
            }
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        if (Config == null) return;

        var currentPointer = e.GetCurrentPoint(this);
        if (Config.FreeSelectionMode)
        {
            if (currentPointer.Properties.PointerUpdateKind == PointerUpdateKind.LeftButtonReleased &&
                _draggingStartPoint != null)
            {
                StopDraggingArea(currentPointer.Position);
            }
        }
        else
        {
            // Hit-tests rendered rectangles in dictionary order, so with overlapping buttons the
            // first match wins. A miss yields a default pair with a null key, which becomes an
            // Unselect.
            var item = _originToRenderMap.FirstOrDefault(x =>
                IsPointInside(x.Value.StartPosition, x.Value.Size, currentPointer.Position));
            if (item.Key != null)
            {
                Config.RaiseKeyPressed(KeyPressAction.Select, item.Key);
            }
            else
            {
                Config.RaiseKeyPressed(KeyPressAction.Unselect, null);
            }
        }

    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == BoundsProperty)
        {
            var newBounds = change.GetNewValue<Rect>();
            // A full build runs on the first layout or whenever nothing has been built yet, for
            // example because the image was missing earlier. Later size changes only rescale, and
            // an equal size does nothing.
            if (_previousBounds == default || _canvas.Children.Count == 0 || _originToRenderMap.Count == 0)
            {
                InitAllElements(newBounds);
            }
            else if (!newBounds.Equals(_previousBounds))
            {
                UpdateLayoutByBounds(newBounds);
            }
        }
        else if (change.Property == ConfigProperty && Bounds != default)
        {
            // A new config after layout rebuilds at the current size; without an image the old
            // content is removed.
            _canvas.Children.Clear();
            _originToRenderMap.Clear();
            InitAllElements(Bounds);
        }
    }

    private void UpdateLayoutByBounds(Rect newBounds)
    {
        if (Config == null || Config.Image == null)
        {
            return;
        }

        // Rescales instead of rebuilding so existing button instances and their names survive a
        // resize. A missing or empty previous layout cannot provide a ratio, so it falls back to a
        // full build.
        var currentImageLayout = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, newBounds);
        if (_previousRenderImageLayout == default || _previousRenderImageLayout.Width <= 0 || _previousRenderImageLayout.Height <= 0)
        {
            InitAllElements(newBounds);
            return;
        }

        var scaleX = currentImageLayout.Width / _previousRenderImageLayout.Width;
        var scaleY = currentImageLayout.Height / _previousRenderImageLayout.Height;

        var imgControl = _canvas.Children.OfType<Avalonia.Controls.Image>()
            .FirstOrDefault(img => img.Source == Config.Image);
        if (imgControl != null)
        {
            imgControl.Width = currentImageLayout.Width;
            imgControl.Height = currentImageLayout.Height;
            imgControl.Margin = new Thickness(currentImageLayout.X, currentImageLayout.Y, 0, 0);
        }

        foreach (var child in _canvas.Children.OfType<Control>())
        {
            if (child == imgControl)
            {
                continue;
            }

            if (child is Viewbox renderControl && renderControl.Child is CalibrationButton button)
            {
                var originElement = button.Key;
                if (!_originToRenderMap.TryGetValue(originElement, out var renderElement))
                {
                    continue;
                }

                var oldMargin = renderControl.Margin;
                var oldW = !double.IsNaN(renderControl.Width) ? renderControl.Width : renderControl.Bounds.Width;
                var oldH = !double.IsNaN(renderControl.Height) ? renderControl.Height : renderControl.Bounds.Height;
                // Offsets are taken relative to the old image origin and scaled by the image size
                // ratio. Example: old image X=10, width 400; new X=30, width 800 gives scaleX 2,
                // so a margin of 110 becomes 30 + 100*2 = 230 and width 40 becomes 80.
                var relOldX = oldMargin.Left - _previousRenderImageLayout.X;
                var relOldY = oldMargin.Top - _previousRenderImageLayout.Y;

                var newX = currentImageLayout.X + relOldX * scaleX;
                var newY = currentImageLayout.Y + relOldY * scaleY;
                var newW = Math.Max(0, oldW * scaleX);
                var newH = Math.Max(0, oldH * scaleY);

                renderControl.Width = newW;
                renderControl.Height = newH;
                renderControl.Margin = new Thickness(newX, newY, 0, 0);
                
                // Keeps the mapped render element in step with the moved viewbox so later pointer
                // hit tests use the new rectangle.
                renderElement.StartPosition = new Point(newX, newY);
                renderElement.Size = new Size(newW, newH);
            }
        }

        _previousBounds = newBounds;
        _previousRenderImageLayout = currentImageLayout;
    }

    private void InitAllElements(Rect bounds)
    {
        if (Config == null || Config.Image == null)
        {
            return;
        }

        // Children are added in draw order: image first, then buttons, then the drag rectangle
        // last so it is painted above everything.
        _canvas.Children.Clear();
        _originToRenderMap.Clear();

        var renderImagePositionLayout = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, bounds);
        // The render layouts are in control coordinates; each is matched back to a config layout
        // before a button is created, and layouts that match nothing get no button.
        var renderLayouts = KeyLayoutCalculator<CalibrationElement>.GetActualKeyLayouts(Config.Image, renderImagePositionLayout, Config.KeyLayouts);

        var renderImage = new Avalonia.Controls.Image
        {
            Source = Config.Image,
            Width = renderImagePositionLayout.Width,
            Height = renderImagePositionLayout.Height,
            Margin = new Thickness(renderImagePositionLayout.X, renderImagePositionLayout.Y, 0, 0),
        };
        _canvas.Children.Add(renderImage);

        for (var i = 0; i < renderLayouts.Count; i++)
        {
            // The index-based name doubles as the automation id, so ids follow the order of the
            // calculated layouts.
            var name = $"Button_{i}";
            var renderButton = CreateCalibrationButton(renderLayouts[i], name);
            if (renderButton != null)
            {
                _canvas.Children.Add(renderButton);
            }
        }

        _canvas.Children.Add(_draggingArea);

        _canvas.IsVisible = true;
        _previousBounds = bounds;
        _previousRenderImageLayout = renderImagePositionLayout;
    }

    private Viewbox? CreateCalibrationButton(CalibrationElement renderElement, string name)
    {
        var originButtonElement = GetOriginButtonElement(renderElement);
        if (originButtonElement == null)
        {
            return null;
        }
        
        // Dictionary.Add throws if two render layouts resolve to the same config layout.
        _originToRenderMap.Add(originButtonElement, renderElement);

        // The button keeps the config layout's native size while the viewbox stretches it to the
        // rendered size.
        var calibrationButton = new CalibrationButton
        {
            Key = originButtonElement,
            Width = originButtonElement.Size.Width,
            Height = originButtonElement.Size.Height
        };

        calibrationButton.Name = name;
        AutomationProperties.SetAutomationId(calibrationButton, name);

        var viewbox = new Viewbox
        {
            Child = calibrationButton,
            Width = renderElement.Size.Width,
            Height = renderElement.Size.Height,
            Margin = new Thickness(renderElement.StartPosition.X, renderElement.StartPosition.Y, 0, 0),
        };
        return viewbox;
    }

    private CalibrationElement? GetOriginButtonElement(CalibrationElement renderKey)
    {
        if (Config == null || Config.Image == null)
        {
            return null;
        }

        // Uses the control's current Bounds, not the bounds passed to InitAllElements, to undo the
        // image placement.
        var renderImagePositionLayout = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);

        var scale = Config.Image.Size.Width / renderImagePositionLayout.Width;
        // Maps the rendered rectangle back to image pixels, using the width ratio for both axes.
        // It then shrinks it to a centred rectangle one tenth the size so small rounding at the
        // edges still fits inside the source layout. Example: image width 1000 drawn 500 wide at
        // X=20, key at X=120 and 40 wide gives scale 2, X=200, width 80, and a centred probe 8
        // wide.
        var targetRect = new Rect(new Point(renderKey.StartPosition.X - renderImagePositionLayout.X, renderKey.StartPosition.Y - renderImagePositionLayout.Y), renderKey.Size) * scale;
        targetRect = targetRect.CenterRect(new Rect(0, 0, targetRect.Width / 10, targetRect.Height / 10));
        // Returns the first config layout that fully contains the probe, or null if none does.
        foreach (var layout in Config.KeyLayouts)
        {
            var rect = new Rect(layout.StartPosition, layout.Size);
            if (rect.Contains(targetRect))
            {
                return layout;
            }
        }

        return null;
    }

    private void StartDraggingArea(Point startPoint)
    {
        var systemColor = ColorHelper.GetSystemColor();
        _draggingArea.Width = 0;
        _draggingArea.Height = 0;
        // Alpha 38 of 255 gives a fill of roughly 15% opacity in the system colour, with a
        // full-opacity outline.
        _draggingArea.Fill = new SolidColorBrush(Color.FromArgb(38, systemColor.R, systemColor.G, systemColor.B));
        _draggingArea.Stroke = new SolidColorBrush(systemColor);
        _draggingArea.StrokeThickness = 1;
        _draggingArea.Margin = new Thickness(startPoint.X, startPoint.Y, 0, 0);

        _draggingStartPoint = startPoint;
    }

    private void CalculateDraggingArea(Point startPoint, Point currentPoint)
    {
        // Min and Abs let the rectangle be dragged in any direction from the start point.
        var x = Math.Min(startPoint.X, currentPoint.X);
        var y = Math.Min(startPoint.Y, currentPoint.Y);
        var width = Math.Abs(currentPoint.X - startPoint.X);
        var height = Math.Abs(currentPoint.Y - startPoint.Y);

        _draggingArea.Margin = new Thickness(x, y, 0, 0);
        _draggingArea.Width = width;
        _draggingArea.Height = height;
    }

    private void StopDraggingArea(Point stopPoint)
    {
        if (Config?.Image != null && _draggingStartPoint != null)
        {
            var x = Math.Min(_draggingStartPoint.Value.X, stopPoint.X);
            var y = Math.Min(_draggingStartPoint.Value.Y, stopPoint.Y);
            var width = Math.Abs(stopPoint.X - _draggingStartPoint.Value.X);
            var height = Math.Abs(stopPoint.Y - _draggingStartPoint.Value.Y);
            var draggingRect = new Rect(x, y, width, height);

            // Raises one Select per intersecting button; buttons outside the rectangle are not
            // unselected here.
            foreach (var keyValuePair in _originToRenderMap)
            {
                if (IntersectsRect(keyValuePair.Value.StartPosition, keyValuePair.Value.Size, draggingRect))
                {
                    Config?.RaiseKeyPressed(KeyPressAction.Select, keyValuePair.Key);
                }
            }
    
            // Reset happens only when an image is present, so without one the drag start point
            // stays set.
            ResetDraggingArea();
        }
    }

    private void ResetDraggingArea()
    {
        _draggingStartPoint = null;
        _draggingArea.Width = 0;
        _draggingArea.Height = 0;
    }

    /// <summary>
    /// Normalises negative sizes before comparing, and edges count as inside. Example: start
    /// (10,10) with size (-5,5) covers X 5..10 and Y 10..15.
    /// </summary>
    public static bool IsPointInside(Point startPoint, Size size, Point targetPoint)
    {
        double minX = Math.Min(startPoint.X, startPoint.X + size.Width);
        double maxX = Math.Max(startPoint.X, startPoint.X + size.Width);
        double minY = Math.Min(startPoint.Y, startPoint.Y + size.Height);
        double maxY = Math.Max(startPoint.Y, startPoint.Y + size.Height);

        return targetPoint.X >= minX &&
               targetPoint.X <= maxX &&
               targetPoint.Y >= minY &&
               targetPoint.Y <= maxY;
    }

    /// <summary>
    /// Turns the start point and possibly negative size into a positive rectangle before testing it
    /// against the drag rectangle with Rect.Intersects.
    /// </summary>
    public static bool IntersectsRect(Point startPoint, Size size, Rect target)
    {
        double x = Math.Min(startPoint.X, startPoint.X + size.Width);
        double y = Math.Min(startPoint.Y, startPoint.Y + size.Height);
        double width = Math.Abs(size.Width);
        double height = Math.Abs(size.Height);

        var dragRect = new Rect(new Point(x, y), new Size(width, height));
        return dragRect.Intersects(target);
    }
}
