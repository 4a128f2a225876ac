using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.IO;
using Application = System.Windows.Application;
using Control = System.Windows.Controls.Control;

namespace PridaDex.View.HelpersViews
{
    /// <summary>
    /// Class grouping several static methods that make things easier to calculate
    /// </summary>
    public static class Utils
    {
        #region Effect API

        /// <summary>
        /// Return tue blur effect to normal on the screen
        /// </summary>
        public static void removeFadeToBlackEffect()
        {
            if (Application.Current.MainWindow != null)
            {
                ((MainWindow)Application.Current.MainWindow).MainContent.Opacity = 1;
                ((MainWindow)Application.Current.MainWindow).MainContent.Effect = null;
                ((MainWindow)Application.Current.MainWindow).MainContent.IsEnabled = true;
            }
        }

        /// <summary>
        /// Blur the whole screen in order to gather the confirmation window
        /// </summary>
        public static void applyFadeToBlackEffect()
        {
            ((MainWindow)Application.Current.MainWindow).MainContent.Opacity = 0.25;
            ((MainWindow)Application.Current.MainWindow).MainContent.Effect = new BlurEffect();
            ((MainWindow)Application.Current.MainWindow).MainContent.IsEnabled = false;
        }

        /// <summary>
        /// Apply a dark marge to a specific control
        /// </summary>
        /// <param name="control"></param>
        public static void applyFadeToBlackEffectToAControl(Control control)
        {
            if (control != null)
            {
                control.Opacity = 0.5;
                control.Effect = new BlurEffect();
                control.IsEnabled = false;
            }
        }

        /// <summary>
        /// Remove the dark margue to a specific control
        /// </summary>
        /// <param name="control"></param>
        public static void removeFadeToBlackEffectToAControl(Control control)
        {
            if (control != null)
            {
                control.Opacity = 1;
                control.Effect = null;
                control.IsEnabled = true;
            }
        }

        #endregion

        #region Ray info

        /// <summary>
        /// Using the MethodInfo to access a non-public method of a Class, it is possible
        /// to recover the intersection from a viewport coordinate (a mouse click for
        /// example) into the 3D coordinate system.
        /// </summary>
        /// <param name="viewport">Viewpoint used to be converted</param>
        /// <param name="point">Specifique point (2D) to convert to 3D</param>
        /// <returns></returns>
        public static RayHitTestParameters rayFromViewportPoint(Viewport3DVisual viewport, Point point)
        {
            // Camera.RayFromViewportPoint is non-public, so it is found by reflection; GetMethod
            // returns null if no such instance method exists, and Invoke then throws.
            MethodInfo method = typeof(Camera).GetMethod("RayFromViewportPoint", BindingFlags.NonPublic | BindingFlags.Instance);
            double nearPlaneDistance = 0;
            // The array order must match the method's parameters: point, viewport size, a null
            // bounds slot, then the near-plane distance, passed as a boxed double.
            object[] @params = { point, viewport.Viewport.Size, null, nearPlaneDistance };
            return (RayHitTestParameters)method.Invoke(viewport.Camera, @params);
        }

        #endregion

        #region Convex Hull

        /// <summary>
        /// Sorting function refers to the following:
        ///
        /// return true if a < b
        /// (i.e. should a come before b?)
        /// return false if b < a
        /// (i.e. should b come before a?)
        ///
        /// This would sort the points by their angle around the centroid.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="centroid"></param>
        /// <returns></returns>
        public static bool less(Point a, Point b, Point centroid)
        {
            // Points on the right half, X >= centroid, come before those on the left, so the order
            // starts at the vertical through the centroid.
            if (a.X - centroid.X >= 0 && b.X - centroid.X < 0)
                return true;
            if (a.X - centroid.X < 0 && b.X - centroid.X >= 0)
                return false;
            if (a.X - centroid.X == 0 && b.X - centroid.X == 0)
            {
                // Both points lie on the vertical line through the centroid; the higher Y comes
                // first if either is at or above the centroid.
                if (a.Y - centroid.Y >= 0 || b.Y - centroid.Y >= 0)
                    return a.Y > b.Y;
                return b.Y > a.Y;
            }

            // compute the cross product of vectors (center -> a) x (center -> b)
            Vector ca = a - centroid;
            Vector cb = b - centroid;
            double det = Vector.CrossProduct(ca, cb);
            // A negative cross product puts a before b, so the points run clockwise in Y-up
            // coordinates.
            if (det < 0)
                return true;
            if (det > 0)
                return false;

            // points a and b are on the same line from the center
            // check which point is closer to the center
            double d1 = ca.LengthSquared;
            double d2 = cb.LengthSquared;
            // For collinear points the one farther from the centroid comes first.
            return d1 > d2;
        }

        #endregion

        #region GLD Pad Mesh API

