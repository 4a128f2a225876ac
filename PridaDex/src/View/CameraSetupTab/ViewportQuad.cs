/*
 * Builds a square 3D quad and places it in a viewport's model tree. The quad is textured with a
 * bitmap generated in code. The constructor first adds the quad's own Model3DGroup to the supplied
 * parent group. It then builds the mesh with Utils.createMeshCentered and puts the resulting model
 * inside that group. The group carries a scale transform and a translation transform, so both
 * apply to everything the group holds. setPosition later moves the quad in X and Y by changing
 * that translation, and leaves Z at the depth set in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using PridaDex.View.HelpersViews;
using NLog;

namespace PridaDex.View.CameraSetupTab
{
    public class ViewportQuad
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private MeshGeometry3D m_mesh = new MeshGeometry3D();
        private List<Viewport2DVisual3D> m_configButtons = new List<Viewport2DVisual3D> { null, null, null, null, null };
        private List<GeometryModel3D> m_borders = new List<GeometryModel3D> { null, null, null, null };
#pragma warning disable CS0169 // The field 'ViewportQuad.m_moveTranslationTransform' is never used
        private TranslateTransform3D m_moveTranslationTransform = new TranslateTransform3D(0, 0, 0);
#pragma warning restore CS0169 // The field 'ViewportQuad.m_moveTranslationTransform' is never used
        private const int MIN_WIDTH = 160;
        private const int MIN_HEIGHT = 90;
        private const double MIN_WORLD_WIDTH = 160.0;
        private const double MIN_WORLD_HEIGHT = 90.0;
        private const double MOVEMENT_FACTOR = 1.0; // 1 unit per pixel
        private const double SCALE_FACTOR = 0.01; // per pixel
        private const double SKEW_FACTOR = 0.25; // per pixel
        private const double MIN_DISTANCE = 25.0; // in pixels
        /// <summary>
        /// This is the first child of the item group's transform, so it scales the quad in local
        /// coordinates before the translation is applied. The translation offset itself is never
        /// scaled.
        /// </summary>
        private ScaleTransform3D m_scaleTransform = new ScaleTransform3D(1, 1, 1);
        public string ID = "";
        /// <summary>
        /// Passed to Utils.createMeshCentered as the row and column counts of the mesh.
        /// </summary>
        private const int MESH_COLS = 2;
        private const int MESH_ROWS = 2;

        /// <summary>
        /// The parent group owned by the caller. The constructor adds m_modelItemGroup to it, so
        /// the quad joins the scene as soon as it is built.
        /// </summary>
        private Model3DGroup m_viewportModelGroup;
        /// <summary>
        /// Holds the quad's geometry and carries the scale and translation transforms, so moving or
        /// scaling this group moves every model inside it.
        /// </summary>
        private Model3DGroup m_modelItemGroup = new Model3DGroup();
        public Model3DGroup ModelItemGroup
        {
            get { return m_modelItemGroup; }
            private set { m_modelItemGroup = value; }
        }
        private DesignerViewport m_viewport;
        private double m_width;
        private double m_height;
        /// <summary>
        /// Created with Z = 200 in the constructor. setPosition changes only X and Y, so the depth
        /// stays at that value.
        /// </summary>
        private TranslateTransform3D m_translationTransform;
        private Viewport2DVisual3D m_selectionBorder;
        public Viewport2DVisual3D SelectionBorder
        {
            get { return m_selectionBorder; }
            private set { m_selectionBorder = value; }
        }
        private GeometryModel3D m_geometry;
        public GeometryModel3D Geometry
        {
            get { return m_geometry; }
            private set { m_geometry = value; }
        }

        private bool b_isSelected = false;
        public bool IsSelected
        {
            get { return b_isSelected; }
            set { b_isSelected = value; }
        }
        private bool b_isVisible = true;
        public bool IsVisible
        {
            get { return b_isVisible; }
            set { b_isVisible = value; }
        }

        private bool b_hasImage = false;
        public bool HasImage
        {
            get { return b_hasImage; }
            set { b_hasImage = value; }
        }

        private bool b_hasBeenLoaded = false;
        public bool HasBeenLoaded
        {
            get
            {
                return b_hasBeenLoaded;
            }
            set
            {
                b_hasBeenLoaded = value;
            }
        }

        private ScaleTransform3D m_zoomTransform = new ScaleTransform3D(1, 1, 1);
        public ScaleTransform3D ZoomTransform
        {
            get { return m_zoomTransform; }
            set { m_zoomTransform = value; }
        }


        private RotateTransform3D m_rotateTransform;
        public RotateTransform3D RotateTransform
        {
            get { return m_rotateTransform; }
            private set { }
        }

        /// <summary>
        /// Filled through the out argument of Utils.createMeshCentered in the constructor.
        /// </summary>
        private List<Point3D> m_corners;
        public List<Point3D> Corners
        {
            get { return m_corners; }
            private set { }
        }

        /// <summary>
        /// Constructor without parameters forbidden to be used
        /// </summary>
        private ViewportQuad()
        {
          
        }


        /// <summary>
        /// Constructor. Creates a 3D quad with no texture.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="viewportModelGroup"></param>
        /// <param name="viewport"></param>
        public ViewportQuad(int length, Model3DGroup viewportModelGroup, DesignerViewport viewport)
        {
            // Attaching the group before the mesh is built means it stays in the parent group even
            // if the try block below fails.
            m_viewportModelGroup = viewportModelGroup;
            m_viewportModelGroup.Children.Add(m_modelItemGroup);
            m_viewport = viewport;

            int z = 200;
            m_translationTransform = new TranslateTransform3D(0.0, 0.0, z);
            DiffuseMaterial material = null;
            ImageBrush brush = new ImageBrush();
            // Indexed1 packs 8 pixels into a byte, so stride is length/8 rounded up. For length
            // 160 that is 20 bytes per row and 3200 bytes in total.
            int stride = (length + 7) / 8;
            int width = length;
            int height = length;
            var pixels = new byte[height * stride];
            var colors = new List<System.Windows.Media.Color>();

            colors.Add(System.Windows.Media.Color.FromRgb(0, 255, 0));
            var palette = new BitmapPalette(colors);
            // A 96 dpi one-bit image of length by length pixels. With Stretch.Fill the brush
            // stretches it over the whole quad.
            var image = BitmapSource.Create(width, height, 96, 96, PixelFormats.Indexed1, palette, pixels, stride);
            brush.ImageSource = image;
            brush.Stretch = Stretch.Fill;

            // Width and height both come from length, so the quad is always square.
            m_width = length;
            m_height = length;
            material = new DiffuseMaterial(brush);
            try
            {

                m_mesh = Utils.createMeshCentered(MESH_ROWS, MESH_COLS, m_width, m_height, out m_corners, 0);

                m_geometry = new GeometryModel3D(m_mesh, material);
                // Using the same material on the back face keeps the quad visible from either
                // side.
                m_geometry.BackMaterial = material;
                m_geometry.Transform = new Transform3DGroup();
                // Children apply in order: scale, then translate. Example: with scale 2 and offset
                // (10, 0, 200), the local point (80, 0, 0) becomes (160, 0, 0) and then (170, 0,
                // 200).
                m_modelItemGroup.Transform = new Transform3DGroup();
                ((Transform3DGroup)m_modelItemGroup.Transform).Children.Add(m_scaleTransform);
                ((Transform3DGroup)m_modelItemGroup.Transform).Children.Add(m_translationTransform);
                m_modelItemGroup.Children.Add(m_geometry);

            }
            catch (Exception ex)
            {
                // Errors are only logged, so construction still completes. In that case Geometry
                // can be null while the empty item group stays attached to the parent.
                logger.Error(ex.StackTrace);
                logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Only X and Y are written, so the Z set in the constructor is kept. Any scale is not
        /// applied to these offsets.
        /// </summary>
        public void setPosition(Point position)
        {
            this.m_translationTransform.OffsetX = position.X;
            this.m_translationTransform.OffsetY = position.Y;
        }
    }
}
