using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Media3D;


namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Turns left-button drags into moves of the selected viewport tag in the XY plane, scaling
    /// mouse deltas by the orthographic camera and the screen aspect, and keeping the result inside
    /// the boundaries controller's limits.
    /// </summary>
    public class TagDriver : INotifyPropertyChanged
    {
        private ViewportTagItem m_tag;
        private bool b_dragging;

        private Point m_lastMouse;
        private Point m_mouseDown;


        private OrthographicCamera m_camera;

        /// <summary>
        /// Width divided by height of the screen; it sets the vertical world scale, so it must be
        /// kept current through OnScreenAspectChange.
        /// </summary>
        private double m_screenAspect;
        private BoundariesController m_boundariesController;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public TagDriver(ViewportTagItem tag, OrthographicCamera camera, double screenAspect, BoundariesController boundariesController)
        {
            m_tag = tag;
            m_camera = camera;
            m_screenAspect = screenAspect;
            m_boundariesController = boundariesController;
        }

        public void OnScreenAspectChange(double screenAspect)
        {
            m_screenAspect = screenAspect;
        }

        public void OnTagSelected(ViewportTagItem tag)
        {
            m_tag = tag;
            m_tag.Select();
        }

        /// <summary>
        /// Safe to call with nothing selected; afterwards IsSelected reports false and drags are
        /// ignored.
        /// </summary>
        public void OnTagDeselected()
        {
            if (m_tag != null)
            {
                m_tag.Unselect();
                m_tag = null;
            }
        }

        public void OnLeftMouseUp(Point mouse)
        {
            // Ends the drag, so later moves are ignored until the next button press.
            b_dragging = false;
        }

        public void OnLeftMouseDown(Point mouse)
        {
            // Seeding the last position with the press point makes the first move's delta start
            // from where the button went down.
            m_lastMouse = mouse;
            m_mouseDown = mouse;
            b_dragging = true;

        }



        public void OnLeftMouseMove(Point mouse)
        {
            if (!b_dragging)
            {
                return;
            }

            if (m_tag == null) return;


            // The normalized screen delta is scaled to world units by the camera's width and
            // height, as the camera and projector drags do.
            Vector deltaVector = mouse - m_lastMouse;
            deltaVector.X *= m_camera.Width;
            // Example: camera width 10 and aspect 2 turn a delta of (0.1, 0.05) into (1.0, 0.25)
            // before the Y sign flip.
            deltaVector.Y *= m_camera.Width / m_screenAspect;
            deltaVector.Y = -deltaVector.Y; // Because bring back again the conversion from screen to global coordinates.
            Vector3D displacement = new Vector3D(deltaVector.X, deltaVector.Y, 0);

            MoveTag(displacement);

            // The delta is incremental, so each move applies only the motion since the previous
            // event.
            m_lastMouse = mouse;
        }


        /// <summary>
        /// Adds the displacement to the tag's collision point, clamps that point, then moves the
        /// tag by the clamped difference. If the point is at x=4, the displacement is 3 and Clamp
        /// returns 5, the tag moves by 1.
        /// </summary>
        private void MoveTag(Vector3D displacement)
        {

            // Do not move along Z
            displacement.Z = 0;

            Point collisionPoint = m_tag.CalculateCollisionPoint();
            Vector3D point3d = new Vector3D(collisionPoint.X, collisionPoint.Y, 0);

            // Calculate point3d transformation
            Vector3D movedPoint = point3d + displacement;

            // CLAMP in visible world coordinates
            Point clampedPoint = new Point(movedPoint.X, movedPoint.Y);

            // Clamp
            {
                // Using generic function
                clampedPoint = m_boundariesController.Clamp(clampedPoint);

                movedPoint.X = clampedPoint.X;
                movedPoint.Y = clampedPoint.Y;
            }

            // Compose displacement from clamped point
            Vector3D clampedDisplacement = movedPoint - point3d;

            // Only X and Y can be non-zero here, since Z was zeroed and the clamp writes only X
            // and Y.
            m_tag.Move(clampedDisplacement);




        }
        public ViewportTagItem GetSelected()
        {
            return m_tag;
        }
        public bool IsSelected()
        {
            return (m_tag != null);
        }
    }
}
