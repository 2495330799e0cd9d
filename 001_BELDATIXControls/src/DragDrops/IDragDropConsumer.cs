/*
 * Receives drag-over and drop calls with a screen point and an untyped payload.
 */
using Avalonia;

namespace BELDATIX.Controls.DragDrops;

public interface IDragDropConsumer
{
    void DragOver(Point screenPosition, object payload);

    void Drop(Point screenPosition, object payload);
}
