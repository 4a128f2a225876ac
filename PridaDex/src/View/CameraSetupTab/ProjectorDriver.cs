/*
 * Holds the selected projector and applies the current tool to it from mouse drags and key steps,
 * changing the projector's camera node directly. Every step that changes something calls
 * UpdateProjection and then the change listeners. The stop-change listeners fire when a drag ends
 * or a reset finishes. A drag runs down, move, up: OnLeftMouseDown arms it only with a projector
 * selected, and each move works from the previous mouse point. Poses recorded in OnProjectorAdded
 * back ResetMovement and ResetScale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Media3D;
using PridaDex.ViewModel;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Edits the selected projector with the current tool: MOVE slides it over the plane, SCALE
    /// moves it nearer to or farther from the plane, ROTATE turns it about the plane normal and
    /// PERSPECTIVE tilts its look direction. Mouse points are normalised to the viewport (0..1, Y
    /// down); key steps are in world units (MOVE), percent (SCALE), degrees (ROTATE) or hundredths
    /// (PERSPECTIVE).
    /// </summary>
    public class ProjectorDriver : INotifyPropertyChanged
    {
        /// <summary>
        /// NextTool and PreviousTool step through the numeric values, so the cycle runs MOVE to
        /// PERSPECTIVE; NONE lies outside it.
        /// </summary>
        public enum Tool
        {
            NONE,
            MOVE,
            SCALE,
            ROTATE,
            PERSPECTIVE
        }

        /// <summary>
        /// Bounds for the projector's height above the plane in Scale.
        /// </summary>
        private const double MIN_DISTANCE = 1.0;
        private const double MAX_DISTANCE = 10000.0;
        // Largest tilt of the look direction away from the plane normal, as the cosine (60 degrees).
        private const double MIN_LOOK_Z = 0.5;
        /// <summary>
        /// Axis for Rotate; turning about it keeps the tilt.
        /// </summary>
        private static readonly Vector3D PLANE_NORMAL = new Vector3D(0, 0, 1);

        private ProjectorNode m_projector;
        private OrthographicCamera m_camera;
        /// <summary>
        /// Width over height; used to turn normalised Y into world units and in WorldToScreen.
        /// </summary>
        private double m_screenAspect;
        private bool b_dragging;
        private Point m_lastMouse;
        private OnProjectorChangedDelegate m_listenerOnProjectorChanged;
        private OnProjectorChangedDelegate m_listenerOnProjectorStopChange;
        /// <summary>
        /// Position, look and up directions of each projector when it was added, for the Reset*
        /// methods.
        /// </summary>
        private Dictionary<ProjectorNode, PerspectiveCamera> m_initialStates = new Dictionary<ProjectorNode, PerspectiveCamera>();

        public event PropertyChangedEventHandler PropertyChanged;

        private Tool m_tool = Tool.MOVE;
        public Tool ToolProperty
        {
            get { return m_tool; }
            set
            {
                m_tool = value;
                NotifyPropertyChanged("ToolProperty");
            }
        }

        public ProjectorDriver(ProjectorNode projector, OrthographicCamera camera, double screenAspect, double viewportWidth, double viewportHeight)
        {
            m_projector = projector;
            m_camera = camera;
            m_screenAspect = screenAspect;
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public void AddCallbackToOnProjectorChanged(OnProjectorChangedDelegate fun)
        {
            m_listenerOnProjectorChanged += fun;
        }

        public void AddCallbackToOnProjectorStopChange(OnProjectorChangedDelegate fun)
        {
            m_listenerOnProjectorStopChange += fun;
        }

        #region Selection
        public void OnProjectorSelected(ProjectorNode node)
        {
            // Does not clear IsSelected on a projector selected before; OnProjectorDeselected does
            // that.
            m_projector = node;
            node.IsSelected = true;
            SetSelectedItem(node.name);
        }

        public void OnProjectorDeselected()
        {
            // Ends any drag first, so the stop-change listeners still get the projector before it
            // is dropped.
            StopInteraction();
            if (m_projector != null)
            {
                m_projector.IsSelected = false;
                m_projector = null;
                SetSelectedItem("");
            }
        }

        /// <summary>
        /// The layout tab's SelectedItem names the selected projector (Delete and the remove button
        /// read it).
        /// </summary>
        private void SetSelectedItem(string id)
        {
            // When no WPF Application exists, nothing is updated.
            if (Application.Current == null)
                return;
            var locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            if (locator.CurrentLayoutTab != null)
                locator.CurrentLayoutTab.SelectedItem = id;
        }

        public bool IsThereAProjectorSelected()
        {
            return m_projector != null;
        }

        public bool IsProjectorSelected(ProjectorNode node)
        {
            return m_projector != null && m_projector == node;
        }

        public ProjectorNode GetSelected()
        {
            return m_projector;
        }

        public void OnProjectorAdded(ProjectorNode node)
        {
            // Point3D and Vector3D are structs, so this snapshot does not follow later edits;
            // adding the same node again overwrites it.
            m_initialStates[node] = new PerspectiveCamera(node.node.Position, node.node.LookDirection, node.node.UpDirection, 0);
        }

        public void OnProjectorRemoved(ProjectorNode node)
        {
            m_initialStates.Remove(node);
            // Removing the selected projector deselects it, which also ends a drag.
            if (m_projector == node)
            {
                OnProjectorDeselected();
            }
        }
        #endregion

        #region Tools
        public void NextTool()
        {
            // MOVE goes to SCALE; PERSPECTIVE and NONE both go to MOVE.
            ToolProperty = (m_tool == Tool.PERSPECTIVE || m_tool == Tool.NONE) ? Tool.MOVE : m_tool + 1;
        }

        public void PreviousTool()
        {
            // SCALE goes to MOVE; MOVE and NONE both go to PERSPECTIVE.
            ToolProperty = (m_tool == Tool.MOVE || m_tool == Tool.NONE) ? Tool.PERSPECTIVE : m_tool - 1;
        }

        public void OnScreenAspectChange(double screenAspect)
        {
            m_screenAspect = screenAspect;
        }

        public void OnLeftMouseDown(Point mouse)
        {
            m_lastMouse = mouse;
            // m_lastMouse is recorded even when no projector is selected, but a drag is armed only
            // with one.
            b_dragging = m_projector != null;
        }

        public void OnLeftMouseMove(Point mouse)
        {
            if (!b_dragging || m_projector == null)
                return;

            bool changed = false;
            switch (m_tool)
            {
                case Tool.MOVE:
                    Vector delta = mouse - m_lastMouse;
                    // Normalised X times the camera width gives world X; normalised Y is in
                    // viewport heights, so it is times width/aspect, negated because screen Y
                    // points down. Width 20, aspect 2 and a move of (0.1, 0.1) give (2, -1).
                    changed = Move(new Vector(delta.X * m_camera.Width, -delta.Y * m_camera.Width / m_screenAspect));
                    break;
                case Tool.SCALE:
                    Vector from = ToCentre(m_lastMouse);
                    Vector to = ToCentre(mouse);
                    // Scales by the ratio of distances from the projector's centre: from 0.2 to
                    // 0.3 gives factor 1.5. A point on the centre has length 0 and is skipped.
                    if (from.Length > 0 && to.Length > 0)
                        changed = Scale(to.Length / from.Length);
                    break;
                case Tool.ROTATE:
                    // AngleBetween gives signed degrees, positive counterclockwise in the Y-up
                    // space ToCentre returns.
                    changed = Rotate(Vector.AngleBetween(ToCentre(m_lastMouse), ToCentre(mouse)));
                    break;
                case Tool.PERSPECTIVE:
                    Vector tilt = mouse - m_lastMouse;
                    // Raw normalised delta with Y flipped; Tilt adds it to the look direction as
                    // is.
                    changed = Tilt(new Vector(tilt.X, -tilt.Y));
                    break;
            }
            // Updated even when nothing changed, so the next delta starts from this point.
            m_lastMouse = mouse;
            if (changed)
                ProjectorChanged();
        }

        public void OnLeftMouseUp(Point mouse)
        {
            StopInteraction();
        }

        /// <summary>
        /// Ends a drag in progress and hands the projector's final state on.
        /// </summary>
        public void StopInteraction()
        {
            if (b_dragging)
            {
                b_dragging = false;
                if (m_projector != null && m_listenerOnProjectorStopChange != null)
                    m_listenerOnProjectorStopChange(m_projector);
            }
        }

        public void OnKeyDown(Vector step)
        {
            if (m_projector == null)
                return;

            bool changed = false;
            switch (m_tool)
            {
                case Tool.MOVE:
                    changed = Move(step);
                    break;
                case Tool.SCALE:
                    // A step of (1, 0) gives 1.01, 1% farther from the plane; (-1, 0) gives 0.99.
                    changed = Scale(1.0 + (step.X + step.Y) / 100.0);
                    break;
                case Tool.ROTATE:
                    // Negated: a step of +1 turns -1 degree, which is clockwise seen from +Z.
                    changed = Rotate(-(step.X + step.Y));
                    break;
                case Tool.PERSPECTIVE:
                    changed = Tilt(step / 100.0);
                    break;
            }
            if (changed)
                ProjectorChanged();
        }

        /// <summary>
        /// The mouse point relative to the centre of the selected projector's image on screen,
        /// in viewport heights, Y up.
        /// </summary>
        private Vector ToCentre(Point mouse)
        {
            // Midpoint of the projector's TopLeft and BottomRight corners in world space.
            Point3D centre = m_projector.TopLeft + (m_projector.BottomRight - m_projector.TopLeft) * 0.5;
            Point3D screen = CameraHelper.WorldToScreen(m_camera, centre, m_screenAspect);
            // X is scaled by the aspect so both axes are in viewport heights; this keeps angles
            // and length ratios undistorted.
            return new Vector((mouse.X - screen.X) * m_screenAspect, screen.Y - mouse.Y);
        }

        private bool Move(Vector world)
        {
            m_projector.node.Position += new Vector3D(world.X, world.Y, 0);
            // Reports a change only for a non-zero shift; Z is never touched.
            return world.Length > 0;
        }

        private bool Scale(double factor)
        {
            Point3D position = m_projector.node.Position;
            double distance = position.Z - SceneController.planeOrigin.Z;
            // Distance 100 with factor 1.5 gives 150; at 10000 a factor of 2 stays 10000 and
            // returns false. A projector below the plane is clamped to 1 above it.
            double newDistance = Math.Min(Math.Max(distance * factor, MIN_DISTANCE), MAX_DISTANCE);
            if (newDistance == distance)
                return false;
            // Point3D is a struct, so the edited copy must be assigned back to Position.
            position.Z = SceneController.planeOrigin.Z + newDistance;
            m_projector.node.Position = position;
            return true;
        }

        private bool Rotate(double degrees)
        {
            if (degrees == 0)
                return false;
            var rotation = new RotateTransform3D(new AxisAngleRotation3D(PLANE_NORMAL, degrees));
            // Up and look are turned together about the plane normal, so the projector spins
            // without changing its tilt.
            m_projector.node.UpDirection = rotation.Transform(m_projector.node.UpDirection);
            m_projector.node.LookDirection = rotation.Transform(m_projector.node.LookDirection);
            return true;
        }

        private bool Tilt(Vector tilt)
        {
            Vector3D look = m_projector.node.LookDirection;
            look.Normalize();
            look += new Vector3D(tilt.X, tilt.Y, 0);
            look.Normalize();
            // From straight down, tilt (0.5, 0) gives look z about -0.894 and is kept; tilt (2, 0)
            // gives about -0.447 and is rejected. A rejected tilt leaves LookDirection unchanged.
            if (-look.Z < MIN_LOOK_Z || tilt.Length == 0)
                return false;
            m_projector.node.LookDirection = look;
            return true;
        }

        private void ProjectorChanged()
        {
            // The projection is updated before the listeners run, so they see the new state.
            m_projector.UpdateProjection();
            if (m_listenerOnProjectorChanged != null)
                m_listenerOnProjectorChanged(m_projector);
        }
        #endregion

        #region Resets
        public void ResetMovement()
        {
            PerspectiveCamera initial;
            if (m_projector != null && m_initialStates.TryGetValue(m_projector, out initial))
            {
                Point3D position = m_projector.node.Position;
                // Restores X and Y only; the height is kept. Listeners fire even when the
                // projector was already there.
                Move(new Vector(initial.Position.X - position.X, initial.Position.Y - position.Y));
                ProjectorChanged();
                StopChange();
            }
        }

        public void ResetScale()
        {
            PerspectiveCamera initial;
            if (m_projector != null && m_initialStates.TryGetValue(m_projector, out initial))
            {
                Point3D position = m_projector.node.Position;
                // Restores only the height, leaving X, Y and the directions as they are.
                position.Z = initial.Position.Z;
                m_projector.node.Position = position;
                ProjectorChanged();
                StopChange();
            }
        }

        /// <summary>
        /// Turns the projector back so that its up direction points along +Y again, keeping its
        /// tilt.
        /// </summary>
        public void ResetRotate()
        {
            if (m_projector != null)
            {
                Vector3D up = m_projector.node.UpDirection;
                // Up (1, 0, 0) gives 90 degrees, and turning it 90 degrees counterclockwise about
                // Z gives (0, 1, 0).
                Rotate(Vector.AngleBetween(new Vector(up.X, up.Y), new Vector(0, 1)));
                ProjectorChanged();
                StopChange();
            }
        }

        public void ResetSkewProjector()
        {
            if (m_projector != null)
            {
                Vector3D up = m_projector.node.UpDirection;
                up.Z = 0;
                // The projector looks straight down, and its up direction is flattened onto the
                // plane.
                m_projector.node.LookDirection = new Vector3D(0, 0, -1);
                m_projector.node.UpDirection = up;
                ProjectorChanged();
                StopChange();
            }
        }

        private void StopChange()
        {
            if (m_listenerOnProjectorStopChange != null)
                m_listenerOnProjectorStopChange(m_projector);
        }

        public void Reset()
        {
            // Deselecting also ends any drag before the stored initial poses are forgotten.
            OnProjectorDeselected();
            m_initialStates.Clear();
            ToolProperty = Tool.MOVE;
        }
        #endregion
    }
}
