/*
 * Builds Avalonia PathGeometry outlines for two framed shapes: a popup body with an optional
 * rounded arrow on one side, and a tab-control panel with a raised tab over its horizontal center.
 * Each public entry point insets the given bounds twice and traces the same outline into each
 * inset. It returns an outer and an inner geometry whose corner radii differ by one, so the two
 * strokes stay concentric. The popup outline is chosen by ArrowPosition and handed to one drawing
 * method per side, and each of those methods opens and closes its own figure on the shared
 * StreamGeometryContext.
 */
using Avalonia;
using Avalonia.Media;

namespace BELDATIX.Controls.Commons;

internal class PathGeometryHelper
{
    /// <summary>
    /// Creates outer and inner path geometries to draw borders with depth effect for PopupControl
    /// outerGeometry: Main frame outer border
    /// innerGeometry: Inner border
    /// </summary>
    public static (PathGeometry outerGeometry, PathGeometry innerGeometry) CreatePopupPathGeometries(
        Rect bounds,
        ArrowPosition placement,
        double radius,
        double arrowWidth,
        double arrowHeight,
        double edgeRadius = 4)
    {
        // Main outer border (outside, 1px deeper)
        var outerBounds = new Rect(
            bounds.X + 1,
            bounds.Y + 1,
            bounds.Width - 2,
            bounds.Height - 2
        );
        // The outer frame keeps the full radius, and the inner one below drops it by one to match
        // its extra 1 px inset.
        var outerRadius = radius;

        var outerGeometry = CreatePopupPathGeometry(
            outerBounds,
            outerRadius,
            placement,
            arrowWidth,
            arrowHeight,
            edgeRadius);

        // Inner border (inside)
        var innerBounds = new Rect(
            bounds.X + 2,
            bounds.Y + 2,
            bounds.Width - 4,
            bounds.Height - 4
        );
        // With bounds 0,0,100,60 and radius 8, the outer outline lies in 1,1,98,58 with radius 8
        // and the inner one lies in 2,2,96,56 with radius 7. Both top-left corner arcs are then
        // centered at (9,9), so the gap between them stays one pixel wide.
        var innerRadius = radius - 1;

        // Arrow size and edge rounding are passed unchanged, so the inner arrow has the same size
        // as the outer one and its tip sits one pixel inside the outer tip.
        var innerGeometry = CreatePopupPathGeometry(
            innerBounds,
            innerRadius,
            placement,
            arrowWidth,
            arrowHeight,
            edgeRadius);

        return (outerGeometry, innerGeometry);
    }

    /// <summary>
    /// Creates PathGeometry with arrow for PopupControl
    /// An arrow that blends seamlessly into the border
    /// </summary>
    private static PathGeometry CreatePopupPathGeometry(
        Rect bounds,
        double radius,
        ArrowPosition placement,
        double arrowWidth,
        double arrowHeight,
        double edgeRadius = 4)
    {
        var geometry = new PathGeometry();

        // The geometry only receives the traced figure once the context is disposed, which the
        // using block does after drawing.
        using (var context = geometry.Open())
        {
            var left = bounds.Left;
            var top = bounds.Top;
            var right = bounds.Right;
            var bottom = bounds.Bottom;
            // Both centers are computed, but each side method gets only the one along its own
            // edge: centerX for top and bottom, centerY for left and right.
            var centerX = (left + right) / 2;
            var centerY = (top + bottom) / 2;

            // An arrow needs a side plus a positive width and height. With zero width, the side
            // methods skip the arrow but still move that edge of the body inward by arrowHeight.
            var hasArrow = placement != ArrowPosition.None && arrowWidth > 0 && arrowHeight > 0;

            switch (placement)
            {
                case ArrowPosition.None:
                    // None ignores every arrow parameter and traces a plain rounded rectangle over
                    // the whole bounds.
                    DrawRoundedRect(context, bounds, radius);
                    break;
                case ArrowPosition.Top:
                    DrawTopPlacement(context, bounds, radius, centerX, arrowWidth, arrowHeight, hasArrow, edgeRadius);
                    break;
                case ArrowPosition.Bottom:
                    DrawBottomPlacement(context, bounds, radius, centerX, arrowWidth, arrowHeight, hasArrow, edgeRadius);
                    break;
                case ArrowPosition.Left:
                    DrawLeftPlacement(context, bounds, radius, centerY, arrowWidth, arrowHeight, hasArrow, edgeRadius);
                    break;
                case ArrowPosition.Right:
                    DrawRightPlacement(context, bounds, radius, centerY, arrowWidth, arrowHeight, hasArrow, edgeRadius);
                    break;
            }

            context.EndFigure(true);
        }

        return geometry;
    }

