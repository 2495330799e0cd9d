/*
 * Maps key layouts between a bitmap's pixel coordinates and control coordinates, where the bitmap
 * is drawn fitted and centred inside a control's bounds, and builds geometries from SVG path
 * strings. GetActualImagePosition fixes where the image sits, GetActualKeyLayouts scales
 * pixel-space elements forward onto it, and GetOriginPosition and GetOriginRect undo that mapping
 * with the same ratio. The forward and inverse results only agree when both are given the same
 * bounds and bitmap. IncreaseRect and IncreaseSquare grow an element's box about its centre, and
 * the two geometry builders stretch or rotate a path into a target rectangle.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Previews.Commons;
internal class KeyLayoutCalculator<T> where T : RenderElementBase, new()
{
    /// <summary>
    /// Example: bounds 1092x650 and a 2000x1000 bitmap give a 1000x500 image at (46,75).
    /// </summary>
    internal static Rect GetActualImagePosition(Bitmap image, Rect bounds)
    {
        var currentImageSize = GetCurrentImageSize(bounds, image);
        var currentImagePosition = GetCurrentImagePosition(bounds, currentImageSize);
        return new Rect(currentImagePosition, currentImageSize);
    }

    internal static ObservableCollection<T> GetActualKeyLayouts(Bitmap image, Rect actualImage, ObservableCollection<T> keyLayouts)
    {
        var actualKeyLayouts = new ObservableCollection<T>();
        // An empty input yields a new empty collection.
        if (keyLayouts.Count > 0)
        {
            // One ratio serves both axes because the fitted image keeps the bitmap's aspect ratio;
            // with the example above it is 1000/2000 = 0.5, so a key at (400,200) of size 100x50
            // becomes (246,175) of size 50x25.
            var ratio = actualImage.Width / image.PixelSize.Width;
            foreach (var keyLayout in keyLayouts)
            {
                var currentX = keyLayout.StartPosition.X * ratio + actualImage.X;
                var currentY = keyLayout.StartPosition.Y * ratio + actualImage.Y;
                // Position and size are written to the object returned by Clone, not to keyLayout
                // itself.
                var actualKeyLayout = keyLayout.Clone();
                actualKeyLayout.StartPosition = new Point(currentX, currentY);
                actualKeyLayout.Size = keyLayout.Size * ratio;
                if (actualKeyLayout is KeyElement element)
                {
                    // The guide path's three points go through the same scale-and-offset as the
                    // key's start position.
                    if (element.GuidePath != null)
                    {
                        var startX = element.GuidePath.StartPosition.X * ratio + actualImage.X;
                        var startY = element.GuidePath.StartPosition.Y * ratio + actualImage.Y;
                        var cornerX = element.GuidePath.CornerPosition.X * ratio + actualImage.X;
                        var cornerY = element.GuidePath.CornerPosition.Y * ratio + actualImage.Y;
                        var endX = element.GuidePath.EndPosition.X * ratio + actualImage.X;
                        var endY = element.GuidePath.EndPosition.Y * ratio + actualImage.Y;
                        element.GuidePath.StartPosition = new Point(startX, startY);
                        element.GuidePath.CornerPosition = new Point(cornerX, cornerY);
                        element.GuidePath.EndPosition = new Point(endX, endY);
                    }
                }
                actualKeyLayouts.Add(actualKeyLayout);
            }
        }
        return actualKeyLayouts;
    }

    /// <summary>
    /// Inverse of the forward mapping: subtract the image origin, then divide by the ratio, so
    /// (246,175) returns to (400,200) in the example. The image rectangle is recomputed from bounds
    /// on every call.
    /// </summary>
    internal static Point GetOriginPosition(Point actualPoint, Bitmap image, Rect bounds)
    {
        var actualImage = GetActualImagePosition(image, bounds);
        var ratio = actualImage.Width / image.PixelSize.Width;
        var originX = (actualPoint.X - actualImage.X) / ratio;
        var originY = (actualPoint.Y - actualImage.Y) / ratio; 
        return new Point(originX, originY);
    }

    /// <summary>
    /// Same inverse as GetOriginPosition, with the size divided by the ratio as well.
    /// </summary>
    internal static Rect GetOriginRect(Rect actualRect, Bitmap image, Rect bounds)
    {
        var actualImage = GetActualImagePosition(image, bounds);
        var ratio = actualImage.Width / image.PixelSize.Width;
        var originX = (actualRect.X - actualImage.X) / ratio;
        var originY = (actualRect.Y - actualImage.Y) / ratio;
        var originPoint = new Point(originX, originY);
        var originSize = actualRect.Size / ratio;
        return new Rect(originPoint, originSize);
    }

    private static Size GetCurrentImageSize(Rect bounds, Bitmap image)
    {
        // The cast keeps the aspect ratio from being truncated by integer division.
        var imageScale = image.PixelSize.Width / (double)image.PixelSize.Height;
        var maxWidth = bounds.Width - 92;
        var maxHeigth = bounds.Height - 50;

        // The image is first fitted to the available width; if that makes it too tall, it is
        // fitted to the available height instead.
        var currentWidth = maxWidth;
        var currentHeight = currentWidth / imageScale;

        if (currentHeight > maxHeigth)
        {
            currentHeight = maxHeigth;
            currentWidth = currentHeight * imageScale;
        }
        return new Size(currentWidth, currentHeight);
    }

    private static Point GetCurrentImagePosition(Rect bounds, Size imageSize)
    {
        // Whatever space the image does not fill is split evenly on both sides, which centres it.
        var currentX = (bounds.Width - imageSize.Width) / 2;
        var currentY = (bounds.Height - imageSize.Height) / 2;
        return new Point(currentX, currentY);
    }

    /// <summary>
    /// Stretches the path's bounds onto targetRect, with each axis scaled separately. Example: path
    /// bounds (10,10,20,20) and target (100,50,40,80) give scales 2 and 4 and offsets 80 and 10, so
    /// (10,10) maps to (100,50).
    /// </summary>
    internal static StreamGeometry CreateGeometry(Rect targetRect, string svgPath)
    {
        var geometry = StreamGeometry.Parse(svgPath)!;
        var group = new TransformGroup();

        // 1. 缩放
        double scaleX = targetRect.Width / geometry.Bounds.Width;
        double scaleY = targetRect.Height / geometry.Bounds.Height;
        var scale = new ScaleTransform(scaleX, scaleY);
        group.Children.Add(scale);

        // 2. 位移
        double offsetX = targetRect.X - geometry.Bounds.X * scaleX;
        double offsetY = targetRect.Y - geometry.Bounds.Y * scaleY;
        var translate = new TranslateTransform(offsetX, offsetY);
        group.Children.Add(translate);

        geometry.Transform = group;
        return geometry;
    }

    internal static StreamGeometry CreateGeometryWithCounterClockwiseRotation(Rect targetRect, string svgPath, double rotationDegrees)
    {
        var geometry = StreamGeometry.Parse(svgPath)!;
        var originalBounds = geometry.Bounds;
        
        // Paths with empty bounds are returned without a transform.
        if (originalBounds.Width <= 0 || originalBounds.Height <= 0) 
            return geometry;

        // 计算SVG路径中心点（基于原始坐标）
        var svgCenterX = originalBounds.X + originalBounds.Width / 2;
        var svgCenterY = originalBounds.Y + originalBounds.Height / 2;
        
        // 计算目标区域中心点
        var targetCenterX = targetRect.X + targetRect.Width / 2;
        var targetCenterY = targetRect.Y + targetRect.Height / 2;
        
        // 计算缩放比例 - 保持所有形状大小相同
        var scaleX = targetRect.Width / originalBounds.Width;
        var scaleY = targetRect.Height / originalBounds.Height;
        // The smaller scale keeps the path's proportions, so it fits inside targetRect while its
        // centre lands on the target centre.
        var uniformScale = Math.Min(scaleX, scaleY);
        
        // 角度转弧度（逆时针为正）
        var rotationRadians = -rotationDegrees * Math.PI / 180.0;
        
        // 统一应用所有变换：平移到原点 -> 缩放 -> 旋转 -> 平移到目标位置
        var matrix = Matrix.CreateTranslation(-svgCenterX, -svgCenterY) *
                    Matrix.CreateScale(uniformScale, uniformScale) *
                    Matrix.CreateRotation(rotationRadians) *
                    Matrix.CreateTranslation(targetCenterX, targetCenterY);
        
        geometry.Transform = new MatrixTransform(matrix);
        return geometry;
    }

    /// <summary>
    /// The box is scaled about its centre. Example: 40x20 at (100,100) with rate 1.5 becomes 60x30
    /// at (90,95). Rates below 1 shrink it.
    /// </summary>
    internal static Rect IncreaseRect(double increaseRate, RenderElementBase keyLayout)
    {
        var currentSize = keyLayout.Size;
        var currentPoint = keyLayout.StartPosition;
        var increaseSize = currentSize * increaseRate;
        var currentRateWidth = (increaseSize.Width - currentSize.Width) / 2;
        var currentRateHight = (increaseSize.Height - currentSize.Height) / 2;
        return new Rect(new Point(currentPoint.X - currentRateWidth, currentPoint.Y - currentRateHight), increaseSize);
    }

    /// <summary>
    /// Width alone sets the side length, so the result is square and keeps the original centre:
    /// 40x20 at (100,100) with rate 1.5 becomes 60x60 at (90,80), still centred on (120,110).
    /// </summary>
    internal static Rect IncreaseSquare(double increaseRate, RenderElementBase keyLayout)
    {
        var currentSize = keyLayout.Size;
        var currentPoint = keyLayout.StartPosition;
        var increaseLenght = currentSize.Width * increaseRate;
        var increaseSize = new Size(increaseLenght, increaseLenght);
        var currentRateWidth = (increaseSize.Width - currentSize.Width) / 2;
        var currentRateHight = (increaseSize.Height - currentSize.Height) / 2;
        return new Rect(new Point(currentPoint.X - currentRateWidth, currentPoint.Y - currentRateHight), increaseSize);
    }
}
