using System;
using System.Windows;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Axis-aligned rectangle in world units, Y growing upwards.
    /// </summary>
    public class Rect2D
    {
        public double left;
        public double bottom;
        public double width;
        public double height;

        public Rect2D(double left, double bottom, double width, double height)
        {
            this.left = left;
            this.bottom = bottom;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The nearest point inside the rectangle (borders included).
        /// </summary>
        public Point Clamp(Point point)
        {
            return new Point(Math.Min(Math.Max(point.X, left), left + width),
                             Math.Min(Math.Max(point.Y, bottom), bottom + height));
        }
    }
}
