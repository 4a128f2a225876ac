/*
 * Keeps two scrollbars in step with the camera. OnBoundariesChanged stores the scene bounds as the
 * scroll ranges. OnCameraChanged moves each thumb to the camera centre and sizes it to the visible
 * width or height. The vertical bar works on negated Y, so its range runs from -Bottom to -Top and
 * its value is -Y.
 */
using NLog;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;

namespace PridaDex.View.CameraSetupTab
{
    public class ScrollbarController
    {
        private ScrollBar m_horizontalScroll;
        private ScrollBar m_verticalScroll;
        private Rect m_bounds;

        public ScrollbarController(ScrollBar horizontal, ScrollBar vertical)
        {
            m_horizontalScroll = horizontal;
            m_verticalScroll = vertical;
        }

        public void OnBoundariesChanged(Rect rect)
        {
            m_bounds = rect;
            m_horizontalScroll.Minimum = m_bounds.Left;
            m_horizontalScroll.Maximum = m_bounds.Right;
            m_verticalScroll.Minimum = -m_bounds.Bottom;
            m_verticalScroll.Maximum = -m_bounds.Top;
        }

        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            logger.Debug("ScrollbarController.OnCameraChanged starts");
            double cameraHeight = cameraWidth / aspectRatio;

            m_horizontalScroll.Minimum = m_bounds.Left;
            m_horizontalScroll.Maximum = m_bounds.Right;
            m_verticalScroll.Minimum = -m_bounds.Bottom;
            m_verticalScroll.Maximum = -m_bounds.Top;
            // The InputController handlers are detached while values are set, so these
            // programmatic changes are not reported back as user scrolling and do not move the
            // camera a second time.
            m_horizontalScroll.ValueChanged -= InputController.Instance.HScrollBar_ValueChanged;
            m_verticalScroll.ValueChanged -= InputController.Instance.VScrollBar_ValueChanged;
            m_horizontalScroll.Value = cameraPosition.X;
            m_verticalScroll.Value = -cameraPosition.Y;
            // Thumb sizes equal the camera's visible width and height, in the same world units as
            // the bounds.
            m_horizontalScroll.ViewportSize = cameraWidth;
            m_verticalScroll.ViewportSize = cameraHeight;
            m_horizontalScroll.ValueChanged += InputController.Instance.HScrollBar_ValueChanged;
            m_verticalScroll.ValueChanged += InputController.Instance.VScrollBar_ValueChanged;
            logger.Debug("ScrollbarController.OnCameraChanged ends");
        }
        private static Logger logger = LogManager.GetCurrentClassLogger();

    }
}
