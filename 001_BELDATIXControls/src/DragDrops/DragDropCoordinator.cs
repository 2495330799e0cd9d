/*
 * Coordinates a single in-window drag operation. StartDragging puts a shared DragDropPanel overlay
 * into the main window's root Grid and hands it the dragged control and payload. The panel then
 * reports pointer moves and the release back through HandleDragOverEvent and HandleDropEvent,
 * which pass the point and the stored payload to every registered consumer. Consumers, payload and
 * panel are static state shared by all callers, so only one drag can be in flight. When the main
 * window's content is not a Grid, starting, dropping and point translation do nothing or return
 * null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using System.Collections.Generic;

namespace BELDATIX.Controls.DragDrops;

public static class DragDropCoordinator
{
    /// <summary>
    /// Registering a consumer that is already registered is ignored, so each consumer is notified
    /// at most once per event.
    /// </summary>
    public static void RegisterConsumer(IDragDropConsumer consumer)
    {
        lock (_consumers)
        {
            if (!_consumers.Contains(consumer))
            {
                _consumers.Add(consumer);
            }
        }
    }

    public static void UnregisterConsumer(IDragDropConsumer consumer)
    {
        lock (_consumers)
        {
            _consumers.Remove(consumer);
        }
    }

    internal static void HandleDragOverEvent(Point pt)
    {
        // Consumers are copied under the lock and called outside it, so a callback can register or
        // unregister consumers without changing the list being enumerated.
        var consumers = new List<IDragDropConsumer>();
        lock (_consumers)
        {
            consumers.AddRange(_consumers);
        }

        foreach (var consumer in consumers)
        {
            consumer.DragOver(pt, _payload);
        }
    }

    internal static void HandleDropEvent(Point pt)
    {
        var root = GetRootGrid();
        if (root == null)
            return;

        var consumers = new List<IDragDropConsumer>();
        lock (_consumers)
        {
            consumers.AddRange(_consumers);
        }

        // The overlay is removed and forgotten before consumers run, so the next StartDragging
        // creates a fresh panel.
        _panel?.Children.Clear();
        root.Children.Remove(_panel);
        _panel = null;

        foreach (var consumer in consumers)
        {
            consumer.Drop(pt, _payload);
        }
    }

    private static Grid? GetRootGrid()
    {
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime classicApp)
        {
            return classicApp.MainWindow?.Content as Grid;
        }
        
        return null;
    }

    public static void StartDragging(PointerEventArgs e, Point cursorPosition, Control control,
        global::Avalonia.Rect bounds, object payload)
    {
        var root = GetRootGrid();
        if (root == null)
            return;

        _payload = payload;
        _panel ??= new DragDropPanel();
        root.Children.Add(_panel);
        _panel.StartDragging(e, cursorPosition, control, bounds, payload);
    }

    public static Point? GetPointInRoot(Control control, Point pointInControl)
    {
        var root = GetRootGrid();
        if (root == null)
            return null;

        return control.TranslatePoint(pointInControl, root);
    }

    public static Point? GetPointInChild(Control control, Point pointInRoot)
    {
        var root = GetRootGrid();
        if (root == null)
            return null;

        return root.TranslatePoint(pointInRoot, control);
    }

    private static readonly List<IDragDropConsumer> _consumers = [];
    private static object? _payload = null;
    private static DragDropPanel? _panel;
}
