using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Input;
using PridaDex.View.Converters;

namespace PridaDex.View.CameraSetupTab
{
   /// <summary>
   /// A 2D WPF button placed on a 3D quad. Its scale is countered against zoom so it keeps the same
   /// size on screen.
   /// </summary>
   public class ViewportButton
    {
        protected TranslateTransform3D m_translateTransform;
        protected ScaleTransform3D m_scaleTransform;
        protected Viewport2DVisual3D m_uiViewport;
        protected DesignerViewport m_viewport;
        protected Point3D m_initialPosition;
        protected Button m_button;
        protected double m_initialPixelsPerUnit;
        protected bool bVisible = false;
        protected Vector3D m_displacement = new Vector3D(0, 0, 0);

        /// <summary>
        /// Constructor of ViewportButton.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="clickEvent"></param>
        /// <param name="doubleClickEvent"></param>
        /// <param name="position"></param>
        /// <param name="viewport"></param>
        /// <param name="style"></param>
        public ViewportButton(Geometry geometry, RoutedEventHandler clickEvent, MouseButtonEventHandler doubleClickEvent, Point3D position, DesignerViewport viewport, Style style, double buttonLength)
        {

            // An identity scale whose center is the origin, so scaling is done about the button's
            // own corner.
            init(geometry, clickEvent, doubleClickEvent, position, viewport, style, buttonLength, new ScaleTransform3D(1, 1, 1, 0, 0, 0));

        }

        /// <summary>
        /// Another Constructor of ViewportButton.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="clickEvent"></param>
        /// <param name="position"></param>
        /// <param name="viewport"></param>
        /// <param name="style"></param>
        /// <param name="scaleTransform"></param>
        public ViewportButton(Geometry geometry, RoutedEventHandler clickEvent, Point3D position, DesignerViewport viewport, Style style, double buttonLength, ScaleTransform3D scaleTransform)
        {

            init(geometry, clickEvent, null, position, viewport, style, buttonLength, scaleTransform);

        }

        /// <summary>
        /// Initializes the viewport button.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="clickEvent"></param>
        /// <param name="doubleClickEvent"></param>
        /// <param name="position"></param>
        /// <param name="viewport"></param>
        /// <param name="style"></param>
        /// <param name="scaleTransform"></param>
        public void init(Geometry geometry, RoutedEventHandler clickEvent, MouseButtonEventHandler doubleClickEvent, Point3D position, DesignerViewport viewport, Style style, double buttonLength, ScaleTransform3D scaleTransform)
        {
            // Create a UI viewport to place a 2D button in 3D space
            Viewport2DVisual3D viewport2D = new Viewport2DVisual3D();

            // Create a new mesh geometry
            MeshGeometry3D mesh = new MeshGeometry3D();

            // Save the position.
            m_initialPosition = position;

            // The translation starts at the initial position and is recomputed later from
            // m_initialPosition, the scale and m_displacement.
            m_translateTransform = new TranslateTransform3D((Vector3D)m_initialPosition);

            // Add four points to the new mesh geometry 3D 
            Point3D topLeft = new Point3D(0, buttonLength, 0);
            Point3D bottomLeft = new Point3D(0, 0, 0);
            Point3D bottomRight = new Point3D(buttonLength, 0, 0);
            Point3D topRight = new Point3D(buttonLength, buttonLength, 0);

            Point3DCollection positions = new Point3DCollection();
            positions.Add(topLeft);
            positions.Add(bottomLeft);
            positions.Add(bottomRight);
            positions.Add(topRight);

            mesh.Positions = positions;

            // Add texture coordinates to the mesh 
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));