    /// <summary>
    /// Traces clockwise in screen coordinates, where y grows downward, starting at the top edge.
    /// Because of that direction every corner arc sweeps Clockwise, and all four corners share one
    /// radius.
    /// </summary>
    private static void DrawRoundedRect(StreamGeometryContext context, Rect bounds, double radius)
    {
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;

        context.BeginFigure(new Point(left + radius, top), true);
        context.LineTo(new Point(right - radius, top), true);
        context.ArcTo(new Point(right, top + radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(right, bottom - radius), true);
        context.ArcTo(new Point(right - radius, bottom), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left + radius, bottom), true);
        context.ArcTo(new Point(left, bottom - radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left, top + radius), true);
        context.ArcTo(new Point(left + radius, top), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.EndFigure(true);
    }

    /// <summary>
    /// The body's top edge is lowered by arrowHeight so the arrow tip reaches bounds.Top. The
    /// outline runs clockwise, so convex corners sweep Clockwise and the two concave joints where
    /// the arrow meets the edge sweep CounterClockwise.
    /// </summary>
    private static void DrawTopPlacement(StreamGeometryContext context, Rect bounds, double radius,
        double centerX, double arrowWidth, double arrowHeight, bool drawArrow, double edgeRadius = 4)
    {
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;

        context.BeginFigure(new Point(left + radius, top + arrowHeight), true);
        // The arrow's base spans arrowWidth centered on centerX, and each of its three corners is
        // rounded by an arc whose endpoints sit edgeRadius/2 from the sharp corner. With centerX
        // 50, arrowWidth 16, arrowHeight 8, edgeRadius 4 and top 0, the path goes to (40,8), arcs
        // to (44,6), climbs to (48,2), arcs over the tip to (52,2), descends to (56,6) and arcs
        // back to (60,8).
        if (drawArrow)
        {
            context.LineTo(new Point(centerX - arrowWidth / 2 - edgeRadius / 2, top + arrowHeight), true);

            context.ArcTo(new Point(centerX - arrowWidth / 2 + edgeRadius / 2, top + arrowHeight - edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(centerX - edgeRadius / 2, top + edgeRadius / 2), true);

            context.ArcTo(new Point(centerX + edgeRadius / 2, top + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(centerX + arrowWidth / 2 - edgeRadius / 2, top + arrowHeight - edgeRadius / 2), true);

            context.ArcTo(new Point(centerX + arrowWidth / 2 + edgeRadius / 2, top + arrowHeight),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
        }

        // Without an arrow, this line runs straight from the start point along the lowered top
        // edge.
        context.LineTo(new Point(right - radius, top + arrowHeight), true);
        context.ArcTo(new Point(right, top + arrowHeight + radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(right, bottom - radius), true);
        context.ArcTo(new Point(right - radius, bottom), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left + radius, bottom), true);
        context.ArcTo(new Point(left, bottom - radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left, top + arrowHeight + radius), true);
        // The last arc ends exactly at the figure's start point, so closing the figure adds no
        // visible segment.
        context.ArcTo(new Point(left + radius, top + arrowHeight), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.EndFigure(true);
    }

    /// <summary>
    /// Mirror of the top placement: the body's bottom edge is raised by arrowHeight and the arrow
    /// points down to bounds.Bottom. This outline runs counterclockwise, so every sweep direction
    /// is the opposite of the top case, and swapping any one of them would bend that corner the
    /// wrong way.
    /// </summary>
    private static void DrawBottomPlacement(StreamGeometryContext context, Rect bounds, double radius,
        double centerX, double arrowWidth, double arrowHeight, bool drawArrow, double edgeRadius = 4)
    {
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;

        context.BeginFigure(new Point(left + radius, bottom - arrowHeight), true);
        if (drawArrow)
        {
            context.LineTo(new Point(centerX - arrowWidth / 2 - edgeRadius / 2, bottom - arrowHeight), true);

            context.ArcTo(new Point(centerX - arrowWidth / 2 + edgeRadius / 2, bottom - arrowHeight + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(centerX - edgeRadius / 2, bottom - edgeRadius / 2), true);

            context.ArcTo(new Point(centerX + edgeRadius / 2, bottom - edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(centerX + arrowWidth / 2 - edgeRadius / 2, bottom - arrowHeight + edgeRadius / 2), true);

            context.ArcTo(new Point(centerX + arrowWidth / 2 + edgeRadius / 2, bottom - arrowHeight),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
        }

        context.LineTo(new Point(right - radius, bottom - arrowHeight), true);
        context.ArcTo(new Point(right, bottom - arrowHeight - radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(right, top + radius), true);
        context.ArcTo(new Point(right - radius, top), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(left + radius, top), true);
        context.ArcTo(new Point(left, top + radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(left, bottom - arrowHeight - radius), true);
        context.ArcTo(new Point(left + radius, bottom - arrowHeight), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.EndFigure(true);
    }

    /// <summary>
    /// The body's left edge moves right by arrowHeight, and the arrow, centered on centerY, points
    /// to bounds.Left. The path runs down the left edge first, which makes it counterclockwise: the
    /// tip and body corners sweep CounterClockwise and the two base joints sweep Clockwise.
    /// </summary>
    private static void DrawLeftPlacement(StreamGeometryContext context, Rect bounds, double radius,
        double centerY, double arrowWidth, double arrowHeight, bool drawArrow, double edgeRadius = 4)
    {
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;

        context.BeginFigure(new Point(left + arrowHeight, top + radius), true);
        if (drawArrow)
        {
            context.LineTo(new Point(left + arrowHeight, centerY - arrowWidth / 2 - edgeRadius / 2), true);

            // Here arrowWidth is measured along y and arrowHeight along x, so the same two values
            // give the top and bottom shape turned a quarter turn.
            context.ArcTo(new Point(left + arrowHeight - edgeRadius / 2, centerY - arrowWidth / 2 + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(left + edgeRadius / 2, centerY - edgeRadius / 2), true);

            context.ArcTo(new Point(left + edgeRadius / 2, centerY + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(left + arrowHeight - edgeRadius / 2, centerY + arrowWidth / 2 - edgeRadius / 2), true);

            context.ArcTo(new Point(left + arrowHeight, centerY + arrowWidth / 2 + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
        }

        context.LineTo(new Point(left + arrowHeight, bottom - radius), true);
        context.ArcTo(new Point(left + arrowHeight + radius, bottom), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(right - radius, bottom), true);
        context.ArcTo(new Point(right, bottom - radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(right, top + radius), true);
        context.ArcTo(new Point(right - radius, top), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.LineTo(new Point(left + arrowHeight + radius, top), true);
        context.ArcTo(new Point(left + arrowHeight, top + radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
        context.EndFigure(true);
    }

    /// <summary>
    /// The body's right edge moves left by arrowHeight and the arrow points to bounds.Right. The
    /// path runs down the right edge and then left along the bottom, which is clockwise, so body
    /// corners and the tip sweep Clockwise and the base joints CounterClockwise.
    /// </summary>
    private static void DrawRightPlacement(StreamGeometryContext context, Rect bounds, double radius,
        double centerY, double arrowWidth, double arrowHeight, bool drawArrow, double edgeRadius = 4)
    {
        var left = bounds.Left;
        var top = bounds.Top;
        var right = bounds.Right;
        var bottom = bounds.Bottom;

        context.BeginFigure(new Point(right - arrowHeight, top + radius), true);
        if (drawArrow)
        {
            context.LineTo(new Point(right - arrowHeight, centerY - arrowWidth / 2 - edgeRadius / 2), true);

            context.ArcTo(new Point(right - arrowHeight + edgeRadius / 2, centerY - arrowWidth / 2 + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(right - edgeRadius / 2, centerY - edgeRadius / 2), true);

            context.ArcTo(new Point(right - edgeRadius / 2, centerY + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(right - arrowHeight + edgeRadius / 2, centerY + arrowWidth / 2 - edgeRadius / 2), true);

            context.ArcTo(new Point(right - arrowHeight, centerY + arrowWidth / 2 + edgeRadius / 2),
                new Size(edgeRadius, edgeRadius), 0, false, SweepDirection.CounterClockwise, true);
        }

        context.LineTo(new Point(right - arrowHeight, bottom - radius), true);
        context.ArcTo(new Point(right - arrowHeight - radius, bottom), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left + radius, bottom), true);
        context.ArcTo(new Point(left, bottom - radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(left, top + radius), true);
        context.ArcTo(new Point(left + radius, top), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.LineTo(new Point(right - arrowHeight - radius, top), true);
        context.ArcTo(new Point(right - arrowHeight, top + radius), new Size(radius, radius), 0, false, SweepDirection.Clockwise, true);
        context.EndFigure(true);
    }

    /// <summary>
    /// Uses the same double inset as the popup pair: the outer outline sits 1 px inside bounds with
    /// the given radius, and the inner one sits 2 px inside with radius - 1. Both share itemWidth
    /// and itemHeight, so the inner tab has the same size and sits one pixel inside the outer tab.
    /// </summary>
    public static (PathGeometry outerGeometry, PathGeometry innerGeometry) CreateTabControlPathGeometries(
        Rect bounds,
        double radius,
        double itemWidth,
        double itemHeight = 40)
    {
        var outerBounds = new Rect(
            bounds.X + 1,
            bounds.Y + 1,
            bounds.Width - 2,
            bounds.Height - 2
        );
        var outerGeometry = CreateTabControlPathGeometry(outerBounds, radius, itemWidth, itemHeight);
        var innerBounds = new Rect(
            bounds.X + 2,
            bounds.Y + 2,
            bounds.Width - 4,
            bounds.Height - 4
        );
        var innerGeometry = CreateTabControlPathGeometry(innerBounds, radius - 1, itemWidth, itemHeight);

        return (outerGeometry, innerGeometry);
    }

    /// <summary>
    /// Traces counterclockwise from the bottom-left, so the panel's body corners sweep
    /// CounterClockwise. The panel's top edge lies at top + itemHeight. Between x = centerX ±
    /// (itemWidth / 2 + 28), a trapezoid tab rises to the top of the bounds; its top spans
    /// itemWidth + 6 and each slanted side spans 19 px horizontally.
    /// </summary>
    private static PathGeometry CreateTabControlPathGeometry(
        Rect bounds,
        double radius,
        double itemWidth,
        double itemHeight)
    {
        var geometry = new PathGeometry();

        using (var context = geometry.Open())
        {
            var left = bounds.Left;
            var top = bounds.Top;
            var right = bounds.Right;
            var bottom = bounds.Bottom;
            var centerX = (left + right) / 2;

            context.BeginFigure(new Point(left + radius, bottom), true);
            context.LineTo(new Point(right - radius, bottom), true);
            context.ArcTo(new Point(right, bottom - radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
            // The right side stops one radius below the tab row, and the following arc turns onto
            // the panel's top edge.
            context.LineTo(new Point(right, top + itemHeight + radius), true);
            context.ArcTo(new Point(right - radius, top + itemHeight), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
            // With centerX 100 and itemWidth 80, the tab outline visits x = 168, 162, 143, 137,
            // then 63, 57, 38, 32. The points at ±28 start the flare, and the points at ±22 and ±3
            // bound the slanted sides.
            context.LineTo(new Point(centerX + itemWidth / 2 + 28, top + itemHeight), true);
            // The four tab arcs use radius - 2 instead of the panel radius. The two flare arcs
            // sweep Clockwise because they curve into the concave joints with the panel edge,
            // while the two upper arcs sweep CounterClockwise to round the convex top corners.
            context.ArcTo(new Point(centerX + itemWidth / 2 + 22, top + itemHeight - 3), new Size(radius - 2, radius - 2), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(centerX + itemWidth / 2 + 3, top + 3), true);
            context.ArcTo(new Point(centerX + itemWidth / 2 - 3, top), new Size(radius - 2, radius - 2), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(centerX - itemWidth / 2 + 3, top), true);
            context.ArcTo(new Point(centerX - itemWidth / 2 - 3, top + 3), new Size(radius - 2, radius - 2), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(centerX - itemWidth / 2 - 22, top + itemHeight - 3), true);
            context.ArcTo(new Point(centerX - itemWidth / 2 - 28, top + itemHeight), new Size(radius - 2, radius - 2), 0, false, SweepDirection.Clockwise, true);
            context.LineTo(new Point(left + radius, top + itemHeight), true);
            context.ArcTo(new Point(left, top + itemHeight + radius), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);
            context.LineTo(new Point(left, bottom - radius), true);
            context.ArcTo(new Point(left + radius, bottom), new Size(radius, radius), 0, false, SweepDirection.CounterClockwise, true);

            // The final arc ends at the start point, so closing the figure only seals the outline.
            context.EndFigure(true);
        }

        return geometry;
    }
}
