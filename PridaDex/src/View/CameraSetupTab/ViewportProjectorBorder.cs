using System.Windows.Media.Media3D;
using PridaDex.Model;
using System.Windows.Media;
using PridaDex.ViewModel;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Displays the ProjectorBorder (a red quad shown when selecting a projector). 
    /// </summary>
    public class ViewportProjectorBorder
    {
        /// <summary>
        /// The width of the border.
        /// </summary>
        private const double BORDER_WIDTH = 1;

        /// <summary>
        /// The currently used orthographic camera (the camera used to project the 3d scene into the 2d plane), 
        /// </summary>
        private OrthographicCamera m_camera;

        /// <summary>
        /// The viewport on which the border is displayed.
        /// </summary>
        private DesignerViewport m_viewport;

        /// <summary>
        /// The Mesh representing the border.
        /// </summary>
        private MeshGeometry3D meshGeometry3D = new MeshGeometry3D();

        /// <summary>
        /// The zoom level at the moment of creation the border. (for zoom compensation purpouses).
        /// </summary>
        private double m_initialPixelPerUnit= 1;

        /// <summary>
        /// The geometry representing the border geometry.
        /// </summary>
        public GeometryModel3D geometryModel3D = new GeometryModel3D();

        #region public

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="viewport"></param>
        public ViewportProjectorBorder(OrthographicCamera camera, DesignerViewport viewport)
        {
            // The camera is stored but never read here; only the viewport's PixelsPerUnit drives
            // the zoom compensation.
            m_camera = camera;
            m_viewport = viewport;

            // Store the zoom level at creation time.
            m_initialPixelPerUnit = m_viewport.PixelsPerUnit;

            //Init the mesh geometry with 4 points.
            meshGeometry3D.Positions = new Point3DCollection(4){
                new Point3D(0, 0, 0),
                new Point3D(0, 0, 0),
                new Point3D(0, 0, 0),
                new Point3D(0, 0, 0) 
            };
            // Define the mesh triangles with the 4 vertexes, to construct the geometry.
            meshGeometry3D.TriangleIndices = new Int32Collection(6){0,2,3,0,3,1};

            // Create the material and the geomtery3d.
            geometryModel3D = new GeometryModel3D(meshGeometry3D,new DiffuseMaterial(new SolidColorBrush(Colors.Red)));
        }

        /// <summary>
        /// Called when a Projector is selected
        /// </summary>
        /// <param name="node"></param>
        public void OnProjectorSelected(ProjectorNode node)
        {
            // Selection, live change and end of change all rebuild the same four positions, so the
            // border always follows the node's current corners.
            UpdateBorder(node);
        }

        /// <summary>
        /// Called when a Projector is deselected
        /// </summary>
        public void OnProjectorDeselected()
        {
            // intentionally left blank
        }

        /// <summary>
        /// Called when a Projector ChangesOnLiveUpdate
        /// </summary>
        /// <param name="node"></param>
        public void OnProjectorChanged(ProjectorNode node)
        {
            UpdateBorder(node);
        }

        /// <summary>
        /// Called when a Projector Stop Changing
        /// </summary>
        /// <param name="node"></param>
        public void OnProjectorStopChange(ProjectorNode node)
        {
            UpdateBorder(node);
        }

        #endregion

        /// <summary>
        /// Update the border around the given projector.
        /// </summary>
        /// <param name="node"></param>
        private void UpdateBorder(ProjectorNode node)
        {
            // We se a compensation factor to make the border have always the same size.
            double compensateFactor = m_initialPixelPerUnit / m_viewport.PixelsPerUnit;
            // Get the position of each point of the projector.
            Point3D tl = node.TopLeft;
            // Positions are written as tl, tr, bl, br into slots 0..3, which the triangle indices
            // 0,2,3 and 0,3,1 expect; reordering them would twist the quad.
            Point3D tr = node.TopRight;
            Point3D bl = node.BottomLeft;
            Point3D br = node.BottomRight;
            // Calculate the center of the projector
            Point3D center = (Point3D)(((Vector3D)tl + (Vector3D)tr + (Vector3D)bl + (Vector3D)br) / 4);
            // The vectors directed from the center of the projector to each vertex.
            Vector3D tlDiferenceVector = tl - center;
            // If a corner coincides with the center, the difference is zero and Normalize yields
            // NaN components, which then spread into that mesh position.
            Vector3D trDiferenceVector = tr - center;
            Vector3D blDiferenceVector = bl - center;
            Vector3D brDiferenceVector = br - center;

            // Normalize each vector, to use them to "expand" the borders of the border according to the zoom compensation factor.
            tlDiferenceVector.Normalize();
            trDiferenceVector.Normalize();
            blDiferenceVector.Normalize();
            brDiferenceVector.Normalize();

            // Expand the border according to the zoon compensation factor so it always has the same size on screen.
            tl = tl + tlDiferenceVector * compensateFactor;
            tr = tr + trDiferenceVector * compensateFactor;
            bl = bl + blDiferenceVector * compensateFactor;
            br = br + brDiferenceVector * compensateFactor;

            // Move the border depending on the z of the projector (to avoid z fighting).
            tl.Z = tl.Z + node.GetZ() - 0.5;
            tr.Z = tr.Z + node.GetZ() - 0.5;
            bl.Z = bl.Z + node.GetZ() - 0.5;
            br.Z = br.Z + node.GetZ() - 0.5;

            // Update the geometry mesh positions.
            meshGeometry3D.Positions[0] = tl;
            meshGeometry3D.Positions[1] = tr;
            meshGeometry3D.Positions[2] = bl;
            meshGeometry3D.Positions[3] = br;

        }
    }
}