        /// <summary>
        /// This create the mesh for the GLD Viewport
        /// </summary>
        /// <param name="rows">Amount of rows for the Mesh</param>
        /// <param name="cols">Amount of columns for the Mesh</param>
        /// <param name="wWidth">Window Width</param>
        /// <param name="wHeight">Window Height</param>
        /// <param name="corners">Corners info returned</param>
        /// <param name="z">z coordinate</param>
        /// <returns></returns>
        public static MeshGeometry3D createMesh(int rows, int cols, double wWidth, double wHeight, out List<Point3D> corners, double z)
        {
            MeshGeometry3D meshGeometry3D = new MeshGeometry3D();

            List<Point3D> tmp_corners = new List<Point3D>();

            // A grid of cols points has cols - 1 gaps, so cols and rows must each be at least 2;
            // with 1 the divisor is zero and the step becomes infinity or NaN. Example: wWidth 800
            // and cols 5 give a step of 200, so x runs 0, 200, ..., 800.
            double width_step = wWidth / (cols - 1);
            double height_step = wHeight / (rows - 1);

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    meshGeometry3D.Positions.Add(new Point3D(col * width_step, row * height_step, z));
                }
            }

            // Positions are stored row-major, so index r * cols + c is row r, column c. The
            // corners are added in this order: last-row first column, last-row last column, first
            // point, first-row last column. With rows 3 and cols 4 that is indices 8, 11, 0, 3.
            tmp_corners.Add(meshGeometry3D.Positions[cols * (rows - 1)]);
            tmp_corners.Add(meshGeometry3D.Positions[cols * rows - 1]);
            tmp_corners.Add(meshGeometry3D.Positions[0]);
            tmp_corners.Add(meshGeometry3D.Positions[cols - 1]);
            corners = tmp_corners;
            
            for (int x = 0; x < cols - 1; x++)
            {
                for (int y = 0; y < rows - 1; y++)
                {
                    // Each grid cell yields two triangles, one per group of three indices. Index x
                    // + cols * y is column x of row y, and adding cols steps down one row.
                    meshGeometry3D.TriangleIndices.Add(x + cols * y);
                    meshGeometry3D.TriangleIndices.Add(x + cols * y + cols);
                    meshGeometry3D.TriangleIndices.Add(x + cols * y + 1);

                    meshGeometry3D.TriangleIndices.Add(x + cols * (y + 1));
                    meshGeometry3D.TriangleIndices.Add(x + 1 + cols * (y + 1));
                    meshGeometry3D.TriangleIndices.Add(x + 1 + cols * y);
                }
            }

            for (int x = 0; x < rows; x++)
            {
                for (int y = 0; y < cols; y++)
                {
                    // One coordinate is added per position, in the same row-major order: x is the
                    // row and y the column.
                    meshGeometry3D.TextureCoordinates.Add(new Point((double)y / (cols - 1), 1 - (double)x / (rows - 1)));
                }
            }

