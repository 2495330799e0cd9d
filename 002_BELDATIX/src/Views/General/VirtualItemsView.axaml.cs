/*
 * Shows a horizontal product strip that scrolls by fixed steps from two navigation buttons or by
 * dragging with the left mouse button. The three pointer handlers share the drag fields: a press
 * records a start point and offset, a move turns into a drag past a small threshold, and a release
 * ends it. Every scroll path, and the load and scroll-change events, re-evaluates which navigation
 * buttons are enabled.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using System;

namespace BELDATIX.Views.General;

public partial class VirtualItemsView : UserControl
{
    /// <summary>
    /// Pixels moved per button click; a "Left" tag negates it.
    /// </summary>
    private const int ScrollDelta = 300;
    private Point _pointerDownPoint;
    private Vector _scrollStartOffset;
    private bool _isDragging;
    private bool _isPointerDown;

    public VirtualItemsView()
    {
        InitializeComponent();
        // Runs again from the Loaded and ScrollChanged handlers, so this call only sets a starting
        // state.
        UpdateNavigationButtonStates();

        // Attach event handlers for drag scrolling
        ProductScrollViewer.AddHandler(PointerPressedEvent, ProductScrollViewer_PointerPressed, RoutingStrategies.Tunnel);
        // Tunnel routing lets the viewer see pointer events before the items inside it can handle
        // them.
        ProductScrollViewer.AddHandler(PointerMovedEvent, ProductScrollViewer_PointerMoved, RoutingStrategies.Tunnel);
        ProductScrollViewer.AddHandler(PointerReleasedEvent, ProductScrollViewer_PointerReleased, RoutingStrategies.Tunnel);
    }

    // Helper method to update navigation button states
    private void UpdateNavigationButtonStates()
    {
        NavigationLeftButton.IsEnabled = ProductScrollViewer.Offset.X > 0;
        // Right stays enabled until the last scrollable position; with extent 1000 and viewport
        // 400 it is enabled below offset 600.
        NavigationRightButton.IsEnabled = ProductScrollViewer.Offset.X < ProductScrollViewer.Extent.Width - ProductScrollViewer.Viewport.Width;
    }

    // Handles navigation button clicks for scrolling
    private void ScrollProducts(object? sender, RoutedEventArgs e)
    {
        if (sender is not Button button)
            return;

        // Any tag other than "Left", including none, scrolls right.
        int direction = button.Tag?.ToString() == "Left" ? -ScrollDelta : ScrollDelta;

        // Calculate new offset, not below zero
        double newOffsetX = ProductScrollViewer.Offset.X + direction;
        // Only the lower bound is clamped here, and Y is always reset to zero.
        ProductScrollViewer.Offset = new Vector(Math.Max(0, newOffsetX), 0);

        UpdateNavigationButtonStates();
    }

    // Pointer event handlers for drag scrolling
    private void ProductScrollViewer_PointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (!e.GetCurrentPoint(ProductScrollViewer).Properties.IsLeftButtonPressed)
            return;

        _isPointerDown = true;
        _isDragging = false;
        _pointerDownPoint = e.GetPosition(ProductScrollViewer);
        // Drag offsets are computed from this snapshot rather than accumulated per move.
        _scrollStartOffset = ProductScrollViewer.Offset;
    }

    private void ProductScrollViewer_PointerMoved(object? sender, PointerEventArgs e)
    {
        if (!_isPointerDown)
            return;

        var currentPoint = e.GetPosition(ProductScrollViewer);
        // Dragging left gives a positive X, which raises the offset so the content follows the
        // pointer.
        var delta = _pointerDownPoint - currentPoint;

        // Start dragging if moved beyond threshold
        if (!_isDragging && Math.Abs(delta.X) > 5)
        {
            // The 5-pixel threshold keeps plain clicks from becoming drags; capture keeps move
            // events arriving after the pointer leaves the viewer.
            _isDragging = true;
            e.Pointer.Capture(ProductScrollViewer);
        }

        // Update scroll offset during drag
        if (_isDragging)
        {
            // Start offset 200 with the pointer moved 50 left gives offset 250.
            ProductScrollViewer.Offset = new Vector(_scrollStartOffset.X + delta.X, _scrollStartOffset.Y);
            UpdateNavigationButtonStates();
        }
    }

    private void ProductScrollViewer_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        _isPointerDown = false;

        if (_isDragging)
        {
            _isDragging = false;
            e.Pointer.Capture(null);
            // Marking the release handled after a drag keeps it from acting as a click on an item,
            // while a plain click passes through.
            e.Handled = true;
        }
    }

    // Event handlers for initial loading and scrolling
    public void ItemsRepeater_Loaded(object? sender, RoutedEventArgs e)
    {
        UpdateNavigationButtonStates();
    }

    private void ProductScrollViewer_ScrollChanged(object? sender, ScrollChangedEventArgs e)
    {
        UpdateNavigationButtonStates();
    }
}
