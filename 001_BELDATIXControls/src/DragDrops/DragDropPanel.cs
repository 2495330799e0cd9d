/*
 * Full-window canvas overlay that carries a dragged control. StartDragging places the control at
 * its original bounds and captures the pointer. Pointer moves shift the control by the cursor's
 * offset and report to DragDropCoordinator, and a release ends the drag and triggers the drop.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

namespace BELDATIX.Controls.DragDrops;

internal class DragDropPanel : Canvas
{
    public DragDropPanel()
    {
        // A brush with alpha 1 keeps the overlay nearly invisible while making its whole area
        // hit-testable.
        Background = new SolidColorBrush(0x01000000);
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        if (_isDragging)
        {
            var curPos = e.GetPosition(this);
            var control = Children[0];
            // Example: a control starting at (100, 50) with the cursor moved from (10, 10) to (30,
            // 15) lands at Left 120, Top 55.
            Canvas.SetLeft(control, _controlStartPoint.X + (curPos.X - _cursorStartPoint.X));
            Canvas.SetTop(control, _controlStartPoint.Y + (curPos.Y - _cursorStartPoint.Y));
            DragDropCoordinator.HandleDragOverEvent(curPos);
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        if (_isDragging)
        {
            _isDragging = false;
            DragDropCoordinator.HandleDropEvent(e.GetPosition(this));
        }
    }

    internal void StartDragging(PointerEventArgs e, Point cursorPosition, Control control, Rect bounds, object payload)
    {
        _cursorStartPoint = cursorPosition;
        _controlStartPoint = bounds.Position;
        Canvas.SetLeft(control, _controlStartPoint.X);
        Canvas.SetTop(control, _controlStartPoint.Y);
        Children.Add(control);
        e.Pointer.Capture(this);
        _isDragging = true;
    }

    private Point _cursorStartPoint;
    private Point _controlStartPoint;
    private bool _isDragging;
}