            // Connect the four points into two flat triangles 
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);

            //Apply the mesh to the geometry model 
            viewport2D.Geometry = mesh;

            // Apply a brush to the material (the material is a brush) 
            DiffuseMaterial material = new DiffuseMaterial();
            material.Brush = System.Windows.Media.Brushes.White;
            viewport2D.Material = material;

            // Make sure the UI in the background visible 
            Viewport2DVisual3D.SetIsVisualHostMaterial(material, true);

          
            // Define a path, which is well suited for icons
            Path p = new Path();

            // Assign the new geometry for the path
            p.Data = geometry;

            // Assign colors for the icons
            p.Fill = System.Windows.Media.Brushes.White;
            p.Stroke = System.Windows.Media.Brushes.White;

            // Make sure that the icon is sized correctly
            p.VerticalAlignment = VerticalAlignment.Center;
            p.Stretch = Stretch.UniformToFill;
            p.Width = 20;
            p.Height = p.Width * 1;
            //Create the button control
            m_button = new Button();
            m_button.Width = 40;
            m_button.Height = 40;
            // Use the button style with the layered button look
            m_button.Style = style;

            // Assign the path (geometry) to the button
            m_button.Content = p;

            // Assign a data context for the data binding
            m_button.DataContext = this;

            // Add a button event handler for the click
            m_button.Click += clickEvent;

            if (doubleClickEvent != null)
            {
                m_button.MouseDoubleClick += doubleClickEvent;
            }

            // Every button also reports mouse-up to the shared input controller, before the
            // button's own handling.
            m_button.PreviewMouseUp += InputController.Instance.MouseUp;

            // Assign a visual control (our button) to the viewport2d
            viewport2D.Visual = m_button;

            // Set the position/transformation (it's easier to use just transform instead of traslate/rotation/scale)
            viewport2D.Transform = new Transform3DGroup();
            // The scale is added before the translation, so it shrinks the quad about its origin
            // and the translation then places it in world units.
            m_scaleTransform = scaleTransform;
            ((Transform3DGroup)viewport2D.Transform).Children.Add(m_scaleTransform);
            ((Transform3DGroup)viewport2D.Transform).Children.Add(m_translateTransform);


            m_viewport = viewport;
            m_uiViewport = viewport2D;
            // The zoom at creation is the reference. If it is zero, OnCameraChanged divides by
            // zero.
            m_initialPixelsPerUnit = m_viewport.PixelsPerUnit;
        }

        /// <summary>
        /// Compensates the button size depending on the camera.
        /// </summary>
        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            // We calculate a factor to compensate the poisition and size of the button with the camera zoom level.
            double factor = m_initialPixelsPerUnit / m_viewport.PixelsPerUnit;
            // When zoom doubles, factor is 0.5: the quad halves in world size, so its pixel size
            // stays the same.
            m_scaleTransform.ScaleX = factor;
            m_scaleTransform.ScaleY = factor;
            // The initial position is scaled too, so the button keeps its screen offset from the
            // world origin. The displacement is added unscaled.
            m_translateTransform.OffsetX = m_initialPosition.X * m_scaleTransform.ScaleX + m_displacement.X;
            m_translateTransform.OffsetY = m_initialPosition.Y * m_scaleTransform.ScaleY + m_displacement.Y;
        }

        /// <summary>
        /// Show the viewport (if not shown).
        /// </summary>
        public void Show()
        {
            if (!bVisible)
            {
                // The visibility flag guards against adding the same visual twice, which WPF would
                // reject.
                m_viewport.Children.Add(m_uiViewport);
                bVisible = true;
            }
        }

        /// <summary>
        /// Unshow the viewport (if shown).
        /// </summary>
        public void Unshow()
        {
            if (bVisible)
            {
                m_viewport.Children.Remove(m_uiViewport);
                bVisible = false;
            }
        }

        /// <summary>
        /// Translate the button a given amount.
        /// </summary>
        /// <param name="offset"></param>
        public void Translate(Vector3D offset)
        {
            // Translate replaces the displacement, while Move adds to it.
            m_displacement = offset;
            m_translateTransform.OffsetX = m_initialPosition.X * m_scaleTransform.ScaleX + m_displacement.X;
            // The initial Y is scaled as in OnCameraChanged.
            m_translateTransform.OffsetY = m_initialPosition.Y * m_scaleTransform.ScaleY + m_displacement.Y;
        }

        /// <summary>
        /// Move the button a given amount.
        /// </summary>
        /// <param name="displacement"></param>
        public void Move(Vector3D displacement)
        {
            m_displacement += displacement;
            m_translateTransform.OffsetX = m_initialPosition.X * m_scaleTransform.ScaleX + m_displacement.X;
            m_translateTransform.OffsetY = m_initialPosition.Y * m_scaleTransform.ScaleY + m_displacement.Y;
        }

        /// <summary>
        /// Sets the X position of the button.
        /// </summary>
        /// <param name="buttonXPosition"></param>
        public void setXPosition(double buttonXPosition)
        {
            // Only X is updated; the Y and Z offsets are left unchanged.
            m_initialPosition.X = buttonXPosition;
            m_translateTransform.OffsetX = m_initialPosition.X * m_scaleTransform.ScaleX + m_displacement.X;
        }

        /// <summary>
        /// Changes the z value of the button.
        /// </summary>
        /// <param name="z"></param>
        public void ChangeZ(double z)
        {
            // Z is set outright and is not touched by the zoom or displacement formulas.
            m_translateTransform.OffsetZ = z;
        }
    }
}