            return meshGeometry3D;
        }

        /// <summary>
        /// This create the mesh for the GLD Viewport
        /// </summary>
        /// <param name="rows">Amount of rows for the Mesh</param>
        /// <param name="cols">Amount of columns for the Mesh</param>
        /// <param name="wWidth">Window Width</param>
        /// <param name="wHeight">Window Height</param>
        /// <param name="corners">Corners info returned</param>
        /// <param name="z">z coordinate</param>
        /// <returns></returns>
        public static MeshGeometry3D createMeshCentered(int rows, int cols, double wWidth, double wHeight, out List<Point3D> corners, double z)
        {
            MeshGeometry3D meshGeometry3D = new MeshGeometry3D();

            List<Point3D> tmp_corners = new List<Point3D>();

            double width_step = wWidth / (cols - 1);
            double height_step = wHeight / (rows - 1);

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Every point shifts back by half a step on each axis, so the grid starts at
                    // (-width_step/2, -height_step/2) instead of the origin. It is not centred on
                    // the window.
                    meshGeometry3D.Positions.Add(new Point3D(col * width_step - (width_step * 0.5), row * height_step - (height_step * 0.5), z));
                }
            }

            tmp_corners.Add(meshGeometry3D.Positions[cols * (rows - 1)]);
            tmp_corners.Add(meshGeometry3D.Positions[cols * rows - 1]);
            tmp_corners.Add(meshGeometry3D.Positions[0]);
            tmp_corners.Add(meshGeometry3D.Positions[cols - 1]);
            corners = tmp_corners;

            for (int x = 0; x < cols - 1; x++)
            {
                for (int y = 0; y < rows - 1; y++)
                {
                    meshGeometry3D.TriangleIndices.Add(x + cols * y);
                    meshGeometry3D.TriangleIndices.Add(x + cols * y + cols);
                    meshGeometry3D.TriangleIndices.Add(x + cols * y + 1);

                    meshGeometry3D.TriangleIndices.Add(x + cols * (y + 1));
                    meshGeometry3D.TriangleIndices.Add(x + 1 + cols * (y + 1));
                    meshGeometry3D.TriangleIndices.Add(x + 1 + cols * y);
                }
            }

            for (int x = 0; x < rows; x++)
            {
                for (int y = 0; y < cols; y++)
                {
                    meshGeometry3D.TextureCoordinates.Add(new Point((double)y / (cols - 1), 1 - (double)x / (rows - 1)));
                }
            }

            return meshGeometry3D;
        }


        /// <summary>
        /// Perform a linear enter pouint between a and b.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static Point3D lerp(Point3D a, Point3D b, double t)
        {
            // Example: a (0,0,0), b (10,20,30), t 0.5 give (5,10,15).
            return new Point3D() 
            {
                X = (1 - t) * a.X + t * b.X,
                Y = (1 - t) * a.Y + t * b.Y,
                Z = (1 - t) * a.Z + t * b.Z,
            };
        }

        #endregion

        /// <summary>
        /// Retrieve the screen that holds the window
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static Screen GetScreen(this Window window)
        {
            // WindowInteropHelper.Handle is zero until the window has been shown and has an HWND.
            return Screen.FromHandle(new WindowInteropHelper(window).Handle);
        }

        #region Geometry

        public static bool Collides(System.Windows.Point point, List<Point> corners)
        {
            bool collides = true;
            // The corners are read in the order createMesh produces them, and the quad is tested
            // as two triangles sharing the 2-1 diagonal. corners must have at least 4 entries.
            collides = PointInTriangle(point, corners[0], corners[2], corners[1]);
            if (!collides)
                collides = PointInTriangle(point, corners[2], corners[3], corners[1]);
            return collides;
        }

        public static bool PointInTriangle(Point pt, Point v1, Point v2, Point v3)
        {
            bool b1, b2, b3;

            // A point is inside when all three edge signs agree. This holds for either winding of
            // v1..v3, and a point exactly on an edge counts as inside.
            b1 = Sign(pt, v1, v2) < 0.0f;
            b2 = Sign(pt, v2, v3) < 0.0f;
            b3 = Sign(pt, v3, v1) < 0.0f;

            return ((b1 == b2) && (b2 == b3));
        }

        public static double Sign(Point p1, Point p2, Point p3)
        {
            // This is the 2D cross product of (p1 - p3) and (p2 - p3): positive or negative by
            // which side of the line p2-p3 point p1 lies on, and 0 when the points are collinear.
            return (p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y);
        }


        /// <summary>
        /// Retrieve a rect that contains the intersection of rect1 with rect2
        /// </summary>
        /// <param name="rect1"></param>
        /// <param name="rect2"></param>
        /// <returns></returns>
        public static Rect GetIntersection(Rect rect1, Rect rect2)
        {
            // intersection in x-axis coordinates
            double x_left = Math.Max(rect1.Left, rect2.Left);
            // With WPF Rect, Y grows downward, so Bottom is greater than Top, and the overlap runs
            // from the larger Top to the smaller Bottom. Touching edges give a size of 0 rather
            // than an empty result.
            double x_right = Math.Min(rect1.Right, rect2.Right);

            double x_size = x_right - x_left;
            if (x_size < 0) // there is no intersection
                return new Rect(0, 0, 0, 0);

            // intersection in y-axis coordinates
            double y_bottom = Math.Min(rect1.Bottom, rect2.Bottom);
            double y_top = Math.Max(rect1.Top, rect2.Top);

            double y_size = y_bottom - y_top;
            if (y_size < 0) // there is no intersection
                return new Rect(0, 0, 0, 0);

            return new Rect(x_left, y_top, x_size, y_size);
        }

        public static bool Inside(Point pointToCheck, Rect rectOutside)
        {
            // The bounds are strict, so points on the border are outside; Y lies between Top and
            // Bottom, which is the larger.
            return (pointToCheck.X > rectOutside.Left && pointToCheck.Y > rectOutside.Top && pointToCheck.X < rectOutside.Right && pointToCheck.Y < rectOutside.Bottom);
        }

        public static bool Inside(Rect rectInside, Rect rectOutside)
        {
            // Checking two opposite corners is enough for axis-aligned rects.
            return Inside(rectInside.BottomLeft, rectOutside) && Inside(rectInside.TopRight, rectOutside);
        }

        public static double Clamp(double value, double min, double max)
        {
            // If min > max, values below min return min, so min takes precedence.
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        #endregion

        #region File helpers

        public static List<string> ListFolderContents(string folderPath)
        {
            // Returns full paths in the order Directory.GetFiles gives them. It throws if the
            // folder does not exist.
            return new List<string> (Directory.GetFiles(folderPath));
        }

        public static string GetNextPathImage()
        {
            // The counter starts at -1, so the first call returns index 0. It is static and shared
            // across all callers, with no locking.
            m_nextImage++;

            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Ixdalin\\Video Stitcher\\imgs\\";
            List<string> folderContents = ListFolderContents(folderPath);
            // An empty folder makes Count 0, and the modulo then throws DivideByZeroException.
            // Once the counter passes int.MaxValue it wraps to a negative value, and the negative
            // index throws.
            int index = m_nextImage % folderContents.Count;

            return folderContents[index];
        }

        private static int m_nextImage = -1;

        #endregion
    }
}
