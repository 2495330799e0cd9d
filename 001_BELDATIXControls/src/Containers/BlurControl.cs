/*
 * Draws a blurred copy of what lies behind the control, then the content on top. Render records a
 * custom draw operation before the content. At render time that operation leases the Skia canvas,
 * snapshots the part of the surface already drawn under the control's bounds, and draws that
 * snapshot back in place through a blur filter. Without a Skia lease, with no surface, or with a
 * radius of 0 or less, it draws nothing and the content appears unblurred.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using SkiaSharp;

namespace BELDATIX.Controls.Containers
{
    /// <summary>
    /// Hosts content over a blurred copy of whatever was drawn behind the control (a frosted-glass
    /// backdrop). Where the renderer is not Skia, the content is drawn without the blur.
    /// </summary>
    public class BlurControl : ContentControl
    {
        /// <summary>
        /// Blur sigma passed to Skia for both axes; the default is 16.
        /// </summary>
        public static readonly StyledProperty<double> BlurRadiusProperty =
            AvaloniaProperty.Register<BlurControl, double>(nameof(BlurRadius), 16);

        public double BlurRadius
        {
            get => GetValue(BlurRadiusProperty);
            set => SetValue(BlurRadiusProperty, value);
        }

        static BlurControl()
        {
            // A new radius needs a new draw operation, so changing it redraws the control.
            AffectsRender<BlurControl>(BlurRadiusProperty);
        }

        /// <summary>
        /// Styled as a plain ContentControl, so its theme template presents the content.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(ContentControl);

        public override void Render(DrawingContext context)
        {
            // Recorded before base.Render, so the blurred backdrop sits beneath the content.
            context.Custom(new BlurBehindOperation(new Rect(Bounds.Size), (float)BlurRadius));
            base.Render(context);
        }

        private sealed class BlurBehindOperation : ICustomDrawOperation
        {
            private readonly float _radius;

            public BlurBehindOperation(Rect bounds, float radius)
            {
                Bounds = bounds;
                _radius = radius;
            }

            public Rect Bounds { get; }

            public void Dispose()
            {
            }

            /// <summary>
            /// Two operations are equal when both bounds and radius match.
            /// </summary>
            public bool Equals(ICustomDrawOperation? other) =>
                other is BlurBehindOperation op && op.Bounds == Bounds && op._radius == _radius;

            public bool HitTest(Point p) => Bounds.Contains(p);

            public void Render(ImmediateDrawingContext context)
            {
                // Gives up when the radius is 0 or less, or the context offers no Skia lease.
                if (_radius <= 0 || context.TryGetFeature<ISkiaSharpApiLeaseFeature>() is not { } leaseFeature)
                    return;

                using var lease = leaseFeature.Lease();
                if (lease.SkSurface is not { } surface)
                    return;

                var canvas = lease.SkCanvas;
                // The backdrop is the device area under this control, read back from the surface
                // drawn so far.
                var deviceRect = canvas.TotalMatrix.MapRect(Bounds.ToSKRect());
                // The area is clamped to the surface's device clip extent, so the snapshot never
                // asks for pixels outside the surface.
                var area = SKRectI.Intersect(SKRectI.Ceiling(deviceRect), new SKRectI(0, 0, surface.Canvas.DeviceClipBounds.Right, surface.Canvas.DeviceClipBounds.Bottom));
                if (area.IsEmpty)
                    return;

                // Snapshot may return null, which skips the blur.
                using var backdrop = surface.Snapshot(area);
                if (backdrop == null)
                    return;

                // Clamp tile mode extends the edge pixels into the blur, so the borders do not
                // fade toward transparent.
                using var filter = SKImageFilter.CreateBlur(_radius, _radius, SKShaderTileMode.Clamp);
                using var paint = new SKPaint { ImageFilter = filter };
                canvas.Save();
                // The clip is set in control coordinates while the control's transform is still
                // active.
                canvas.ClipRect(Bounds.ToSKRect());
                // The area is in device pixels, so the matrix is reset to draw the snapshot back
                // exactly where it was read from.
                canvas.SetMatrix(SKMatrix.Identity);
                canvas.DrawImage(backdrop, area.Left, area.Top, SKSamplingOptions.Default, paint);
                // Restores the clip and the transform, so the content drawn afterwards uses the
                // control's own coordinates.
                canvas.Restore();
            }
        }
    }
}
