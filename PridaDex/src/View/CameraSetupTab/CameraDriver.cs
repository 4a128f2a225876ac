using System.Windows;
using System.Windows.Media.Media3D;
using NLog;
using System;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Drives the orthographic camera for panning, zooming and scrolling, and keeps its centre
    /// inside the boundaries. Listeners receive the position, the width and the aspect ratio after
    /// each user-driven change.
    /// </summary>
    public class CameraDriver
    {
        #region Attributes
        // Initial width of the camera. Is intended to show all six cameras at 100%
        public const double INITIAL_CAMERA_WIDTH = 200; /*7.5 meters*/
        //Range of camera scale
        public const double MAXIMUM_ZOOM_SCALE = 16;
        public const double MINIMUM_ZOOM_SCALE = 0.25;
        public const double MAX_WIDTH = 3200;
        public const double MIN_WIDTH = 50;

        private OnCameraChange m_listenerToCameraChange;
        /// <summary>
        /// Scrollbar-driven moves notify only this subset. Listeners registered as special also sit
        /// in the main list, so they are called on every change.
        /// </summary>
        private OnCameraChange m_specialListenerToCameraChange; 
        private OrthographicCamera m_camera;
        private double m_screenAspect; // width / height
        private Point lastMouse;
        private bool drag;
        private static double INITIAL_ZOOM = 1600;
        private static double ZOOM_MAGNITUDE = 50;
        private double m_viewportWidth;
        private double m_viewportHeight;
        private Point3D m_initialPosition;
        /// <summary>
        /// Zoom steps are expressed as multiples of INITIAL_CAMERA_WIDTH and run from largest to
        /// smallest. NextZoom and PreviousZoom rely on this descending order.
        /// </summary>
        private double[] m_zoomSteps = {
            MAXIMUM_ZOOM_SCALE,
            MAXIMUM_ZOOM_SCALE/2,
            MAXIMUM_ZOOM_SCALE/4,
            MAXIMUM_ZOOM_SCALE/8,
            1,
            0.5,
            MINIMUM_ZOOM_SCALE};
        private BoundariesController m_boundaries;

        public Point3D CameraPosition
        {
            get { return m_camera.Position; }
            // The setters are empty on purpose; the values always come from m_camera.
            private set { }      
        }

        public double CameraWidth
        {
            get { return m_camera.Width; }
            private set { }
        }

        public double CameraHeight
        {
            get { return m_camera.Width / m_screenAspect; }
            private set { }
        }

        #endregion
        #region Attributes
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Methods
        public CameraDriver(OrthographicCamera camera, double screenAspect, BoundariesController boundaries)
        {
            m_boundaries = boundaries;
            // Init calls ZoomCamera, which reads the boundaries, so they are set first.
            Init(camera, screenAspect);
        }

        public CameraDriver(OrthographicCamera camera, double screenAspect, double viewportWidth, double viewportHeight)
        {
            this.m_viewportWidth = viewportWidth;
            this.m_viewportHeight = viewportHeight;
            // With no scene given, the camera is kept within the default boundaries.
            m_boundaries = new BoundariesController(null, screenAspect);
            Init(camera, screenAspect);
        }

        private void Init(OrthographicCamera camera, double screenAspect)
        {
            m_camera = camera;
            m_initialPosition = camera.Position;
            m_screenAspect = screenAspect;
            drag = false;
            // The starting width is 1600 units, which is MAX_WIDTH/2. This is independent of
            // INITIAL_CAMERA_WIDTH.
            ZoomCamera(INITIAL_ZOOM);
        }

        /// <summary>
        /// Callback for when the viewport changes size
        /// </summary>
        /// <param name="screenAspect"></param>
        public void OnScreenAspectChange(double screenAspect)
        {
            m_screenAspect = screenAspect;
            if (m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
        }

        /// <summary>
        /// Callback for when the mouse wheel is moved
        /// </summary>
        /// <param name="mouse"></param> Position of the mouse
        /// <param name="wheel"></param> Positive for up away from screen, negative otherwise.
        public void OnMouseWheel(Point mouse, int wheel)
        {
            logger.Debug("CameraDriver.OnMouseWheel starts");
            // Only the sign of the wheel delta is used, so every notch changes the width by 50
            // units. Positive values shrink the width, which zooms in; a delta of zero leaves the
            // camera unchanged.
            double zoom = Math.Sign(wheel) * ZOOM_MAGNITUDE;
            PointZoom(new Point3D(mouse.X, mouse.Y, 0), m_screenAspect, zoom, MIN_WIDTH, MAX_WIDTH);
            if (m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Debug("CameraDriver.OnMouseWheel ends");
        }

        /// <summary>
        /// Callback for when the right mouse button is released
        /// </summary>
        /// <param name="mouse"></param> Position of the mouse
        public void OnRightMouseUp(Point mouse)
        {
            drag = false;
        }

        /// <summary>
        /// Callback for when the right mouse button is pressed
        /// </summary>
        /// <param name="mouse"></param> Position of the mouse
        public void OnRightMouseDown(Point mouse)
        {
            // Mouse coordinates are normalized to 0..1 and centred here to -0.5..0.5. The drag
            // difference does not depend on this offset, but it keeps the convention used by
            // PointZoom.
            mouse -= new Vector(0.5, 0.5);
            lastMouse = mouse;
            drag = true;
        }

        /// <summary>
        /// Callback for when the mouse is moved within the viewport.
        /// </summary>
        /// <param name="mouse"></param> Position of the mouse
        public void OnRightMouseMove(Point mouse)
        {
            logger.Debug("CameraDriver.OnRightMouseMove starts");
            if (!drag)
                return;
            mouse -= new Vector(0.5, 0.5);
            Vector dif = lastMouse - mouse;
            // A normalized mouse delta becomes world units. For example, 0.1 of the screen at a
            // width of 200 gives 20 units. Y is flipped because screen Y grows downward.
            dif.X *= m_camera.Width;
            dif.Y *= m_camera.Width / m_screenAspect;
            dif.Y = -dif.Y;
            MoveCamera(new Vector3D(dif.X, dif.Y, 0.0));
            lastMouse = mouse;
            if (m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Debug("CameraDriver.OnRightMouseMove ends");
        }

        /// <summary>
        /// Adds a callback for when the camera is moved.
        /// </summary>
        /// <param name="fun"></param> Callback that takes a position of the camera + a width, double.
        public void AddCallbackToOnCameraChange(OnCameraChange fun, bool isSpecial)
        {
            m_listenerToCameraChange += fun;
            if (isSpecial)
            {
                m_specialListenerToCameraChange += fun;
            }
        }

        /// <summary>
        /// Callback for when the horizontal scroolbar is changed.
        /// </summary>
        /// <param name="value"></param> The new value.
        public void OnHorizontalSlide(double value)
        {
            logger.Debug("CameraDriver.OnHorizontalSlide starts");
            // While a right-button drag is active, scrollbar events are ignored, so a scrollbar
            // being refreshed during the drag cannot move the camera.
            if (!drag)
            {
                Point3D np = m_camera.Position;
                np.X = value;
                MoveCamera(np);
                if (m_specialListenerToCameraChange != null)
                {
                    m_specialListenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
                }
            }
            logger.Debug("CameraDriver.OnHorizontalSlide ends");
        }

        /// <summary>
        /// Callback for when the vertical scroolbar is changed.
        /// </summary>
        /// <param name="value"></param> The new value.
        public void OnVerticalSlide(double value)
        {
            logger.Debug("CameraDriver.OnVerticalSlide starts");
            if (!drag)
            {
                Point3D np = m_camera.Position;
                // The vertical scrollbar runs top to bottom, so its value is the negated world Y.
                // ScrollbarController applies the same negation.
                np.Y = -value;
                MoveCamera(np);
                if (m_specialListenerToCameraChange != null)
                {
                    m_specialListenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
                }
            }
            logger.Debug("CameraDriver.OnVerticalSlide ends");
        }

        /// <summary>
        /// Callback for when the scale is changed in the miscelaneous bar.
        /// </summary>
        /// <param name="percentage"></param> Double between 0 and 1.
        public void ChangeWidthFromPercentage(double percentage)
        {
            logger.Debug("CameraDriver.ChangeWidthFromPercentage starts");
            // Maps 0..1 linearly onto MIN_WIDTH..MAX_WIDTH; 0.5 gives 1625. The zoom centre
            // 0.5,0.5 is the screen centre, so the camera does not pan.
            double desiredWidth = (MAX_WIDTH - MIN_WIDTH) * percentage + MIN_WIDTH;
            double zoom = m_camera.Width - desiredWidth;
            PointZoom(new Point3D(0.5, 0.5, 0), m_screenAspect, zoom, MIN_WIDTH, MAX_WIDTH);
            if (m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Debug("CameraDriver.ChangeWidthFromPercentage ends");
        }

        /// <summary>
        /// Callback for when the camera gets reset.
        /// </summary>
        public void Reset()
        {
            logger.Debug("CameraDriver.Reset starts");
            MoveCamera(m_initialPosition);
            if (m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Debug("CameraDriver.Reset ends");
        }

        /// <summary>
        /// Zooms the camera centered in a point on the screen.
        /// </summary>
        /// <param name="screen"></param> Center of the zoom.
        /// <param name="screenAspect"></param> Aspect of the screen. Careful when calculating this, since it can be null. Defensive programming is recommended.
        /// <param name="zoom"></param> Magnitude of the zoom.
        public void PointZoom(Point3D screen, double screenAspect, double zoom, double minWidth, double maxWidth)
        {
            logger.Debug("CameraDriver.PointZoom starts");
            // Zooming keeps the world point under the cursor fixed. The centred screen point is
            // divided by the width ratio, and the camera moves by the difference scaled to world
            // units.
            screen -= new Vector3D(0.5, 0.5, 0);
            Point3D old = screen;
            double newWidth = m_camera.Width - zoom;
            // The width is clamped to minWidth..maxWidth. If the clamped width equals the current
            // one, nothing happens and the early return skips the end log.
            newWidth = Math.Min(Math.Max(newWidth, minWidth), maxWidth);
            if (newWidth == m_camera.Width)
                return;
            double fit = newWidth / m_camera.Width;
            screen.X /= fit;
            screen.Y /= fit;
            if(ZoomCamera(newWidth))
            {
                Vector3D dif = screen - old;
                // By this point m_camera.Width already holds the new width, so the difference is
                // scaled by the post-zoom size.
                dif.X *= m_camera.Width;
                dif.Y *= m_camera.Width / screenAspect;
                dif.Y = -dif.Y;
                MoveCamera(dif);
            }
            logger.Debug("CameraDriver.PointZoom ends");
        }

        /// <summary>
        /// Zooms the camera to the desired maximum width of the camera.
        /// </summary>
        /// <param name="width"></param> Width of the camera in real-life units
        public bool ZoomCamera(double width)
        {
            logger.Debug("CameraDriver.ZoomCamera starts");
            // Find point of camera
            Point cameraPoint = new Point(m_camera.Position.X, m_camera.Position.Y);

            // Clamp point
            Point clampedPoint = m_boundaries.Clamp(cameraPoint);

            // Calculate difference
            Vector delta = clampedPoint - cameraPoint;

            // Apply difference
            cameraPoint += delta;

            // Change height if still in boundaries
            if (m_boundaries.InBounds(cameraPoint))
            {
                m_camera.Width = width;
                return true;
            }
            logger.Debug("CameraDriver.ZoomCamera ends");
            return false;
        }

        /// <summary>
        /// Moves the camera to a desired absolute position. This calculates the delta based on the camera's height.
        /// </summary>
        /// <param name="position"></param> Viewport position where the center of thecamera would be.
        public void MoveCamera(Point3D position)
        {
            logger.Debug("CameraDriver.MoveCamera starts");
            // Find point of camera
            Point cameraPoint = new Point(position.X, position.Y);

            // Find the delta to move the camera
            Point clampedPoint = m_boundaries.Clamp(cameraPoint);

            // Find how much we need to move
            Vector delta = clampedPoint - cameraPoint;

            // Change position
            cameraPoint += delta;
            position.X = cameraPoint.X;
            position.Y = cameraPoint.Y;
            // Z is kept from the current camera, so only X and Y can be set through this method.
            position.Z = m_camera.Position.Z;
            m_camera.Position = position;
            
            logger.Debug("CameraDriver.MoveCamera ends");
        }

        /// <summary>
        /// Moves the camera by a relative offset.
        /// </summary>
        /// <param name="displacement"></param> Offset to lateraly move the camera.
        public void MoveCamera(Vector3D displacement)
        {
            logger.Debug("CameraDriver.MoveCamera starts");
            // Z is zeroed so that relative moves never change the camera's depth.
            displacement.Z = 0;
            Point3D newPosition = m_camera.Position + displacement;
            MoveCamera(newPosition);
            logger.Debug("CameraDriver.MoveCamera ends");
        }

        /// <summary>
        /// Callback for when the boundaries change.
        /// </summary>
        /// <param name="bounds"></param> The new bounds.
        public void OnBoundariesChanged(Rect bounds)
        {
            logger.Debug("CameraDriver.OnBoundariesChanged starts");
            //Find new fit
            double cameraHeight = Math.Min(CameraHeight, bounds.Height);
            double cameraWidth = Math.Min(CameraWidth, bounds.Width);
            double newCameraWidth = 0.0;
            // The rendered frame keeps the screen aspect: a fitted box wider than that is limited
            // by its height, otherwise by its width.
            double fitAspect = cameraWidth / cameraHeight;
            if (fitAspect <= m_screenAspect)
            {
                newCameraWidth = cameraWidth;
            }
            else
            {
                newCameraWidth = cameraHeight * m_screenAspect;
            }

            //Prepare the changes
            m_camera.Width = newCameraWidth;
            // Find corners of camera
            Point cameraPoint = new Point(m_camera.Position.X, m_camera.Position.Y);
            double halfW = newCameraWidth / 2;
            // The half-height uses the screen aspect rather than the fitted ratio, so the corners
            // match what is actually rendered.
            double halfH = newCameraWidth / 2 / m_screenAspect;
            Point topLeft = cameraPoint + new Vector(-halfW, +halfH);
            Point bottomRight = cameraPoint + new Vector(+halfW, -halfH);

            // Check if they need clamping
            var topLeftInBounds = m_boundaries.InBounds(topLeft);
            var bottomRightInbounds = m_boundaries.InBounds(bottomRight);

            // The top-left and bottom-right corners are clamped one after the other, and listeners
            // are notified after each shift. If the camera is still larger than the bounds, the
            // second shift can undo the first.
            if (!topLeftInBounds)
            {// Find the delta
                var clampedPoint = m_boundaries.Clamp(topLeft);
                var delta = clampedPoint - topLeft;

                //Move camera
                m_camera.Position += new Vector3D(delta.X, delta.Y, 0.0);
                if (m_listenerToCameraChange != null)
                {
                    m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
                }

            }
            if (!bottomRightInbounds)
            {// Find the delta
                var clampedPoint = m_boundaries.Clamp(bottomRight);
                var delta = clampedPoint - bottomRight;

                //Move camera
                m_camera.Position += new Vector3D(delta.X, delta.Y, 0.0);
                if (m_listenerToCameraChange != null)
                {
                    m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
                }
            }
            logger.Debug("CameraDriver.OnBoundariesChanged ends");
        }

        /// <summary>
        /// Callback for when the zoom is changed to the next zoom step.
        /// </summary>
        public void NextZoom()
        {
            logger.Info("CameraDriver.NextZoom starts");
            // The current zoom is the width divided by 200. The first step that is less than or
            // equal to it is found, and the next smaller step is taken; the default is index 1,
            // used when the zoom is at or above the maximum.
            double myZoom = m_camera.Width / INITIAL_CAMERA_WIDTH;
            double desiredZoom = m_zoomSteps[1];
            bool found = myZoom >= m_zoomSteps[0];
            for (int i = 1; i < m_zoomSteps.Length - 1 && !found; i++)
            {
                found = myZoom >= m_zoomSteps[i];
                desiredZoom = m_zoomSteps[i + 1];
            }
            if (!found)
            {
                // If no step matched, the zoom is below every checked step, so the smallest step
                // is used.
                desiredZoom = m_zoomSteps[m_zoomSteps.Length - 1];
            }
            double desiredWidth = INITIAL_CAMERA_WIDTH * desiredZoom;
            if (ZoomCamera(desiredWidth) && m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Info("CameraDriver.NextZoom ends");
        }

        /// <summary>
        /// Callback for when the zoom is changed to the previous zoom step.
        /// </summary>
        public void PreviousZoom()
        {
            logger.Info("CameraDriver.PreviousZoom starts");
            double myZoom = m_camera.Width / INITIAL_CAMERA_WIDTH;
            double desiredZoom = m_zoomSteps[m_zoomSteps.Length - 2];
            // This mirrors NextZoom in the other direction: it finds the first step, from the
            // small end, that is at least the current zoom, then moves to the next larger step.
            bool found = myZoom <= m_zoomSteps[m_zoomSteps.Length - 1];
            for (int i = m_zoomSteps.Length - 2; i > 0 && !found; i--)
            {
                found = myZoom <= m_zoomSteps[i];
                desiredZoom = m_zoomSteps[i - 1];
            }
            if (!found)
            {
                desiredZoom = m_zoomSteps[0];
            }
            double desiredWidth = INITIAL_CAMERA_WIDTH * desiredZoom;
            if (ZoomCamera(desiredWidth) && m_listenerToCameraChange != null)
            {
                m_listenerToCameraChange(m_camera.Position, m_camera.Width, m_screenAspect);
            }
            logger.Info("CameraDriver.PreviousZoom ends");
        }
        #endregion
    }

    class CameraHelper
    {
        /// <summary>
        /// Transforms screen X,Y,Z [0..1][0..1][0..1] into World coordinates [-inf..inf][-inf..inf][0..16.6E18].
        /// Note that it is not a direct transformation, since the Z of the screen position does not impact the result.
        /// </summary>
        /// <param name="camera"></param>    Camera that is being already rendered
        /// <param name="screen"></param>    3D screen position
        /// <param name="screenAspect"></param>    Screen aspect, usually viewportWidth / viewportHeight
        /// <returns></returns>
        public static Point3D ScreenToWorld(OrthographicCamera camera, Point3D screen, double screenAspect)
        {
            // Find Screen Original Position [-0.5..0.5]
            // Screen coordinates 0..1 become -0.5..0.5 around the camera centre. Y is negated, as
            // in WorldToScreen, because screen Y grows downward.
            screen -= new Vector3D(0.5, 0.5, 0);

            // Transform X into world coordinates
            screen.X *= camera.Width;

            // Transform Y into world coordinates   
            screen.Y *= (camera.Width) / screenAspect;
            screen.Y = -screen.Y;

            // Offset X and Y with camera position
            return camera.Position + (Vector3D)screen;
        }

        /// <summary>
        /// Transforms world X, Y into screen position X, Y [0..1][0..1].
        /// </summary>
        /// <param name="camera"></param>    Camera that is being already rendered
        /// <param name="world"></param>    3D worldposition
        /// <param name="screenAspect"></param>    Screen aspect, usually viewportWidth / viewportHeight
        /// <returns></returns>
        public static Point3D WorldToScreen(OrthographicCamera camera, Point3D world, double screenAspect)
        {
            // Calculate world-space relative position
            Point3D screenPoint = world - (Vector3D)camera.Position;

            // Calculate normalized screen point.
            screenPoint.X /= camera.Width;
            screenPoint.Y /= camera.Width / screenAspect;
            // World Y grows upward while screen Y grows downward.
            screenPoint.Y = -screenPoint.Y;

            // Calculate original pixel coordinates
            screenPoint += new Vector3D(0.5, 0.5, 0.0);

            return screenPoint;

        }
    }
}
