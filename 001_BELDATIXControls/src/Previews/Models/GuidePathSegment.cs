using Avalonia;
using Avalonia.Media;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// Three points describe the leader line: start, bend and end, drawn with the brushes and sizes
    /// below.
    /// </summary>
    public class GuidePathSegment
    {
        /// <summary>
        /// An ellipse of EllipseRadius is drawn here.
        /// </summary>
        public Point StartPosition { get; set; }
        /// <summary>
        /// The line bends here between start and end.
        /// </summary>
        public Point CornerPosition { get; set; }
        public Point EndPosition { get; set; }

        /// <summary>
        /// Arc radius driving Direction: KeyPreview ProcessInteraction (0.95) / IMU (0.9).
        /// </summary>
        public double Radian { get; set; } = 0.95;

        /// <summary>
        /// Default line color for key/IMU leader lines.
        /// </summary>
        public IBrush LineColor { get; set; } = Brushes.Gray;

        /// <summary>
        /// Default ellipse fill for key/IMU guide lines.
        /// </summary>
        public IBrush EllipseColor { get; set; } = Brushes.White;

        /// <summary>
        /// Default leader-line stroke thickness.
        /// </summary>
        public int LineThickness { get; set; } = 2;

        /// <summary>
        /// Default ellipse radius at the start point.
        /// </summary>
        public int EllipseRadius { get; set; } = 4;
    }
}
