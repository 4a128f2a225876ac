/*
 * Builds and maintains a WPF 3D scene of camera projectors and text tags inside a
 * DesignerViewport, all laid against one calibration plane. A single Model3DGroup, hosted by a
 * ModelVisual3D added to the viewport, holds the lights, every projector geometry, the tag models
 * and the selection border; each tag's text and icon viewports sit directly in the viewport's
 * children. Selection goes through ProjectorDriver and TagDriver, and every select, add or remove
 * ends in a ReorderZ call that restacks z from the Scene's order lists. Callbacks registered in
 * the constructor keep the buttons, the border and the boundaries in step while a projector is
 * being edited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using PridaDex.View.HelpersViews;
using Color = System.Windows.Media.Color;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;
using Solrovio.Data;
using PridaDex.ViewModel;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace PridaDex.View.CameraSetupTab
{
    public class SceneController
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Calibration plane, given as a point on it and its normal (+Z at z = -200). Both are
        /// public static and not readonly, so assigning either one changes every later
        /// ProjectPointToPlane call and every projector built afterwards.
        /// </summary>
        public static Point3D planeOrigin = new Point3D(0,0,-200);
        public static Vector3D planeNormal = new Vector3D(0,0,1);
        /// <summary>
        /// m_model hosts m_group, and m_group is the one Model3DGroup that the lights, projector
        /// geometries, tag models and border are added to and removed from.
        /// </summary>
        private ModelVisual3D m_model = new ModelVisual3D();
        private Model3DGroup m_group = new Model3DGroup();
        private DesignerViewport m_viewport;
        private ProjectorDriver m_projectorDriver;
        private ViewportProjectorBorder m_projectorBorder;
        private TagDriver m_tagDriver;
        private Scene m_scene;
        private BoundariesController m_boundariesController;
        /// <summary>
        /// Tag IDs start at 1 and are only ever incremented, by CreateTag and LoadTags, so an ID
        /// freed by RemoveSelectedTag is not handed out again.
        /// </summary>
        private int m_nextTagID = 1;
        /// <summary>
        /// Field of view in degrees. AddProjector halves it and converts it to radians to work out
        /// how far above the plane a new projector spawns.
        /// </summary>
        public const double PROJECTOR_ANGLE = 60.0;
        public const double PROJECTOR_ASPECT = 1;
        public const double PROJECTOR_NEAR = 1;
        public const double PROJECTOR_FAR = 100;
        /// <summary>
        /// Share of the orthographic camera's width that a projector added by the two-argument
        /// AddProjector spans.
        /// </summary>
        public const double PROJECTOR_SPAWN_WIDTH_FACTOR = 0.333333333;
        /// <summary>
        /// Upper bound read only by CanAddTag; AddTag itself does not check it, so callers must ask
        /// CanAddTag first.
        /// </summary>
        private const int MAX_NUMBER_TAG = 200;
        /// <summary>
        /// Multicast delegates that stay null until a listener is added. They are invoked after a
        /// projector has been added to, or removed from, the scene and the group.
        /// </summary>
        OnProjectorChangedDelegate m_listenerOnProjectorAdded = null;
        OnProjectorChangedDelegate m_listenerOnProjectorRemoved = null;

        System.Windows.Media.Media3D.OrthographicCamera m_camera;
        /// <summary>
        /// True while tags are shown; ChangeMode uses it to ignore requests that would not change
        /// the mode.
        /// </summary>
        bool b_tagMode = false;

        ViewModelLocator m_locator;
        /// <summary>
        /// The viewport's camera must be an OrthographicCamera, or the cast throws. The application
        /// resources must also contain a "Locator" entry, or FindResource throws. The lights are
        /// put into the group before the group becomes the model's content and the model is added
        /// to the viewport.
        /// </summary>
        public SceneController(DesignerViewport viewport,
            ProjectorDriver projectorDriver, Scene scene,
            TagDriver tagDriver, ViewportProjectorBorder projectorBorder,
            BoundariesController boundariesController)
        {
            m_viewport = viewport;
            m_projectorDriver = projectorDriver;
            m_scene = scene;
            m_tagDriver = tagDriver;
            m_projectorBorder = projectorBorder;
            m_boundariesController = boundariesController;

            m_camera = (OrthographicCamera)viewport.Camera;

            InitLights();
            m_model.Content = m_group;
            viewport.Children.Add(m_model);

            // From here on the projector driver reports edits through OnProjectorChanged while a
            // projector changes, and through OnProjectorStopChange when the change ends.
            m_projectorDriver.AddCallbackToOnProjectorChanged(OnProjectorChanged);
            m_projectorDriver.AddCallbackToOnProjectorStopChange(OnProjectorStopChange);

            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
        }

        /// <summary>
        /// Both AddCallback methods combine delegates with +=, so adding the same function twice
        /// makes it run twice per event.
        /// </summary>
        public void AddCallbackToOnProjectorAdded(OnProjectorChangedDelegate fun)
        {
            m_listenerOnProjectorAdded += fun;
        }

        public void AddCallbackToOnProjectorRemoved(OnProjectorChangedDelegate fun)
        {
            m_listenerOnProjectorRemoved += fun;
        }

        /// <summary>
        /// Does nothing when no projector is selected.
        /// </summary>
        public void RemoveSelectedProjector()
        {
            ProjectorNode node = m_projectorDriver.GetSelected();
            if (node != null)
            {
                RemoveProjector(node);
            }
        }

        /// <summary>
        /// An id the scene does not know is ignored.
        /// </summary>
        public void RemoveProjector(string id)
        {
            ProjectorNode node;
            if (m_scene.GetProjector(id, out node))
            {
                RemoveProjector(node);
            }
        }

        /// <summary>
        /// Unselects whichever projector is selected, not only this one, so the border and buttons
        /// go away. It then unchecks the camera by name in the current layout tab, which must be a
        /// ViewModelCameraSetupTab or the cast throws, and removes the node from both the scene and
        /// the group. The z order is recomputed before the removal listeners run, so they see the
        /// restacked scene.
        /// </summary>
        public void RemoveProjector(ProjectorNode node)
        {
            if (m_projectorDriver.IsThereAProjectorSelected())
            {
                UnselectProjector();
            }
            ViewModelCameraSetupTab viewModel = (ViewModelCameraSetupTab)m_locator.CurrentLayoutTab;
            viewModel.UncheckCam(node.name);
            m_scene.RemoveProjector(node.name);
            m_group.Children.Remove(node.geometryModel3D);
            ReorderZ();

            if (m_listenerOnProjectorRemoved != null)
            {
                m_listenerOnProjectorRemoved(node);
            }

        }

        /// <summary>
        /// Requires a selected tag: a null from GetSelected would throw at tag.ID. The tag is read
        /// before UnselectTag is called. Its model and both of its viewports are removed, then the
        /// remaining items are restacked.
        /// </summary>
        public void RemoveSelectedTag()
        {
            ViewportTagItem tag = m_tagDriver.GetSelected();
            UnselectTag();
            m_scene.RemoveTag(tag.ID);
            m_group.Children.Remove(tag.ModelItemGroup);
            m_viewport.Children.Remove(tag.InputTextViewport);
            m_viewport.Children.Remove(tag.IconViewport);
            ReorderZ();
            // Once the last tag is removed, no tag can be outside the images, so the flag is
            // cleared directly; otherwise the remaining tags are checked again.
            if (m_scene.Tags.Count == 0)
            {
                ViewModelCameraSetupTab viewModel = (ViewModelCameraSetupTab)m_locator.CurrentLayoutTab;
                viewModel.IsThereTagOut = false;
            }
            else
            {
                CheckRelatedTagsToItems();
            }

        }

        /// <summary>
        /// Adds a projector to to the scene
        /// </summary>
        /// <param name="key">key of the projector to add</param>
        /// <param name="image">image from the camera</param>
        /// <returns></returns>
        public ProjectorNode AddProjector(string key,  Bitmap image)
        {
            //Unselect previous projector
            UnselectProjector();

            // With no image the aspect stays 1. Otherwise it is width / height, for example 1920 /
            // 1080 = 1.778.
            double aspect = 1;
            if (image != null)
            {
                aspect = ((double)image.Width) / ((double)image.Height);
            }
            // Example: camera width 300 gives width 100. The distance is 100 / (2 · tan 30°) = 100
            // / 1.1547 = 86.6, and with aspect 1.778 it becomes 48.7. The projector then sits at z
            // = -200 + 48.7 = -151.3, straight under the camera's X and Y and looking down -Z at
            // the plane.
            double width = PROJECTOR_SPAWN_WIDTH_FACTOR * m_camera.Width;
            double distance = width / (2f * Math.Tan(PROJECTOR_ANGLE * Math.PI / 180 / 2));
            distance /= aspect;

            ProjectorNode newProjectorNode = new ProjectorNode(planeNormal, planeOrigin, PROJECTOR_ANGLE, aspect, PROJECTOR_NEAR, PROJECTOR_FAR);
            newProjectorNode.node.Position = new Point3D(m_camera.Position.X, m_camera.Position.Y, planeOrigin.Z + distance);
            newProjectorNode.node.LookDirection = new Vector3D(0.0, 0.0, -1.0);
            newProjectorNode.node.UpDirection = new Vector3D(0.0, 1.0, 0.0);

            newProjectorNode.name = key;
            newProjectorNode.Image = image;
            m_scene.AddProjector(key, newProjectorNode);
            m_group.Children.Add(newProjectorNode.geometryModel3D);
            // SelectProjector makes the new node the selected one, puts it at the top of the
            // projector z order and attaches the border and buttons before the listeners are told.
            SelectProjector(newProjectorNode);

            if (m_listenerOnProjectorAdded != null)
            {
                m_listenerOnProjectorAdded(newProjectorNode);
            }

            return newProjectorNode;
        }

        /// <summary>
        /// Adds a projector to to the scene
        /// </summary>
        /// <param name="key">key of the projector to add</param>
        /// <param name="image">image from the camera</param>
        /// <returns></returns>
        public ProjectorNode AddProjector(string key, Bitmap image, Point3D position, Vector3D lookAtDir, Vector3D upDir, float aspect, List<CameraTag> camTags, double distortion_k1)
        {
            
            // Rebuilds a projector from stored pose, aspect, tags and k1 distortion. Unlike the
            // other overload it neither unselects nor selects anything, and it does not derive a
            // spawn position from the camera.
            ProjectorNode newProjectorNode = new ProjectorNode(planeNormal, planeOrigin, PROJECTOR_ANGLE, aspect, PROJECTOR_NEAR, PROJECTOR_FAR);
            newProjectorNode.node.Position = position;
            newProjectorNode.node.LookDirection = lookAtDir;
            newProjectorNode.node.UpDirection = upDir;

            newProjectorNode.name = key;
            newProjectorNode.Image = image;
            newProjectorNode.m_undistortion.k1 = distortion_k1;
            m_scene.AddProjector(key, newProjectorNode);
            m_group.Children.Add(newProjectorNode.geometryModel3D);
            // Tags saved for this camera are placed on the plane through this projector and left
            // hidden.
            LoadTags(newProjectorNode, camTags);

            if (m_listenerOnProjectorAdded != null)
            {
                m_listenerOnProjectorAdded(newProjectorNode);
            }
            
            return newProjectorNode;
        }


        /// <summary>
        /// Turns a tag's normalized image coordinates into a world point. screenToWorld maps
        /// (normX, normY, 0) through the projector, and ProjectPointToPlane then follows the ray
        /// from the projector position through that point down to the calibration plane.
        /// </summary>
        private Vector3D computeTagPosition(ProjectorNode node, float normX, float normY)
        {
            Point3D tagPlanePosition = node.screenToWorld(new Point3D(normX, normY, 0));
            tagPlanePosition = ProjectPointToPlane(node.node.Position, tagPlanePosition);
            return new Vector3D(tagPlanePosition.X, tagPlanePosition.Y, tagPlanePosition.Z);

        }

        /// <summary>
        /// Transforms normalized tag position to world position and places tag in the scene
        /// </summary>
        /// <param name="projector"></param>
        /// <param name="camTags"></param>
        /// 
        private void LoadTags(ProjectorNode projector, List<CameraTag> camTags)
        {
            ViewportTagItem newTag;

            // here's the point on the plane in world coordinates
            Vector3D positionOnPlane;
            // Each saved tag gets a fresh ID, is built at the origin and is then moved to its
            // plane position. HideTag takes its model and viewports out of the scene visuals, so
            // these tags stay hidden until ShowTag runs for them, as ChangeMode(true) does when
            // tag mode is switched on.
            foreach (CameraTag tag in camTags)
            {
                newTag = new ViewportTagItem(m_nextTagID++, tag.text, m_group, m_viewport, new Point3D(0, 0, 0));
                positionOnPlane = computeTagPosition(projector, tag.x, tag.y);

                newTag.MoveAnchored(positionOnPlane);
                m_scene.AddTag(newTag);
                HideTag(newTag);
            }
            // Restacks once after all tags are added rather than once per tag.
            ReorderZ();
        }

        /// <summary>
        /// Creates a tag to the scene
        /// </summary>
        /// <returns></returns>
        private ViewportTagItem CreateTag(string text, Point3D cameraPosition)
        {
            // The previous tag is unselected first. The new tag then gets the next ID, goes into
            // the scene and is selected, which restacks it to the top and focuses its text box.
            // Finally every tag's related flag is re-evaluated.
            UnselectTag();

            ViewportTagItem newTag = new ViewportTagItem(m_nextTagID++, text, m_group, m_viewport, cameraPosition);

            m_scene.AddTag(newTag);

            SelectTag(newTag);
            CheckRelatedTagsToItems();
            return newTag;
        }

        /// <summary>
        /// Places the tag at the viewport's camera position.
        /// </summary>
        public void AddTag(string text)
        {
            logger.Trace("AddTag starts with text: " + text);
            CreateTag(text, m_viewport.CameraPosition);
            logger.Trace("AddTag ends with text: " + text);


        }

        public void AddTag(string text, Vector3D position)
        {
            logger.Trace("AddTag starts with text: " + text);

            CreateTag(text, new Point3D(position.X, position.Y, position.Z));
            logger.Trace("AddTag ends with text: " + text);
        }

        /// <summary>
        /// As with the other id overloads, an unknown id is ignored.
        /// </summary>
        public void ShowProjector(String id)
        {
            ProjectorNode node;
            if (m_scene.GetProjector(id, out node))
            {
                ShowProjector(node);
            }
        }
    
        /// <summary>
        /// A hidden projector stays in the group at opacity 0. Showing it only restores opacity 1
        /// and the flag, and does nothing if it is already visible.
        /// </summary>
        public void ShowProjector(ProjectorNode node)
        {
            logger.Debug("ShowProjector starts with id: " + node.name);
            if (!node.IsVisible)
            {
                node.SetOpacity(1.0);
                node.IsVisible = true;
            }
            logger.Debug("ShowProjector ends with id: " + node.name);
        }

        public void HideProjector(String id)
        {
            ProjectorNode node;
            if (m_scene.GetProjector(id, out node))
            {
                HideProjector(node);
            }
        }

        /// <summary>
        /// A selected projector is unselected before it is hidden, so no border or buttons remain
        /// over an invisible projector. Hit tests and CheckRelatedTagsToItems skip it while
        /// IsVisible is false.
        /// </summary>
        public void HideProjector(ProjectorNode node)
        {
            logger.Debug("HideProjector starts with id: " + node.name);
            if (node.IsSelected)
            {
                UnselectProjector();
            }
            if (node.IsVisible)
            {
                node.SetOpacity(0.0);
                node.IsVisible = false;
            }
            logger.Debug("HideProjector ends with id: " + node.name);
        }

        /// <summary>
        /// Takes the tag's model out of the group and its text and icon viewports out of the
        /// viewport, while the tag stays in the scene data. ShowTag adds the same three back and
        /// expects the tag to be hidden at that moment.
        /// </summary>
        public void HideTag(ViewportTagItem tag)
        {
            logger.Debug("HideTag starts with id: " + tag.ID);
            m_group.Children.Remove(tag.ModelItemGroup);
            m_viewport.Children.Remove(tag.InputTextViewport);
            m_viewport.Children.Remove(tag.IconViewport);
            logger.Debug("HideTag ends with id: " + tag.ID);
        }

        public void ShowTag(ViewportTagItem tag)
        {
            logger.Debug("ShowTag starts with id: " + tag.ID);
            m_group.Children.Add(tag.ModelItemGroup);
            m_viewport.Children.Add(tag.InputTextViewport);
            m_viewport.Children.Add(tag.IconViewport);
            logger.Debug("ShowTag ends with id: " + tag.ID);
        }

        /// <summary>
        /// Called from the constructor. Each further call adds another white ambient and
        /// directional light pair to the group.
        /// </summary>
        public void InitLights()
        {
            AmbientLight ambientLight = new AmbientLight(Colors.White);
            DirectionalLight directionalLight =
                new DirectionalLight(Colors.White, new Vector3D(-1, -3, -2));

            m_group.Children.Add(ambientLight);
            m_group.Children.Add(directionalLight);
        }

        /// <summary>
        /// Adds three bars starting at the origin, each 2 units long and 0.1 thick: red along +X,
        /// green along +Y and blue along +Z.
        /// </summary>
        public void InitAxis()
        {
            // X axis
            m_group.Children.Add(GetXAxis());
            // Y axis
            m_group.Children.Add(GetYAxis());
            // Z axis
            m_group.Children.Add(GetZAxis());
        }

        private GeometryModel3D GetXAxis()
        {
            // Eight box corners, with 36 indices forming 12 triangles for the 6 faces.
            // BackMaterial reuses the front material, so every face shows whatever its winding.
            MeshGeometry3D geometry3D = new MeshGeometry3D
            {
                Positions = new Point3DCollection
                {
                    new Point3D(0.0 ,-0.05,-0.05),
                    new Point3D(2.0, -0.05,-0.05),
                    new Point3D(2.0,  0.05,-0.05),
                    new Point3D(0.0,  0.05,-0.05),
                    new Point3D(0.0, -0.05,0.05),
                    new Point3D(2.0, -0.05,0.05),
                    new Point3D(2.0,  0.05,0.05),
                    new Point3D(0.0,  0.05,0.05)
                },
                TriangleIndices = new Int32Collection
                {
                    0,1,3,1,2,3,
                    0,4,3,4,7,3,
                    4,6,7,4,5,6,
                    0,4,1,1,4,5,
                    1,2,6,6,5,1,
                    2,3,7,7,6,2
                }
            };
            GeometryModel3D model = new GeometryModel3D(
                geometry3D, new DiffuseMaterial(new SolidColorBrush(Colors.Red) { Opacity = 1.0 }));
            model.BackMaterial = model.Material;
            return model;
        }

        private GeometryModel3D GetYAxis()
        {
            MeshGeometry3D geometry3D = new MeshGeometry3D
            {
                Positions = new Point3DCollection
                {
                    new Point3D(-0.05,0.0 ,-0.05),
                    new Point3D(0.05, 0.0 ,-0.05),
                    new Point3D(0.05, 2.0,-0.05),
                    new Point3D(-0.05,2.0,-0.05),
                    new Point3D(-0.05,0.0, 0.05),
                    new Point3D( 0.05,0.0, 0.05),
                    new Point3D( 0.05,2.0, 0.05),
                    new Point3D(-0.05,2.0, 0.05)
                },
                TriangleIndices = new Int32Collection
                {
                    0,1,3,1,2,3,
                    0,4,3,4,7,3,
                    4,6,7,4,5,6,
                    0,4,1,1,4,5,
                    1,2,6,6,5,1,
                    2,3,7,7,6,2
                }
            };
            GeometryModel3D model = new GeometryModel3D(
                geometry3D, new DiffuseMaterial(new SolidColorBrush(Colors.Green) { Opacity = 1.0 }));
            model.BackMaterial = model.Material;
            return model;
        }

        private GeometryModel3D GetZAxis()
        {
            MeshGeometry3D geometry3D = new MeshGeometry3D
            {
                Positions = new Point3DCollection
                {
                    new Point3D(-0.05,-0.05, 0.0),
                    new Point3D( 0.05,-0.05, 0.0),
                    new Point3D( 0.05,0.05 , 0.0),
                    new Point3D(-0.05,0.05 , 0.0),
                    new Point3D(-0.05,-0.05,2.0),
                    new Point3D( 0.05,-0.05,2.0),
                    new Point3D( 0.05,0.05, 2.0),
                    new Point3D(-0.05,0.05, 2.0)
                },
                TriangleIndices = new Int32Collection
                {
                    0,1,3,1,2,3,
                    0,4,3,4,7,3,
                    4,6,7,4,5,6,
                    0,4,1,1,4,5,
                    1,2,6,6,5,1,
                    2,3,7,7,6,2
                }
            };
            GeometryModel3D model = new GeometryModel3D(
                geometry3D, new DiffuseMaterial(new SolidColorBrush(Colors.Blue) { Opacity = 1.0 }));
            model.BackMaterial = model.Material;
            return model;
        }


        /// <summary>
        /// From the controlPoint this method makes a vector and intersect the end with the calibration plane
        /// </summary>
        /// <param name="projectorOrigin"> Origin of the projector</param>
        /// <param name="point">Point of the display</param>
        /// <returns></returns>
        public static Point3D ProjectPointToPlane(Point3D projectorOrigin, Point3D point)
        {

            // Example: origin (0,0,-150) and point (10,0,-160). P0P is (0,0,50) and the unit ray
            // is (0.707,0,-0.707). The factor is |50 / -0.707| = 70.7, which lands on (50,0,-200),
            // on the plane. Math.Abs always steps forward along the ray, so the result lies on the
            // plane only when the ray heads toward it. A ray parallel to the plane divides by zero
            // and yields an infinite or NaN point.
            Vector3D N = new Vector3D(planeNormal.X, planeNormal.Y, planeNormal.Z);
            Vector3D P0P = projectorOrigin - planeOrigin;
            Vector3D ray = point - projectorOrigin;

            ray.Normalize();
            // Intersect ray Line with plane (N·X = D)
            double factor = Math.Abs(Vector3D.DotProduct(N, P0P) / Vector3D.DotProduct(N, ray));

            // Projected Point
            point = projectorOrigin + (factor * ray);

            // Point3D is a struct, so the reassigned parameter does not alter the caller's point.
            return point;
        }

        /// <summary>
        /// The callback runs once per hit result. bHit is set for any result, so selection is
        /// cleared only when the click hits nothing at all.
        /// </summary>
        public void ProjectorsHitTest(Point mouse, object source)
        {
            logger.Debug("ProjectorsHitTest starts");
            bool bHit = false;
            HitTestResultCallback hitCallback = delegate(HitTestResult result)
            {
                logger.Debug("ProjectorsHitTest Delegate starts");
                bHit = true;
                HitTestResultBehavior behavior = HitTestResultBehavior.Continue;
                RayMeshGeometry3DHitTestResult hit = result as RayMeshGeometry3DHitTestResult;
                if (hit == null)
                {
                    logger.Debug("ProjectorsHitTest Delegate ends");
                    return behavior;
                }

                bool bHitSelectedCam = false;
                //If already one is selected we check its selected to avoid reordering
                if (m_projectorDriver.IsThereAProjectorSelected())
                {
                    ProjectorNode selectedProjector = m_projectorDriver.GetSelected();
                    // Model3D inherits DependencyObject's sealed Equals, so this is a reference
                    // comparison with the model that was hit.
                    if (selectedProjector.geometryModel3D.Equals(hit.ModelHit))
                    {
                        behavior = System.Windows.Media.HitTestResultBehavior.Stop;
                        bHitSelectedCam = true;
                    }
                    else
                    {
                        UnselectProjector();
                    }
                }
                if (!bHitSelectedCam)
                {
                    // We reorder the projectors and select the one who collides
                    foreach (ProjectorNode node in m_scene.GetProjectors())
                    {
                        if (node.IsVisible)
                        {
                            if (node.geometryModel3D.Equals(hit.ModelHit))
                            {
                                SelectProjector(node);
                                behavior = HitTestResultBehavior.Stop;
                                return behavior;
                            }
                        }
                    }
                }

                
                logger.Debug("ProjectorsHitTest Delegate ends");
                return behavior;
            };
            // Mesh hits arrive as RayMeshGeometry3DHitTestResult; any other kind of result only
            // sets bHit.
            VisualTreeHelper.HitTest(m_viewport, null, hitCallback, new PointHitTestParameters(mouse));
            if (!bHit)
            {
                UnselectProjector();
            }
            logger.Debug("ProjectorsHitTest ends");
        }

        /// <summary>
        /// Same pattern as ProjectorsHitTest, except that a tag matches on either its Geometry or
        /// its BckgIconGeometry, and no visibility check is made.
        /// </summary>
        public void TagsHitTest(Point mouse, object source)
        {
            bool bHit = false;
            logger.Debug("TagHitTest starts");

            HitTestResultCallback hitCallback = delegate (HitTestResult result)
            {
                logger.Debug("TagHitTest Delegate starts");
                bHit = true;
                HitTestResultBehavior behavior = HitTestResultBehavior.Continue;
                RayMeshGeometry3DHitTestResult hit = result as RayMeshGeometry3DHitTestResult;
                if (hit == null)
                {
                    logger.Debug("TagHitTest Delegate ends");
                    return behavior;
                }

                bool bHitSelected = false;
                //If already one is selected we check its selected to avoid reordering
                if (m_tagDriver.IsSelected())
                {
                    ViewportTagItem selected = m_tagDriver.GetSelected();
                    if (selected.Geometry.Equals(hit.ModelHit) || selected.BckgIconGeometry.Equals(hit.ModelHit))
                    {
                        behavior = HitTestResultBehavior.Stop;
                        bHitSelected = true;
                    }
                    else
                    {
                        UnselectTag();
                    }
                }
                if (!bHitSelected)
                {
                    // We select the tag who collides
                    foreach (ViewportTagItem tag in m_scene.GetTags())
                    {
                        if (tag.Geometry.Equals(hit.ModelHit) || tag.BckgIconGeometry.Equals(hit.ModelHit))
                        {
                            SelectTag(tag);
                            behavior = HitTestResultBehavior.Stop;
                            return behavior;
                        }
                    }
                }

                
                logger.Debug("TagHitTest Delegate ends");
                return behavior;
            };
            VisualTreeHelper.HitTest(m_viewport, null, hitCallback, new PointHitTestParameters(mouse));
            if (!bHit)
            {
                UnselectTag();
            }
            logger.Debug("TagHitTest ends");
        }

        /// <summary>
        /// Runs whether or not a projector is selected. RemoveBorder checks that the border is in
        /// the group before removing it.
        /// </summary>
        public void UnselectProjector()
        {
            logger.Debug("UnselectProjector starts");
            m_projectorDriver.OnProjectorDeselected();
            m_scene.HideButtons();
            RemoveBorder();
            logger.Debug("UnselectProjector ends");
        }

        public void RemoveBorder()
        {
            if (m_group.Children.Contains(m_projectorBorder.geometryModel3D))
            {
                m_group.Children.Remove(m_projectorBorder.geometryModel3D);
            }
        }

        public void SelectProjector(string id)
        {
            ProjectorNode node;
            if (m_scene.GetProjector(id, out node))
            {
                SelectProjector(node);
            }
        }

        /// <summary>
        /// The previous selection's border and buttons are cleared first. The node's model is taken
        /// out and added back after the border, so it ends up as the last child of the group. The
        /// view rectangle passed to SetButtons is centered on the camera; for example, center (0,0)
        /// with a 300 × 200 view gives (-150, -100, 300, 200). The buttons are placed at the node's
        /// top-right corner, one z above it.
        /// </summary>
        private void SelectProjector(ProjectorNode node)
        {
            logger.Debug("SelectProjector starts with ID: " + node.name);
            //Unselect previous projector
            UnselectProjector();
            //Add the last to be selected



            m_group.Children.Remove(node.geometryModel3D);
            m_projectorDriver.OnProjectorSelected(node);
            // Moves this name to the end of the scene's projector order, giving it the highest
            // projector z.
            ReorderZ(node.name);

            m_scene.SetButtons((Vector3D)node.TopRight , new Rect2D(m_viewport.CameraPosition.X - m_viewport.CameraWidth*0.5, m_viewport.CameraPosition.Y - m_viewport.CameraHeight * 0.5f, m_viewport.CameraWidth, m_viewport.CameraHeight), node.GetZ()+1);
            AddBorder(node);
            m_group.Children.Add(node.geometryModel3D);
            logger.Debug("SelectProjector ends with ID: " + node.name);
        }


        /// <summary>
        /// Refreshes the border from the node and adds it to the group only if it is missing, so
        /// the group holds it at most once.
        /// </summary>
        public void AddBorder(ProjectorNode node)
        {
            m_projectorBorder.OnProjectorSelected(node);
            if (!m_group.Children.Contains(m_projectorBorder.geometryModel3D))
            {
                m_group.Children.Add(m_projectorBorder.geometryModel3D);
            }
        }

        /// <summary>
        /// The model and both viewports are removed and re-added around the restack, which puts
        /// them last in their collections. Removing them first keeps each one in its collection
        /// only once.
        /// </summary>
        private void SelectTag(ViewportTagItem tag)
        {
            logger.Debug("SelectTag starts with ID: " + tag.ID);
            m_group.Children.Remove(tag.ModelItemGroup);
            m_viewport.Children.Remove(tag.InputTextViewport);
            m_viewport.Children.Remove(tag.IconViewport);

            m_tagDriver.OnTagSelected(tag);
            ReorderZForTags(tag.ID);
            m_group.Children.Add(tag.ModelItemGroup);
            m_viewport.Children.Add(tag.InputTextViewport);
            m_viewport.Children.Add(tag.IconViewport);
            tag.FocusTextBox();
            logger.Debug("SelectTag ends with ID: " + tag.ID);
        }

        private void UnselectTag()
        {
            logger.Debug("UnselectTag starts");
            m_tagDriver.OnTagDeselected();
            logger.Debug("UnselectTag ends");
        }

        /// <summary>
        /// Replaces a projector's image by id; an unknown id is ignored.
        /// </summary>
        public void ChangeImageOnProjector(string id, Bitmap bitmap)
        {
            ProjectorNode node;
            if (m_scene.GetProjector(id, out node))
            {
                node.Image = bitmap;
                // The picture is an image of the border so if its selected we have to update it
                if (m_projectorDriver.IsProjectorSelected(node))
                { 
                    m_projectorBorder.OnProjectorChanged(node);
                }
            }
        }

        /// <summary>
        /// Takes every projector and tag visual out of the group and the viewport, but leaves them
        /// in the Scene's dictionaries. The lights stay, and the border is removed only through
        /// UnselectProjector.
        /// </summary>
        private void RemoveGeometries()
        {
            logger.Debug("RemoveGeometries starts");
            Dictionary<string, ProjectorNode> projectors = m_scene.Projectors;
            foreach (ProjectorNode node in projectors.Values)
            {
                m_group.Children.Remove(node.geometryModel3D);
            }

            foreach (ViewportTagItem tag in m_scene.GetTags())
            {
                m_group.Children.Remove(tag.ModelItemGroup);
                m_viewport.Children.Remove(tag.InputTextViewport);
                m_viewport.Children.Remove(tag.IconViewport);
            }

            logger.Debug("RemoveGeometries ends");
        }

        /// <summary>
        /// Unselecting comes first so the drivers, buttons and border are cleared before the
        /// geometry is removed.
        /// </summary>
        public void Reset()
        {
            logger.Debug("SceneController.Reset starts");
            UnselectProjector();
            UnselectTag();
            RemoveGeometries();
            logger.Debug("SceneController.Reset ends");
        }

        /// <summary>
        /// Every tag adapts to the new camera. If a projector is selected, its buttons are moved to
        /// its top-right corner and its border is refreshed before the button group adapts as well.
        /// </summary>
        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            logger.Debug("SceneController.OnCameraChanged starts");
            foreach (ViewportTagItem tag in m_scene.GetTags())
            {
                tag.OnCameraChanged(cameraPosition, cameraWidth, aspectRatio);
            }
            ProjectorNode node = m_projectorDriver.GetSelected();
            if (node != null)
            {
                m_scene.ButtonGroup.Translate((Vector3D)node.TopRight);
                m_projectorBorder.OnProjectorChanged(node);
            }

            m_scene.ButtonGroup.OnCameraChanged(cameraPosition , cameraWidth, aspectRatio);
            logger.Debug("SceneController.OnCameraChanged ends");
        }

        /// <summary>
        /// Returns false and does nothing when the requested mode equals the current one. Leaving
        /// tag mode deselects and hides every tag. Entering it unselects any projector and shows
        /// every tag, which relies on all of them being hidden at that point.
        /// </summary>
        public bool ChangeMode(bool showTagsMenu)
        {
            logger.Debug("SceneController.ChangeMode starts");
            if (b_tagMode == showTagsMenu)
            {
                return false;
            }
            b_tagMode = showTagsMenu;
            if (!b_tagMode)
            {
                m_tagDriver.OnTagDeselected();
                foreach (ViewportTagItem tag in m_scene.GetTags())
                {
                    
                    HideTag(tag);
                }
            }
            else
            {
                UnselectProjector();
                foreach (ViewportTagItem tag in m_scene.GetTags())
                {
                    ShowTag(tag);
                }
            }
            logger.Debug("SceneController.ChangeMode ends");
            return true;
            
        }

        /// <summary>
        /// Projectors take z 0 to n-1 in list order, and tags start at n, two apart. Example: 3
        /// projectors and 2 tags give projector z 0, 1, 2 and tag z 3 and 5. Every id in the order
        /// lists must be a key in the matching dictionary, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public void ReorderZ()
        {
            logger.Debug("SceneController.ReorderZ starts");

            List<String> orderProjectors = m_scene.OrderProjectors;
            List<int> orderTags = m_scene.OrderTags;
            Dictionary<string, ProjectorNode> projectors = m_scene.Projectors;
            Dictionary<int, ViewportTagItem> tags = m_scene.Tags;

            int z;
            //First we move the projectors, in order
            for (z = 0; z < orderProjectors.Count; z++)
            { 
                projectors[orderProjectors[z]].ChangeZ(z);
            }

            int firstTagZ = orderProjectors.Count;
            // We move the tags
            for (int itag = 0; itag < orderTags.Count; itag++)
            {
                tags[orderTags[itag]].ChangeZ(firstTagZ + itag*2);
            }

            logger.Debug("SceneController.ReorderZ ends");
        }

        /// <summary>
        /// Moves topID to the end of the projector order by shifting the later entries down one
        /// place, then restacks everything. Example: [A,B,C] with topID A becomes [B,C,A], so B =
        /// 0, C = 1 and A = 2. topID must be in a non-empty list; otherwise the index -1 write
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void ReorderZ(string topID)
        {
            logger.Debug("SceneController.ReorderZ starts with id:" + topID);

            List<String> orderProjectors = m_scene.OrderProjectors;
            List<int> orderTags = m_scene.OrderTags;
            Dictionary<string, ProjectorNode> projectors = m_scene.Projectors;
            Dictionary<int, ViewportTagItem> tags = m_scene.Tags;

            //First we search the id
            int selectedIndex = -1;
            for (int projectorIt = 0; projectorIt < orderProjectors.Count && selectedIndex == -1; projectorIt++)
            {
                if (orderProjectors[projectorIt] == topID)
                {
                    selectedIndex = projectorIt;
                }
            }

            //We move them all one position
            for (int i = selectedIndex; i < orderProjectors.Count - 1; i++)
            {
                orderProjectors[i] = orderProjectors[i + 1];
            }

            //Now we put the selected projector in the front
            orderProjectors[orderProjectors.Count - 1] = topID;
            int z;
            //First we move the projectors, in order
            for (z = 0; z < orderProjectors.Count; z++)
            {
                projectors[orderProjectors[z]].ChangeZ(z);
            }

            int firstTagZ = orderProjectors.Count;
            // We move the tags
            for (int itag = 0; itag < orderTags.Count; itag++)
            {
                tags[orderTags[itag]].ChangeZ(firstTagZ + itag*2);
            }

            logger.Debug("SceneController.ReorderZ ends with id");
        }

        /// <summary>
        /// Same rotation as ReorderZ(string), applied to the tag order. Only entries from the moved
        /// index on are given a new z, because the ones before it keep their slots. Example with 2
        /// projectors and tags [4,7,9]: top 7 gives [4,9,7], so 9 gets z 4, 7 gets z 6, and 4 keeps
        /// z 2.
        /// </summary>
        public void ReorderZForTags(int topID)
        {
            logger.Debug("SceneController.ReorderZForTags starts with id:" + topID);
            List<String> orderProjectors = m_scene.OrderProjectors;
            List<int> orderTags = m_scene.OrderTags;
            Dictionary<int, ViewportTagItem> tags = m_scene.Tags;
            //First we search the id
            int selectedTagIndex = -1;
            for (int tagIt = 0; tagIt < orderTags.Count && selectedTagIndex == -1; tagIt++)
            {
                if (orderTags[tagIt] == topID)
                {
                    selectedTagIndex = tagIt;
                }
            }

            //We move them all one position
            for (int TagIt = selectedTagIndex; TagIt < orderTags.Count - 1; TagIt++)
            {
                orderTags[TagIt] = orderTags[TagIt + 1];
            }

            //Now we put the selected tag in the front
            orderTags[orderTags.Count - 1] = topID;

            int firstTagZ = orderProjectors.Count;
            // We move the tags
            for (int itag = selectedTagIndex; itag < orderTags.Count; itag++)
            {
                tags[orderTags[itag]].ChangeZ(firstTagZ + itag * 2);
            }
            logger.Debug("SceneController.ReorderZForTags ends with id:" + topID);
        }

        /// <summary>
        /// When the tags menu is shown, each tag is marked related if its collision point falls
        /// inside the 2D corners of at least one visible projector, and the tab's out flag is
        /// raised if any tag is not. When the menu is hidden, the IsRelated values are left as they
        /// are and the flag is set to false. ShowTagsMenu is read through a newly constructed
        /// ViewModelLocator, not through m_locator.
        /// </summary>
        public void CheckRelatedTagsToItems()
        {
            logger.Debug("SceneController.CheckRelatedTagsToItems starts");
            bool isAnyTagOut = false;
            ViewModelLocator viewModelLocator = new ViewModelLocator();
            if (viewModelLocator.Main.ShowTagsMenu)
            {
                foreach (ViewportTagItem tag in m_scene.GetTags())
                {
                    Point intersectionPoint = tag.CalculateCollisionPoint();
                    bool isPointInsideProjector = false;
                    foreach (ProjectorNode node in m_scene.GetProjectors())
                    {
                        if (node.IsVisible)
                        {
                            if (Utils.Collides(intersectionPoint, node.Corners2D))
                            {
                                isPointInsideProjector = true;
                                break;
                            }
                        }
                    }

                    if (isPointInsideProjector)
                    {
                        tag.IsRelated = true;
                    }
                    else
                    {
                        tag.IsRelated = false;
                        isAnyTagOut = true;
                    }
                }

            }
            // The current layout tab must be a ViewModelCameraSetupTab, or the cast throws.
            ViewModelCameraSetupTab viewModel = (ViewModelCameraSetupTab)m_locator.CurrentLayoutTab;
            viewModel.IsThereTagOut = isAnyTagOut;
            logger.Debug("SceneController.CheckRelatedTagsToItems ends");
        }

        /// <summary>
        /// Driver callback for edits in progress. The buttons follow the node's top-right corner,
        /// the border is taken away until OnProjectorStopChange puts it back, the boundaries are
        /// refit, and the file is marked dirty.
        /// </summary>
        private void OnProjectorChanged(ProjectorNode node)
        {
            logger.Debug("SceneController.OnProjectorChanged starts with ID:" + node.name);

            m_scene.SetButtons((Vector3D)node.TopRight, new Rect2D(m_viewport.CameraPosition.X - m_viewport.CameraWidth * 0.5, m_viewport.CameraPosition.Y - m_viewport.CameraHeight * 0.5, m_viewport.CameraWidth, m_viewport.CameraHeight), node.GetZ() + 1);
            RemoveBorder();
            UpdateBoundaries();
            FileManager.Instance.IsDirty = true;
            logger.Debug("SceneController.OnProjectorChanged ends with ID:" + node.name);
        }

        private void OnProjectorStopChange(ProjectorNode node)
        {
            logger.Debug("SceneController.OnProjectorStopChange starts with ID:" + node.name);
            AddBorder(node);
            logger.Debug("SceneController.OnProjectorStopChange ends with ID:" + node.name);
        }

        /// <summary>
        /// The new aspect goes to both drivers and the boundaries controller before the refit, so
        /// Fit works with the updated aspect.
        /// </summary>
        public void OnScreenAspectChange(double viewportAspect)
        {
            logger.Debug("SceneController.OnScreenAspectChange starts");

            m_projectorDriver.OnScreenAspectChange(viewportAspect);
            m_tagDriver.OnScreenAspectChange(viewportAspect);
            m_boundariesController.OnScreenAspectChange(viewportAspect);
            UpdateBoundaries();
            logger.Debug("SceneController.OnScreenAspectChange ends");
        }

        /// <summary>
        /// Collects the 2D corners of every projector, hidden ones included, and fits the
        /// boundaries to them. With no projectors, Fit receives an empty list.
        /// </summary>
        public void UpdateBoundaries()
        {
            logger.Debug("SceneController.UpdateBoundaries starts");

            // Add all projector points
            List<Point> points = m_scene.Projectors.SelectMany(x => x.Value.Corners2D).ToList();
            m_boundariesController.Fit(points);

            logger.Debug("SceneController.OnScreenAspectChange ends");
        }

        /// <summary>
        /// True while there are fewer than 200 tags, so callers that check it keep the count at 200
        /// or below.
        /// </summary>
        public bool CanAddTag()
        {
            return m_scene.Tags.Count < MAX_NUMBER_TAG;
        }

    }
}
