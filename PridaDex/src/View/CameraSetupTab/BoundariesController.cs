using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// A class responsible for managing the bounds of the cameras in the screen
    /// </summary>
    public class BoundariesController
    {
        /// <summary>
        /// Called when boundaries changed
        /// </summary>
        /// <param name="bounds">the rectangle of the boundaries</param>
        public delegate void OnBoundariesChanged(Rect bounds);

        /// <summary>
        /// Extra space in scene units added on each side of the fitted points.
        /// </summary>
        private const double BOUNDARY_MARGIN = 20;
        /// <summary>
        /// Width of the default boundary; the height is this width divided by the viewport aspect.
        /// </summary>
        private const double INITIAL_BOUNDARY_WIDTH = 200;

        private Rect m_rect;
        private Point m_min, m_max;
        
        private BoundariesController.OnBoundariesChanged m_listenerOnBoundariesChanged;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scene">scene obejct</param>
        /// <param name="viewportAspect">viewport aspect</param>
        public BoundariesController(Scene scene, double viewportAspect)
        {
            // m_rect is built from the default bounds, so InBounds and Clamp work before Fit is
            // ever called.
            SetBaseBoundaries(viewportAspect);
            m_rect = new Rect(m_min, m_max);
        }
        /// <summary>
        /// called when screen aspect changed to recompute boundaries
        /// </summary>
        /// <param name="viewportAspect">new viewportAspect</param>
        public void OnScreenAspectChange(double viewportAspect)
        {
            // Only m_min and m_max are reset; m_rect keeps its old value until the next Fit.
            SetBaseBoundaries(viewportAspect);
        }
        /// <summary>
        /// Fits boundaries to element around points.
        /// </summary>
        /// <param name="points"></param>
        public void Fit(List<Point> points)
        {
            // With an empty list the current m_min and m_max are kept, so Fit falls back to the
            // default bounds or the last fitted ones.
            if (points.Count > 0)
            {
                // create dummy boundaries
                m_min = new Point(points.Min(x => x.X), points.Min(x => x.Y));
                m_max = new Point(points.Max(x => x.X), points.Max(x => x.Y));
            }
            // resize boundary rectangle and make it slightly larger to fit fully all points
            m_rect = new Rect(m_min, m_max);
            // Inflate grows each side by the margin, so the box becomes 40 wider and 40 taller and
            // points on the edge lie strictly inside.
            m_rect.Inflate(BOUNDARY_MARGIN, BOUNDARY_MARGIN);

            // Listeners are notified on every Fit, even when the points did not change.
            if (m_listenerOnBoundariesChanged != null)
                m_listenerOnBoundariesChanged(GetRect());
        }
        /// <summary>
        /// Determines whether point is in fitted boundaries
        /// </summary>
        /// <param name="point">point to detimine</param>
        /// <returns>whether point is in fitted boundaries</returns>
        public bool InBounds(Point point)
        {
            return m_rect.Contains(point);
        }
        /// <summary>
        /// clamps a points to fit in boundaries
        /// </summary>
        /// <param name="point">point to clamp</param>
        /// <returns>clamped points</returns>
        public Point Clamp(Point point)
        {
            // Each axis is clamped separately to the rectangle, so a point outside is moved to the
            // nearest edge or corner.
            return new Point
            {
                X = View.HelpersViews.Utils.Clamp(point.X, m_rect.Left, m_rect.Right),
                Y = View.HelpersViews.Utils.Clamp(point.Y, m_rect.Top, m_rect.Bottom)
            };
        }
        /// <summary>
        /// Get rectangle of boundaries
        /// </summary>
        /// <returns></returns>
        public Rect GetRect()
        {
            return m_rect;
        }
        /// <summary>
        /// sets boundinding rectangle
        /// </summary>
        /// <param name="viewportAspect">aspect of screen</param>
        public void SetBaseBoundaries(double viewportAspect)
        {
            // The default box is centred on the origin: with aspect 2, min is (-100,-50) and max
            // is (100,50). An aspect of zero gives infinite height.
            m_min = new Point(-INITIAL_BOUNDARY_WIDTH / 2, -INITIAL_BOUNDARY_WIDTH / 2 / viewportAspect);
            m_max = new Point(INITIAL_BOUNDARY_WIDTH / 2, INITIAL_BOUNDARY_WIDTH / 2 / viewportAspect);
        }
        /// <summary>
        /// Add callbacks to clients to change boundaries
        /// </summary>
        /// <param name="fun">delegate function to call</param>
        public void AddCallbackToOnBoundariesChanged(BoundariesController.OnBoundariesChanged fun)
        {
            // Callbacks are chained with +=, so several listeners can be added and adding the same
            // one twice calls it twice.
            m_listenerOnBoundariesChanged += fun;
        }
    }
}
