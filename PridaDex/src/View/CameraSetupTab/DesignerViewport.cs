using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Diagnostics;
using Microsoft.Win32;
using System.Timers;
using Solrovio.Helper;
using PridaDex.View;
using PridaDex.ViewModel;
using Solrovio.Data;
using ZalvoVik;
using ZalvoVik.TaskbarSingleInstance;
using NLog;


namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Viewport that owns the orthographic camera and every driver and controller. Init must run
    /// once layout has given the control a size. Until then most members hit fields that are still
    /// null.
    /// </summary>
    public class DesignerViewport : Viewport3D, INotifyPropertyChanged
    {
        private OrthographicCamera m_camera;

        private CameraDriver m_cameraDriver;
        private ProjectorDriver m_projectorDriver;
        private TagDriver m_tagDriver;

        private BoundariesController m_boundariesController;
        private ScrollbarController m_scrollbarController;

        private ViewportProjectorBorder m_projectorBorder;
        private ScrollBar m_horizontalScroll;
        private ScrollBar m_verticalScroll;
        private ViewModelLocator m_locator;

        private double m_viewportAspect = 1.0;
        private static Logger m_logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Notification for property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private bool b_initialized = false;
        /// <summary>
        /// Init sets this true only as its last step, so it stays false if any step of Init throws.
        /// </summary>
        public bool ViewportInitialized
        {
            get { return b_initialized; }
            set { b_initialized = value; }
        }

        private Scene m_scene;
        public Scene Scene
        {
            get { return m_scene; }
            set { m_scene = value; }
        }

        private ZoomBox m_zoomBoxView;
        public ZoomBox ZoomBoxView
        {
            get { return m_zoomBoxView; }
            set { m_zoomBoxView = value; }
        }

        public Dictionary<string, ProjectorNode> ProjectorsAdded
        {
            get { return m_scene.Projectors; }
            private set { }
        }

        public Dictionary<int, ViewportTagItem> TagsAdded
        {
            get { return m_scene.Tags; }
            private set { }
        }

        /// <summary>
        /// Controller that takes functions from the model and applies them to the views
        /// </summary>
        private SceneController m_sceneController;
        public SceneController SceneController
        {
            get { return m_sceneController; }
            private set { }
        }

        /// <summary>
        /// Width of viewport camera
        /// </summary>
        public double CameraWidth
        {
            get { return m_camera.Width; }
            private set { }
        }

        public double CameraHeight
        {
            // Height follows from width and the stored aspect. For example, width 200 with aspect
            // 2.0 gives a height of 100.
            get { return m_camera.Width / m_viewportAspect; }
            private set { }
        }

        /// <summary>
        /// How many pixels a single unit spans
        /// </summary>
        public double PixelsPerUnit
        {   // View box has 1 unit as 1 meter
            // An ActualWidth of 800 over a camera width of 200 gives 4 pixels per unit. Before
            // layout this returns 0. Once the viewport has a width, this reads the camera, so Init
            // must have run.
            get { return this.ActualWidth > 0 ? (ActualWidth / CameraWidth) : (0); }
            private set { }
        }

        /// <summary>
        /// Camera position in the world
        /// </summary>
        public Point3D CameraPosition
        {
            get { return m_camera.Position; }
            private set { }
        }

        /// <summary>
        /// Create a notification for a property change
        /// </summary>
        /// <param name="info">Additional information</param>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Initialize viewport with parameters for custom mouse controls
        /// </summary>
        /// <param name="zoomBoxView">Class object for displaying the camera position and zoom</param>
        /// <param name="horizonalScroll">Horizontal scroll bar of the viewport</param>
        /// <param name="verticalScroll">Vertical scroll bar of the viewport</param>
        public void Init(ZoomBox zoomBoxView, ScrollBar horizonalScroll, ScrollBar verticalScroll)
        {
            m_logger.Info("DesignerViewport.init starts");

            //turn antialising off
            this.VisualEdgeMode = EdgeMode.Aliased;

            // An ActualHeight of 0 makes this Infinity or NaN, so Init needs the laid-out size.
            // For example, 1600 by 900 gives about 1.778.
            m_viewportAspect = ActualWidth / ActualHeight;

            m_horizontalScroll = horizonalScroll;
            m_verticalScroll = verticalScroll;

            m_scrollbarController = new ScrollbarController(m_horizontalScroll, m_verticalScroll);

            // Camera
            m_camera = new OrthographicCamera
            {
                Position = new Point3D(0, 0, 1000),
                LookDirection = new Vector3D(0, 0, -1),
                UpDirection = new Vector3D(0, 1, 0),
                Width = CameraDriver.INITIAL_CAMERA_WIDTH,
                FarPlaneDistance = 100000
            };
            // Hand the camera to Viewport3D so it becomes the one used for rendering.
            Camera = m_camera;

            // Projector
            m_projectorDriver = new ProjectorDriver(null, m_camera, m_viewportAspect, ActualWidth, ActualHeight);
            m_projectorBorder = new ViewportProjectorBorder(m_camera, this);

            // Controller for managing the scene view and intermediate controller methods
            ButtonGroup buttonGroup = new ButtonGroup(this, m_projectorDriver);
            // Construction order follows the dependencies. Scene needs the button group, and
            // BoundariesController needs the scene. The camera and tag drivers need the boundaries
            // controller, and SceneController needs all of them.
            m_scene = new Scene(buttonGroup);

            m_boundariesController = new BoundariesController(m_scene, m_viewportAspect);

            m_cameraDriver = new CameraDriver(m_camera, m_viewportAspect, m_boundariesController);

            // Tags
            m_tagDriver = new TagDriver(null, m_camera, m_viewportAspect, m_boundariesController);

            // SceneController
            m_sceneController = new SceneController(this, m_projectorDriver, m_scene, m_tagDriver, m_projectorBorder, m_boundariesController);

            m_zoomBoxView = zoomBoxView;

            // This needs the boundaries controller and the camera driver, so it must come after
            // both are built.
            m_zoomBoxView.Init(m_boundariesController.GetRect().Width, m_camera, m_cameraDriver.CameraPosition, m_viewportAspect);
            m_zoomBoxView.addListenerToZoomPercentageChanged(m_cameraDriver.ChangeWidthFromPercentage);

            m_cameraDriver.AddCallbackToOnCameraChange(m_scrollbarController.OnCameraChanged, false);
            m_cameraDriver.AddCallbackToOnCameraChange(m_sceneController.OnCameraChanged, false);
            m_cameraDriver.AddCallbackToOnCameraChange(m_zoomBoxView.OnCameraChanged, true);

            m_sceneController.AddCallbackToOnProjectorAdded(m_zoomBoxView.OnProjectorAdded);
            m_sceneController.AddCallbackToOnProjectorAdded(m_projectorDriver.OnProjectorAdded);

            m_sceneController.AddCallbackToOnProjectorRemoved(m_zoomBoxView.OnProjectorRemoved);
            m_sceneController.AddCallbackToOnProjectorRemoved(m_projectorDriver.OnProjectorRemoved);

            m_boundariesController.AddCallbackToOnBoundariesChanged(m_scrollbarController.OnBoundariesChanged);
            m_boundariesController.AddCallbackToOnBoundariesChanged(m_zoomBoxView.OnBoundariesChanged);

            // Controller that handles custom input controls and passes them to appropriate classes
            InputController.Instance.init(this, m_cameraDriver, m_projectorDriver, m_sceneController, m_zoomBoxView, m_tagDriver);

            // FindResource throws if no "Locator" resource exists, and the cast throws if it holds
            // another type.
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");


            b_initialized = true;

            m_logger.Info("DesignerViewport.init ends");
        }

        /// <summary>
        /// Handle the viewport sized changed event
        /// </summary>
        public void ViewportSizeChanged()
        {
            m_logger.Debug("DesignerViewport.ViewportSizeChanged starts");

            // The size can change before Init, so the aspect is stored here and the controllers
            // are checked for null.
            m_viewportAspect = ActualWidth / ActualHeight;

            if (m_sceneController != null)
                m_sceneController.OnScreenAspectChange(m_viewportAspect);

            if (m_cameraDriver != null)
                m_cameraDriver.OnScreenAspectChange(m_viewportAspect);

            m_logger.Debug("DesignerViewport.ViewportSizeChanged ends");
        }

        /// <summary>
        /// Returns the position and lookAtDir of every projector as a dictionary keyed by name
        /// </summary>
        /// <returns>Dictionary of camera positions and lookAtDir vectors of every projector</returns>
        public Dictionary<string, ItemInfo> GetCamerasInfo()
        {
            // Entries follow the scene's projector order. Dictionary.Add throws ArgumentException
            // if two projectors share a name.
            List<ProjectorNode> projectorNodeList = m_scene.GetProjectorsInOrder();
            Dictionary<string, ItemInfo> camerasInfo = new Dictionary<string, ItemInfo>(projectorNodeList.Count);

            foreach (var node in projectorNodeList)
            {
                ItemInfo info = new ItemInfo(node.node.Position, node.node.LookDirection, node.node.UpDirection, node.m_undistortion.k1);
                camerasInfo.Add(node.name, info);
            }

            return camerasInfo;
        }

        /// <summary>
        /// Reset the viewport
        /// </summary>
        public void Reset()
        {
            m_logger.Debug("DesignerViewport.Reset starts");
            // The projector is deselected and the layout tab notified before any driver,
            // controller or the scene is reset.
            m_projectorDriver.OnProjectorDeselected();
            m_locator.CurrentLayoutTab.NotifyChange();

            m_cameraDriver.Reset();
            m_projectorDriver.Reset();
            m_sceneController.Reset();

            m_zoomBoxView.Reset();
            m_scene.Reset();
            m_logger.Debug("DesignerViewport.Reset ends");
        }

        /// <summary>
        /// Adds a projector for the given image to the scene
        /// </summary>
        /// <param name="mediaID">Identifier of the media</param>
        /// <param name="image">image to load</param>
        /// <param name="position">The position of the camera</param>
        /// <param name="lookAtDir">Which direction the camera is pointing</param>
        /// <param name="upDir">Up direction of the camera</param>
        /// <param name="aspect">Aspect ratio of the image</param>
        /// <param name="camTags">Tags of the camera</param>
        /// <param name="distortion_k1">Lens distortion coefficient</param>
        public void LoadItem(string mediaID, System.Drawing.Bitmap image, Point3D position, Vector3D lookAtDir, Vector3D upDir, float aspect, List<CameraTag> camTags, Double distortion_k1)
        {
            m_logger.Debug("DesignerViewport.LoadItem starts");
            m_sceneController.AddProjector(mediaID, image, position, lookAtDir, upDir, aspect, camTags, distortion_k1);
            m_logger.Debug("DesignerViewport.LoadItem ends");
        }

        /// <summary>
        /// Returns the maximum and minimum bounds containing all of the current projectors added on in Meters
        /// </summary>
        /// <returns>BoundingBox of the projectors</returns>
        public BoundingBox GetProjectorBounds()
        {
            // Flatten the 2D corners of every projector into one list of points.
            var allPoints = (from x in Scene.Projectors from y in x.Value.Corners2D select y).ToList();

            // With no projectors, a default-constructed BoundingBox is returned.
            if (allPoints.Count > 0)
            {
                // calculate the total extent of the projectors
                Point min = new Point(allPoints.Min(x => x.X), allPoints.Min(x => x.Y));
                Point max = new Point(allPoints.Max(x => x.X), allPoints.Max(x => x.Y));

                // Rect(Point, Point) spans the two points. With min (-5, 2) and max (10, 8), it
                // gives Left -5, Top 2, Right 10 and Bottom 8.
                Rect boundingRect = new Rect(min, max);

                // The constructor takes Top, Left, Bottom, Right in that order, which is not the
                // X/Y order of the points.
                return new BoundingBox(boundingRect.Top, boundingRect.Left, boundingRect.Bottom, boundingRect.Right);
            }

            return new BoundingBox();
        }
    }
}
