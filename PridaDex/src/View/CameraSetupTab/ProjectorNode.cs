/*
 * Models one projector as a WPF camera plus an 8-by-8 textured mesh that shows where its image
 * lands in the scene. Assigning Image rebuilds the material from the bitmap and takes the
 * picture's width-to-height ratio as the frustum aspect. It then recomputes the mesh: each grid
 * point in normalized image space is radially undistorted, rescaled, carried back through the
 * inverse view-projection matrix and handed to SceneController.ProjectPointToPlane. The four
 * corner vertices are cached for marker drawing. Opacity survives material rebuilds, and a
 * translation in the model's transform group shifts the whole mesh in Z.
 */
namespace PridaDex.View.CameraSetupTab
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Media3D;

    public class ProjectorNode
    {
        // number of grid lines in projector mesh input
        static int MESH_COLS = 8;

        /// <summary>
        /// Rows of the mesh; with 8 columns this gives 64 vertices and 7 by 7 cells, and vertex (x,
        /// y) sits at index x + MESH_COLS * y in Positions.
        /// </summary>
        static int MESH_ROWS = 8;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Its Position, LookDirection and UpDirection drive GetViewMatrix; the frustum comes from
        /// the angle, aspect, near and far fields below.
        /// </summary>
        public PerspectiveCamera node;            // item representing actual projector

        private DiffuseMaterial m_material;          // projector's material (image)

        /// <summary>
        /// Radial factors read by Undistort; its horizontalAspectKeeper is recomputed by
        /// CalculateAspectKeeper.
        /// </summary>
        public Undistortion m_undistortion = new Undistortion();

        /// <summary>
        /// In this class only its Z is read, to place the starting grid before the first
        /// UpdateProjection.
        /// </summary>
        public Point3D planeOrigin;               // the plane this light plays on

        public Vector3D planeNormal;              // plane's normal vector

        public string name;

        private System.Drawing.Bitmap m_image;

        private bool b_isSelected;                  // this projector is selected on the list

        /// <summary>
        /// Filled at the end of UpdateProjection from the mesh corner vertices; the setters below
        /// overwrite them without moving the mesh.
        /// </summary>
        private Point3D m_bottomLeft;                 //current world coordinate for projection markers

        private Point3D m_bottomRight;

        private Point3D m_topLeft;

        private Point3D m_topRight;

        private bool b_hasImage;

        /// <summary>
        /// Added to the model's Transform3DGroup in the constructor; ChangeZ and GetZ write and
        /// read its OffsetZ.
        /// </summary>
        private TranslateTransform3D m_translationTransform = new TranslateTransform3D(0, 0, 0);

        private MeshGeometry3D meshGeometry3D = new MeshGeometry3D();

        public GeometryModel3D geometryModel3D = new GeometryModel3D();

        /// <summary>
        /// Full vertical field of view in degrees; GetProjectionMatrix halves it.
        /// </summary>
        public double angle;

        /// <summary>
        /// Width over height; UpdateMaterial replaces it with the bitmap's ratio whenever an image
        /// is set.
        /// </summary>
        public double aspect;

        public double near;

        public double far;

        /// <summary>
        /// Gets projection marker array to be drawn on exit screen
        /// </summary>
        public List<Point> Corners2D
        {
            // Drops Z and returns a new list ordered top-left, top-right, bottom-left,
            // bottom-right, each from the world X and Y of the cached corners.
            get
            {
                return new List<Point>
                {
                    new Point(m_topLeft.X, m_topLeft.Y),
                    new Point(m_topRight.X, m_topRight.Y),
                    new Point(m_bottomLeft.X, m_bottomLeft.Y),
                    new Point(m_bottomRight.X, m_bottomRight.Y)
                };
            }

            private set
            {
            }
        }

        public System.Drawing.Bitmap Image
        {
            get { return m_image; }
            // Order matters: UpdateMaterial sets aspect and the aspect keeper, which
            // UpdateProjection then uses to place the mesh.
            set
            {
                m_image = value;
                UpdateMaterial();
                UpdateProjection();
            }
        }

        private bool b_isVisible = true;

        public bool IsVisible
        {
            get { return b_isVisible; }
            set { b_isVisible = value; }
        }

        public bool IsSelected
        {
            get { return b_isSelected; }
            set { b_isSelected = value; }
        }

        public Point3D BottomLeft
        {
            get { return m_bottomLeft; }
            set
            {
                m_bottomLeft = value;
            }
        }

        public Point3D BottomRight
        {
            get { return m_bottomRight; }
            set
            {
                m_bottomRight = value;
            }
        }

        public Point3D TopLeft
        {
            get { return m_topLeft; }
            set
            {
                m_topLeft = value;
            }
        }

        public Point3D TopRight
        {
            get { return m_topRight; }
            set
            {
                m_topRight = value;
            }
        }

        public bool HasImage
        {
            // Reflects only whether a bitmap is held, not whether building its brush succeeded.
            get { return m_image != null; }
            private set { }
        }

        public ProjectorNode(Vector3D normal, Point3D origin, double angle, double aspect, double near, double far)
        {
            logger.Debug("ProjectorNode.ctor starts");
            planeOrigin = origin;
            planeNormal = normal;
            node = new PerspectiveCamera();

            this.angle = angle;
            this.aspect = aspect;
            this.near = near;
            this.far = far;

            // Needs aspect assigned just above, since Undistort scales by it.
            CalculateAspectKeeper();

            // Initialize the mesh
            for (int y = 0; y < MESH_ROWS; ++y)
            {
                for (int x = 0; x < MESH_COLS; ++x)
                {
                    // Placeholder positions on a unit grid at the plane's Z; UpdateProjection
                    // overwrites each one by the same index. Texture coordinates run from 0 to 1,
                    // so for x = 7 the U coordinate is 7 / 7 = 1.
                    meshGeometry3D.Positions.Add(new Point3D(x, y, planeOrigin.Z));
                    meshGeometry3D.TextureCoordinates.Add(new Point(x / ((double)(MESH_COLS - 1)), y / ((double)(MESH_ROWS - 1))));
                }
            }

            for (int y = 0; y < MESH_ROWS - 1; ++y)
            {
                for (int x = 0; x < MESH_COLS - 1; ++x)
                {
                    // Each cell is split into two triangles sharing the diagonal from (x, y) to
                    // (x+1, y+1); for the first cell the indices are 0, 8, 9 and 0, 9, 1, and the
                    // 49 cells give 294 indices.
                    meshGeometry3D.TriangleIndices.Add(x + MESH_COLS * (y));
                    meshGeometry3D.TriangleIndices.Add(x + MESH_COLS * (y + 1));
                    meshGeometry3D.TriangleIndices.Add((x + 1) + MESH_COLS * (y + 1));

                    meshGeometry3D.TriangleIndices.Add(x + MESH_COLS * (y));
                    meshGeometry3D.TriangleIndices.Add((x + 1) + MESH_COLS * (y + 1));
                    meshGeometry3D.TriangleIndices.Add((x + 1) + MESH_COLS * (y));
                }
            }

            geometryModel3D.Geometry = meshGeometry3D;
            // A group holds the translation so ChangeZ can later move it without replacing the
            // transform.
            geometryModel3D.Transform = new Transform3DGroup();
            ((Transform3DGroup)geometryModel3D.Transform).Children.Add(m_translationTransform);

            logger.Debug("ProjectorNode.ctor ends");
        }

        public Point3D screenToWorld(Point3D ScreenXYZ)
        {
            // Maps image coordinates in 0..1 to device coordinates in -1..1, flipping Y so the
            // image top (0) becomes +1; Z passes through as the depth in that space.
            ScreenXYZ.X = 2.0 * ScreenXYZ.X - 1;
            ScreenXYZ.Y = 1 - 2 * ScreenXYZ.Y;
            Matrix3D ViewMatrix = GetViewMatrix();
            Matrix3D ProjectionMatrix = GetProjectionMatrix();
            // WPF multiplies row vectors, so view times projection applies the view first; the
            // inverse takes device coordinates back to world space.
            Matrix3D matrix = Matrix3D.Multiply(ViewMatrix, ProjectionMatrix);
            matrix.Invert();
            return matrix.Transform(ScreenXYZ);
        }

        public Point3D worldToScreen(Point3D WorldXYZ)
        {
            Point3D screenXYZ = new Point3D();
            Matrix3D ViewMatrix = GetViewMatrix();
            Matrix3D ProjectionMatrix = GetProjectionMatrix();
            Matrix3D matrix = Matrix3D.Multiply(ViewMatrix, ProjectionMatrix);
            WorldXYZ = matrix.Transform(WorldXYZ);
            // Reverses screenToWorld's mapping: device X of -1 gives 0 and device Y of +1 gives 0,
            // the top; Z stays in device space.
            screenXYZ.X = (WorldXYZ.X + 1) / 2;
            screenXYZ.Y = (1 - WorldXYZ.Y) / 2;
            screenXYZ.Z = WorldXYZ.Z;
            return screenXYZ;
        }

        public Matrix3D GetProjectionMatrix()
        {
            // Symmetric frustum: with angle 90 and near 1, yMax is 1 and xMax equals aspect, so
            // the first diagonal term is 2 / (2 * aspect) = 1 / aspect and the third-row offsets
            // are 0. near and far must differ, and the -1 puts -z into w, so the camera looks down
            // its negative Z axis.
            double yMax = near * System.Math.Tan(DegreesToRadians(angle / 2));
            double yMin = -yMax;
            double xMin = yMin * aspect;
            double xMax = yMax * aspect;
            return new Matrix3D(
                ((2.0F * near) / (xMax - xMin)), 0, 0, 0,
                0, ((2.0F * near) / (yMax - yMin)), 0, 0,
                (xMax + xMin) / (xMax - xMin), (yMax + yMin) / (yMax - yMin), (-(far + near) / (far - near)), -1,
                0, 0, (-(2.0F * far * near) / (far - near)), 0);
        }

        public Matrix3D GetViewMatrix()
        {
            Vector3D U, V, N;
            Vector3D P;
            double QX = 0;
            double QY = 0;
            double QZ = 0;

            // Builds an orthonormal camera basis: N points backwards, U to the right and V is the
            // true up. UpDirection must not be parallel to LookDirection, or U has zero length
            // before normalizing.
            N = -node.LookDirection;
            N.Normalize();
            U = Vector3D.CrossProduct(node.UpDirection, N);
            U.Normalize();
            V = Vector3D.CrossProduct(N, U);
            P = (Vector3D)node.Position;
            // The last row moves the camera position to the origin; the basis vectors sit in
            // columns because WPF multiplies row vectors on the left.
            QX = -Vector3D.DotProduct(U, P);
            QY = -Vector3D.DotProduct(V, P);
            QZ = -Vector3D.DotProduct(N, P);

            return new Matrix3D(
                U.X, V.X, N.X, 0,
                U.Y, V.Y, N.Y, 0,
                U.Z, V.Z, N.Z, 0,
                QX, QY, QZ, 1);
        }

        private static double DegreesToRadians(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        public void UpdateMaterial()
        {
            logger.Debug("ProjectorNode.UpdateMaterial starts");

            try
            {
                bool update = false;
                ImageBrush brush = new ImageBrush();
                // A brush is built for every non-null image, so a new picture also brings its
                // own aspect.
                if (m_image != null)
                {
                    logger.Debug("::Update material starts::");

                    brush.ImageSource = Helper.ImageUtils.createBitmapSourceFromGdiBitmap(m_image);
                    brush.Stretch = Stretch.Fill;

                    // Sizes are cast before dividing, so 1920 by 1080 gives about 1.78 rather than
                    // 1.
                    aspect = (double)m_image.Width / (double)m_image.Height;
                    CalculateAspectKeeper();

                    logger.Info("node.name::" + name);
                    logger.Info("content.ImageSource.Width::" + brush.ImageSource.Width);
                    logger.Info("content.ImageSource.Width::" + brush.ImageSource.Height);

                    logger.Debug("::Update material ends::");

                    b_hasImage = true;
                    update = true;
                }
                else if (m_image == null)
                {
                    // With no image, a 128 by 128 one-bit indexed bitmap is built; stride is 128 /
                    // 8 = 16 bytes per row, and the all-zero pixel bytes select palette entry 0
                    // for every pixel, so the placeholder is solid blue.
                    int width = 128, height = 128;
                    int stride = width / 8;
                    byte[] pixels = new byte[height * stride];

                    // Try creating a new image with a custom palette.
                    List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();
                    colors.Add(System.Windows.Media.Color.FromRgb(0, 0, 255));
                    BitmapPalette myPalette = new BitmapPalette(colors);

                    // Creates a new empty image with the pre-defined palette
                    BitmapSource image = BitmapSource.Create(
                        width,
                        height,
                        96,
                        96,
                        PixelFormats.Indexed1,
                        myPalette,
                        pixels,
                        stride);

                    brush.ImageSource = image;
                    brush.Stretch = Stretch.Fill;
                    b_hasImage = false;

                    update = true;
                }

                if (update)
                {
                    // Carries the previous brush opacity over, so a SetOpacity choice survives a
                    // new image; the first material starts fully opaque.
                    double opacity = 1.0;

                    if(m_material != null)
                    {
                        opacity = m_material.Brush.Opacity;
                    }
                    
                    m_material = new DiffuseMaterial(brush);
                    m_material.Brush.Opacity = opacity;
                    geometryModel3D.Material = m_material;
                    // One material on both faces keeps the mesh visible from either side.
                    geometryModel3D.BackMaterial = m_material;
                    logger.Debug("UpdateMaterial opacity: {0}", opacity);
                    logger.Debug("ProjectorNode.UpdateMaterial ends");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the model's material is replaced only
                // after a brush was built without error.
                logger.Debug(ex.Message);
            }
        }

        private void CalculateAspectKeeper()
        {
            // Undistorts the centre of the right edge and stores its horizontal distance from the
            // image centre. With all factors zero the point stays at x = 1, giving 0.5; with
            // aspect 1 and k1 = 1, r² = 0.25, the divisor is 1.25 and the point moves to x = 0.9,
            // giving 0.4.
            Point3D point = new Point3D(1, 0.5, 0);
            point = Undistort(point);
            // Runs only from the constructor and UpdateMaterial, so after k1, k2 or k3 change the
            // keeper stays as it was until UpdateMaterial runs again.
            m_undistortion.horizontalAspectKeeper = point.X - 0.5;
        }

        /// <summary>
        /// Restore horizontal image aspect ratio, post undistortion compensation
        /// </summary>
        /// <param name="point">Point of the image</param>
        /// <returns>Point with restored aspect ratio</returns>
        private Point3D KeepAspect(Point3D point)
        {
            // Scales about the image centre by 0.5 / keeper so the right edge centre returns to x
            // = 1: for a keeper of 0.4 the factor is 1.25, and 0.4 from the centre becomes 0.5. Y
            // uses the same factor so the ratio holds.
            point -= new Vector3D(0.5, 0.5, 0);
            double keeper = 0.5 / m_undistortion.horizontalAspectKeeper; // Migt break if x and y were controlled separately.
            point.X *= keeper;
            point.Y *= keeper;
            point += new Vector3D(0.5, 0.5, 0);
            return point;
        }

        /// <summary>
        /// Produce undistorted point, given point on the screen/image space
        /// </summary>
        /// <param name="point">Point of the image</param>
        /// <returns>Undistorted point on image</returns>
        private Point3D Undistort(Point3D point)
        {
            point -= new Vector3D(0.5, 0.5, 0); // Optical axis is at principal point, commonly center

            // Scaling X by aspect measures the radius in height units, and dividing by aspect
            // later undoes it. LengthSquared also counts Z, which both callers pass as 0.
            point.X *= aspect; // Keep image aspect ratio equal in distortion calculation

            double rr = ((Vector3D)point).LengthSquared;
            double rrrr = rr * rr;
            double rrrrrr = rrrr * rr;

            // The offset from the centre is divided by 1 + k1 r² + k2 r⁴ + k3 r⁶; positive factors
            // pull points towards the centre, more strongly near the edges. An exact zero divisor
            // is nudged by Double.Epsilon so no division by zero occurs.
            double denominator = (m_undistortion.k1 * rr + m_undistortion.k2 * rrrr + m_undistortion.k3 * rrrrrr + 1);
            if (denominator == 0)
            {
                denominator += Double.Epsilon;
            }

            point.X = point.X / denominator;
            point.Y = point.Y / denominator;

            point.X /= aspect; // Restore aspect ratio

            point += new Vector3D(0.5, 0.5, 0);
            return point;
        }

        public void UpdateProjection()
        {
            logger.Debug("ProjectorNode.UpdateProjection starts");

            for (int y = 0; y < MESH_ROWS; ++y)
            {
                for (int x = 0; x < MESH_COLS; ++x)
                {
                    // Grid point (x, y) in normalized image space, e.g. x = 7 gives 1.0; the Z of
                    // 0 is the depth handed to screenToWorld.
                    Point3D p = new Point3D(x / ((double)(MESH_COLS - 1)), y / ((double)(MESH_ROWS - 1)), 0);
                    p = Undistort(p);
                    p = KeepAspect(p);
                    p = screenToWorld(p);
                    // The unprojected point and the projector position go to
                    // SceneController.ProjectPointToPlane, and its result becomes the vertex at
                    // the index the constructor laid out.
                    p = SceneController.ProjectPointToPlane(node.Position, p);
                    meshGeometry3D.Positions[x + MESH_COLS * y] = p;
                }
            }

            // Image row 0 is the top, so for the 8 by 8 grid index 0 is top-left, 7 top-right, 56
            // bottom-left and 63 bottom-right.
            m_topLeft = meshGeometry3D.Positions[0];
            m_topRight = meshGeometry3D.Positions[MESH_COLS - 1];
            m_bottomLeft = meshGeometry3D.Positions[MESH_COLS * (MESH_ROWS - 1)];
            m_bottomRight = meshGeometry3D.Positions[MESH_COLS * MESH_ROWS - 1];

            logger.Debug("ProjectorNode.UpdateProjection ends");
        }

        public void SetOpacity(double opacity)
        {
            logger.Debug("ProjectorNode.SetOpacity starts");

            // The casts expect the DiffuseMaterial with an ImageBrush that UpdateMaterial
            // installs, so UpdateMaterial must have run first. Front and back share one material,
            // so both assignments reach the same brush.
            DiffuseMaterial material = (DiffuseMaterial)geometryModel3D.Material;
            ImageBrush brush = (ImageBrush)material.Brush;
            brush.Opacity = opacity;

            DiffuseMaterial backMaterial = (DiffuseMaterial)geometryModel3D.BackMaterial;
            ImageBrush backBrush = (ImageBrush)backMaterial.Brush;
            backBrush.Opacity = opacity;

            logger.Debug("ProjectorNode.SetOpacity ends");
        }

        public void ChangeZ(int z)
        {
            // Moves the whole mesh along Z without touching vertex positions; UpdateProjection
            // leaves this offset as it is.
            m_translationTransform.OffsetZ = z;
        }

        public int GetZ()
        {
            // Casting truncates toward zero; since ChangeZ takes an int, a value set there comes
            // back unchanged.
            return (int)m_translationTransform.OffsetZ;
        }

        public class Undistortion
        {
            // Radial undistortion factors
            public double k1;
            public double k2;
            public double k3;

            // Post undistortion image aspect keeper.
            public double horizontalAspectKeeper = 1;
        }
    }
}
