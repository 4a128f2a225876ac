using NLog;
using SharpGL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace PridaDex.View.CameraSetupTab
{
    public partial class ZoomBox : UserControl
    {

        //Camera variables
        private Double m_cameraWidth;
        private Double m_cameraHeight;

        private Brush CAMERA_BORDER_COLOR = Brushes.Black;

        //Grid variables
        private Double m_zoomboxWidth;
        private Double m_zoomboxHeight;
        private Double m_zoomboxAspect = 1.0;

        //Zoom scroll change event
        OnZoomChange OnZoomPercentageChangedListener;

        List<GeometryModel3D> m_borders = new List<GeometryModel3D>(4) { null, null, null, null };

        Model3DGroup m_groupCameraBorders = new Model3DGroup();

        Model3DGroup m_groupProjectors = new Model3DGroup();

        ModelVisual3D m_modelCameraBorders = new ModelVisual3D();

        ModelVisual3D m_modelProjectors = new ModelVisual3D();

        Point3D m_cameraPosition;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public ZoomBox()
        {
            m_logger.Info("ZoomBox starts");
            InitializeComponent();

            //Link mouse events to inputController
            MouseMove += InputController.Instance.MouseMove;
            //Link mouse scroll to InputController
            this.MouseWheel += InputController.Instance.MouseWheel;
            //Link mouse up to InputController
            this.MouseUp += InputController.Instance.MouseUp;
            //Link mouse down to InputController
            this.MouseDown += InputController.Instance.MouseDown;


            m_modelProjectors.Content = m_groupProjectors;

            m_modelCameraBorders.Content = m_groupCameraBorders;

            ZoomViewport.Children.Add(m_modelProjectors);
            ZoomViewport.Children.Add(m_modelCameraBorders);

            m_logger.Info("ZoomBox ends");
        }
        /// <summary>
        /// Init method runs on startup and applies configuration to class
        /// </summary>
        /// <param name="widthScene">width of scene</param>
        /// <param name="viewportCamera">orthographic camera used in the 3dviewport</param>
        /// <param name="viewportAspect">aspectratio of 3dviewport</param>
        public void Init(double widthScene, OrthographicCamera viewportCamera, Point3D cameraPosition, double viewportAspect)
        {
            m_logger.Info("ZoomBox Init starts");
            // The overview camera looks down the negative Z axis from Z = 20, so every model drawn
            // at Z = 0 lies in front of it; only its width, not its position, comes from the
            // scene.
            this.ZoomViewport.Camera = new OrthographicCamera
            {
                Position = new Point3D(0.0, 0.0, 20.0),
                LookDirection = new Vector3D(0.0, 0.0, -1.0),
                UpDirection = new Vector3D(0.0, 1.0, 0.0),
                Width = widthScene
            };

            // ActualWidth and ActualHeight are zero until layout has run, so calling Init before
            // then gives an aspect of NaN or infinity and a zero size for the frame fitting in
            // OnBoundariesChanged.
            m_zoomboxAspect = ZoomViewport.ActualWidth / ZoomViewport.ActualHeight;

            m_zoomboxWidth = ZoomViewport.ActualWidth;
            m_zoomboxHeight = ZoomViewport.ActualHeight;

            m_cameraWidth = viewportCamera.Width;
            // Height is width divided by the viewport aspect (width / height), as in
            // OnCameraChanged.
            m_cameraHeight = viewportCamera.Width / viewportAspect;

            m_cameraPosition = cameraPosition;
            drawCameraBorders(m_cameraWidth, m_cameraHeight, m_cameraPosition);

            // Sets the scroll before the ValueChanged handler is attached, so the initial value is
            // not reported back to the InputController.
            calculateNewZoomScrollValue(viewportCamera.Width);

            //Link scroll to InputController
            ZoomHorizontalScroll.ValueChanged += InputController.Instance.ZoomHorizontalScroll_ValueChanged;

            ZoomGroupBox.MouseEnter += InputController.Instance.ZoomGroupBox_MouseEnter;
            ZoomGroupBox.MouseLeave += InputController.Instance.ZoomGroupBox_MouseLeave;

            // Starts collapsed; the mouse enter and leave handlers attached above are what expand
            // it.
            ChangeVisibility(Visibility.Collapsed);
            m_logger.Info("ZoomBox init ends");
        }
        /// <summary>
        /// Callback method that is triggered automatically when the boundaries change
        /// </summary>
        /// <param name="rect">rectangle boundaries in 3dscene</param>
        public void OnBoundariesChanged(Rect rect)
        {
            // Centres the overview camera on the rectangle and keeps its existing distance along
            // Z.
            Point3D point = new Point3D();
            point.X = rect.X + rect.Width / 2.0;
            point.Y = rect.Y + rect.Height / 2.0;
            point.Z = ((OrthographicCamera)this.ZoomViewport.Camera).Position.Z;

            ((OrthographicCamera)this.ZoomViewport.Camera).Position = point;
            ((OrthographicCamera)this.ZoomViewport.Camera).Width = rect.Width;

            Double w = 0;
            Double h = 0;
            // A rectangle with zero height gives an infinite aspect, which takes the first branch
            // and yields a frame of full width and zero height.
            Double aspect = rect.Width / rect.Height;

            // Fits the rectangle inside the zoom box while keeping its shape. Example: box 200 by
            // 100 (aspect 2) and rect aspect 4 gives a frame of 200 by 50; rect aspect 1 gives 100
            // by 100.
            if (aspect > m_zoomboxAspect)
            {
                w = m_zoomboxWidth;
                h = m_zoomboxWidth / aspect;
            }
            else
            {
                w = m_zoomboxHeight * aspect;
                h = m_zoomboxHeight;
            }

            this.BorderZoomViewport.Width = w;
            this.BorderZoomViewport.Height = h;
        }
        /// <summary>
        /// Callback method that is triggered automatically when a new ProjectorNode is created.
        /// </summary>
        /// <param name="node"></param>
        public void OnProjectorAdded(ProjectorNode node)
        {
            m_groupProjectors.Children.Add(node.geometryModel3D);
        }
        /// <summary>
        /// Callback method that is triggered automatically when a  ProjectorNode is destroyed.
        /// </summary>
        /// <param name="node"></param>
        public void OnProjectorRemoved(ProjectorNode node)
        {
            m_groupProjectors.Children.Remove(node.geometryModel3D);
        }
        /// <summary>
        /// Triggered on startup or after camera reset button clicked.
        /// </summary>
        /// <param name="nodes"></param>
        public void SetScene(List<ProjectorNode> nodes)
        {
            // This clears the children of the old visual, but the projector models live in
            // m_groupProjectors, which is reused below and keeps whatever it already holds.
            m_modelProjectors.Children.Clear();

            ModelVisual3D modelprojectors = new ModelVisual3D();

            foreach (ProjectorNode node in nodes)
            {
                m_groupProjectors.Children.Add(node.geometryModel3D);
            }

            modelprojectors.Content = m_groupProjectors;
            // Removing every viewport child also drops m_modelCameraBorders, so it is added back
            // to show the borders redrawn below into m_groupCameraBorders.
            ZoomViewport.Children.Clear();
            ZoomViewport.Children.Add(modelprojectors);
            ZoomViewport.Children.Add(m_modelCameraBorders);

            m_modelProjectors = modelprojectors;

            removeCameraBorders();
            drawCameraBorders(m_cameraWidth, m_cameraHeight, m_cameraPosition);


        }
        
        /// <summary>
        /// Method draws camera borders around composingviewport frame in 3DScene
        /// </summary>
        /// <param name="cameraWidth"></param>
        /// <param name="cameraHeight"></param>
        /// <param name="cameraPosition"></param>
        public void drawCameraBorders(double cameraWidth, double cameraHeight, Point3D cameraPosition)
        {
            // Border thickness scales with the framed width, 2.5 percent of it: a width of 400
            // gives bars 10 units thick.
            double borderTickness = cameraWidth * 0.025;

            //Add left border
            Point3DCollection myPositionCollectionLeft = new Point3DCollection();
            myPositionCollectionLeft.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //BottomLeft
            myPositionCollectionLeft.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0), cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //BottomRight
            myPositionCollectionLeft.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0), cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0)); //TopRight
            myPositionCollectionLeft.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0));  //TopLeft

            // Each slot of m_borders holds one side, so removeCameraBorders can take out exactly
            // these four models later.
            m_borders[0] = addBorder(myPositionCollectionLeft);

            //Add right border
            Point3DCollection myPositionCollectionRight = new Point3DCollection();
            myPositionCollectionRight.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0), cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //bottomLeft
            myPositionCollectionRight.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //bottomRight
            myPositionCollectionRight.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0));//TopRight
            myPositionCollectionRight.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0), cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0)); //TopLeft

            m_borders[1] = addBorder(myPositionCollectionRight);

            //Add Top border
            Point3DCollection myPositionCollectionTop = new Point3DCollection();
            myPositionCollectionTop.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y + (cameraHeight / 2.0), 0.0)); //bottomLeft
            myPositionCollectionTop.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y + (cameraHeight / 2.0), 0.0)); //bottomRight
            myPositionCollectionTop.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0)); //TopRight
            myPositionCollectionTop.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y + (cameraHeight / 2.0) + borderTickness, 0.0));  //TopLeft

            m_borders[2] = addBorder(myPositionCollectionTop);

            //Add Bottom border
            Point3DCollection myPositionCollectionBottom = new Point3DCollection();
            myPositionCollectionBottom.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //bottomLeft
            myPositionCollectionBottom.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y - (cameraHeight / 2.0) - borderTickness, 0.0)); //bottomRight
            myPositionCollectionBottom.Add(new Point3D(cameraPosition.X + (cameraWidth / 2.0) + borderTickness, cameraPosition.Y - (cameraHeight / 2.0), 0.0)); //TopRight
            myPositionCollectionBottom.Add(new Point3D(cameraPosition.X - (cameraWidth / 2.0) - borderTickness, cameraPosition.Y - (cameraHeight / 2.0), 0.0));   //TopLeft

            m_borders[3] = addBorder(myPositionCollectionBottom);
        }
        /// <summary>
        /// removes borders from ModelVisual3D
        /// </summary>
        private void removeCameraBorders()
        {
            // Nulls each slot after removing it, so calling this twice does nothing the second
            // time.
            for (int i = 0; i < m_borders.Count; i++)
            {
                if (m_borders[i] != null)
                {
                    m_groupCameraBorders.Children.Remove(m_borders[i]);
                    m_borders[i] = null;
                }
            }
        }
        /// <summary>
        /// Creates Geometrymodel3D object that defines border
        /// </summary>
        /// <param name="positions"></param>
        /// <returns></returns>
        private GeometryModel3D addBorder(Point3DCollection positions)
        {
            // A new material per border; all four use CAMERA_BORDER_COLOR.
            DiffuseMaterial material = new DiffuseMaterial(CAMERA_BORDER_COLOR);

            GeometryModel3D g = new GeometryModel3D(new MeshGeometry3D
            {
                Positions = positions,
                TextureCoordinates = {
                                        new System.Windows.Point(0.0, 1.0),
                                        new System.Windows.Point(1.0, 1.0),
                                        new System.Windows.Point(1.0, 0.0),
                                        new System.Windows.Point(0.0, 0.0)},
                TriangleIndices = { 0, 1, 2, 0, 2, 3 }
            },
                material);

            // The model is added to the group here, so the caller must store the return value or
            // it can never be removed.
            m_groupCameraBorders.Children.Add(g);

            return g;
        }
        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            m_cameraPosition = cameraPosition;
            m_cameraWidth = cameraWidth;
            // Height is width divided by aspectRatio, as in Init.
            m_cameraHeight = cameraWidth / aspectRatio;

            removeCameraBorders();
            drawCameraBorders(m_cameraWidth, m_cameraHeight, m_cameraPosition);

            // Detaches the handler while the scroll is set from code, so a camera change does not
            // loop back as a user zoom request.
            ZoomHorizontalScroll.ValueChanged -= InputController.Instance.ZoomHorizontalScroll_ValueChanged;

            calculateNewZoomScrollValue(cameraWidth);

            ZoomHorizontalScroll.ValueChanged += InputController.Instance.ZoomHorizontalScroll_ValueChanged;
        }
        #region interfaces for user interactions       
        /// <summary>
        /// Method that calculates new value of zoombox scroll
        /// </summary>
        /// <param name="cameraWidth"></param>
        private void calculateNewZoomScrollValue(double cameraWidth)
        {
            //Arrange from 50 to 3200
            cameraWidth -= CameraDriver.MIN_WIDTH;

            ZoomHorizontalScroll.Value = (1.0 - cameraWidth / (CameraDriver.MAX_WIDTH - CameraDriver.MIN_WIDTH)) * 100.0;
        }
        /// <summary>
        /// Add listener to Zoom percentage changed event.
        /// </summary>
        /// <param name="fun"></param>
        public void addListenerToZoomPercentageChanged(OnZoomChange fun)
        {
            OnZoomPercentageChangedListener += fun;
        }
        /// <summary>
        /// Expands or collapses the zoom box
        /// </summary>
        public void ChangeVisibility(Visibility visibility)
        {
            //Grow component
            if (visibility == Visibility.Visible)
            {
                // Expanded size shows the 130 high preview row; the collapsed size below hides the
                // row entirely.
                ZoomGroupBox.Height = 194.0;
                GridGroupBox.Height = 174.0;
                ZoomGridFirstRow.Height = new GridLength(130.0);
            }
            else
            {
                ZoomGroupBox.Height = 64.0;
                GridGroupBox.Height = 44.0;
                ZoomGridFirstRow.Height = new GridLength(0.0);
            }
        }
        /// <summary>
        /// Callback trigger by scroll bar. Triggers OnZoomPercentageChanged callback
        /// </summary>
        /// <param name="scrollValue"></param>
        public void scrollChanged(double scrollValue)
        {
            double zoomPercentage = scrollValue * 0.01;

            if (OnZoomPercentageChangedListener != null)
            {
                // Passes the inverse fraction, so scroll 100 sends 0.0 and scroll 0 sends 1.0,
                // matching the width mapping in calculateNewZoomScrollValue.
                OnZoomPercentageChangedListener(1.0 - zoomPercentage);
            }
        }
        #endregion

        /// <summary>
        /// Removes all projectors from the zoom box
        /// </summary>
        public void Reset()
        {
            m_groupProjectors.Children.Clear();
        }

        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();

        public void InitLights()
        {
            AmbientLight light = new AmbientLight(Colors.White);

            DirectionalLight directionalLight = new DirectionalLight(Colors.White, new Vector3D(-1, -3, -2));


            // The lights go into the border group, so they are shown only while
            // m_modelCameraBorders is in the viewport.
            m_groupCameraBorders.Children.Add(light);
            m_groupCameraBorders.Children.Add(directionalLight);
        }
    }
}
