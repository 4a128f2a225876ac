using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using PridaDex.View.HelpersViews;

namespace PridaDex.View.CameraSetupTab
{
    ///<summary>
    /// An invisible container for 'ViewportProjectorButton'
    ///</summary>
    public class ButtonGroup
    {
        #region Attributes
        // this is basically the width of one button
        private const double BUTTON_LENGTH_PIXELS = 40; /* ~ 1 cm*/

        //The viewport of the group, to draw and edit at
        private DesignerViewport m_mainViewport;

        //Transforms that are applied to all buttons at the same time
        private TranslateTransform3D m_translateTransform = new TranslateTransform3D(0, 0, 0);
        /// <summary>
        /// Only ScaleX and ScaleY are updated; SnapToCamera reads them together with the translate
        /// offsets to find where the group currently sits.
        /// </summary>
        private ScaleTransform3D m_scaleTransform = new ScaleTransform3D(1,1,1);
        private double m_wButtonLength;
        private double m_initialPixelsPerUnit;
        private System.Collections.Generic.List<ViewportProjectorButton> m_buttons; 
        #endregion

        #region Methods
        /// <summary>
        /// Constructor for the 'ButtonGroup'
        /// </summary>
        /// <param name="viewport">The 'DesignerViewport' to draw the 'ButtonGroup' in</param>
        public ButtonGroup(DesignerViewport viewport, ProjectorDriver projectorDriver)
        {
            this.m_buttons = new System.Collections.Generic.List<ViewportProjectorButton>();
            // Create the five buttons of one 'ButtonGroup'
            this.m_mainViewport = viewport;
            // The pixels-per-unit at creation is the reference for later rescaling.
            // OnCameraChanged divides it by the current value, so the scale starts at 1 and grows
            // as the viewport shows fewer pixels per unit.
            this.m_initialPixelsPerUnit = m_mainViewport.PixelsPerUnit;

            var moveGeometry = Application.Current.FindResource("GeometryMoveOperation") as System.Windows.Media.Geometry;
            var scaleGeometry = Application.Current.FindResource("GeometryScaleOperation") as System.Windows.Media.Geometry;
            var rotateGeometry = Application.Current.FindResource("GeometryRotateOperation") as System.Windows.Media.Geometry;
            var skewGeometry = Application.Current.FindResource("GeometrySkewOperation") as System.Windows.Media.Geometry;
            var exitGeometry = Application.Current.FindResource("GeometryExit") as System.Windows.Media.Geometry;
            var blueButtonStyle = Application.Current.FindResource("LittleBlueButton") as System.Windows.Style;
            var redButtonStyle = Application.Current.FindResource("LittleRedButton") as System.Windows.Style;

            // Converts the fixed 40-pixel button width into viewport units. For example, at 4
            // pixels per unit each button is 10 units wide.
            this.m_wButtonLength = BUTTON_LENGTH_PIXELS / viewport.PixelsPerUnit;

            // Buttons are laid out to the left of the group origin, at -5, -4, -3, -2 and -1
            // button widths. The last button's right edge therefore touches the origin, which
            // SnapToCamera uses as its anchor.
            Point3D buttonPosition = new Point3D(-m_wButtonLength * 5, 0, 0);
            m_buttons.Add(
                new ViewportProjectorButton(
                    moveGeometry,
                    new RoutedEventHandler(InputController.Instance.MoveButton_Click),
                    new MouseButtonEventHandler(InputController.Instance.MoveButton_DoubleClick),
                    buttonPosition,
                    m_mainViewport,
                    blueButtonStyle,
                    ProjectorDriver.Tool.MOVE,
                    m_wButtonLength,
                    projectorDriver));

            buttonPosition = new Point3D(-m_wButtonLength * 4, 0, 0);
            m_buttons.Add(
                new ViewportProjectorButton(
                    scaleGeometry,
                    new RoutedEventHandler(InputController.Instance.ScaleButton_Click),
                    new MouseButtonEventHandler(InputController.Instance.ScaleButton_DoubleClick),
                    buttonPosition,
                    m_mainViewport,
                    blueButtonStyle,
                    ProjectorDriver.Tool.SCALE,
                    m_wButtonLength,
                    projectorDriver));

            buttonPosition = new Point3D(-m_wButtonLength * 3, 0, 0);
            m_buttons.Add(
                new ViewportProjectorButton(
                    rotateGeometry,
                    new RoutedEventHandler(InputController.Instance.RotateButton_Click),
                    new MouseButtonEventHandler(InputController.Instance.RotateButton_DoubleClick),
                    buttonPosition,
                    m_mainViewport,
                    blueButtonStyle,
                    ProjectorDriver.Tool.ROTATE,
                    m_wButtonLength,
                    projectorDriver));

            buttonPosition = new Point3D(-m_wButtonLength * 2, 0, 0);
            m_buttons.Add(
                new ViewportProjectorButton(
                    skewGeometry,
                    new RoutedEventHandler(InputController.Instance.VertexModificationButton_Click),
                    new MouseButtonEventHandler(InputController.Instance.VertexModificationButton_DoubleClick),
                    buttonPosition,
                    m_mainViewport,
                    blueButtonStyle,
                    ProjectorDriver.Tool.PERSPECTIVE,
                    m_wButtonLength,
                    projectorDriver));

            // The remove button has no double-click handler and carries Tool.NONE, so it is the
            // only button that does not select a tool.
            buttonPosition = new Point3D(-m_wButtonLength, 0, 0);
            m_buttons.Add(
                new ViewportProjectorButton(
                    exitGeometry,
                    new RoutedEventHandler(InputController.Instance.RemoveButton_Click),
                    null,
                    buttonPosition,
                    m_mainViewport,
                    redButtonStyle,
                    ProjectorDriver.Tool.NONE,
                    m_wButtonLength,
                    projectorDriver));            

        }

        /// <summary>
        /// Show the buttons, if hidden. Do nothing, if already showing
        /// </summary>
        public void Show()
        {
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].Show();
            }
        }

        /// <summary>
        /// Unshow the buttons, if showing. Do nothing, if already hidden
        /// </summary>
        public void Unshow()
        {
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].Unshow();
            }
        }

        /// <summary>
        /// Rescale the UI when the camera zooms or moves.
        /// </summary>
        public void OnCameraChanged(Point3D cameraPosition, double cameraWidth, double aspectRatio)
        {
            // Counter-scales the group so the buttons keep a constant pixel size. If the zoom
            // doubles the pixels per unit, scaleValue becomes 0.5.
            double scaleValue = m_initialPixelsPerUnit / m_mainViewport.PixelsPerUnit;
            this.m_scaleTransform.ScaleX = scaleValue;
            this.m_scaleTransform.ScaleY = scaleValue;

            for (int i = 0; i < m_buttons.Count; ++i)
            {
                // The buttons are updated before snapping, so the clamp below works against the
                // new scale.
                m_buttons[i].OnCameraChanged(cameraPosition, cameraWidth, aspectRatio);
            }

            //CALCULATE && SNAP
            //the camera within camerawidth/2 in X and camerawidth/aspectratio/2 in Y will not show the 'ButtonGroup'
            // it is necessery to clamp the position variable in this rectangle
            double cameraHeight = cameraWidth / aspectRatio;
            // The camera rectangle is built from its centre and its size. The height is derived
            // from the width and the aspect ratio, so an aspect ratio of 2 and a width of 200 give
            // a height of 100.
            double cameraLeftMargin = cameraPosition.X - cameraWidth * 0.5;
            double cameraBottomMargin = cameraPosition.Y - cameraHeight * 0.5;
            Rect2D camera = new Rect2D(cameraLeftMargin, cameraBottomMargin, cameraWidth, cameraHeight);
            SnapToCamera(camera);
        }

        /// <summary>
        /// Translate the buttons by a 3D vector. X and Y are in pixels, Z is in [0, 2^128]
        /// </summary>
        /// <param name="offset">Translation vector</param>
        public void Translate(Vector3D offset)
        {
            // Translate sets an absolute offset, while Move adds to the current one. Both forward
            // the same vector to every button, so the group offset and each button's own offset
            // have to stay in step.
            this.m_translateTransform.OffsetX = offset.X;
            this.m_translateTransform.OffsetY = offset.Y;
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].Translate(offset);
            }
        }

        /// <summary>
        /// Move the buttons by a 3D vector. X and Y are in pixels, Z is in [0, 2^128]
        /// </summary>
        /// <param name="offset">Translation vector</param>
        public void Move(Vector3D offset)
        {
            // SnapToCamera and ClampAndMove depend on this running total to know where the group
            // currently is.
            this.m_translateTransform.OffsetX += offset.X;
            this.m_translateTransform.OffsetY += offset.Y;
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].Move(offset);
            }
        }

        /// <summary>
        /// Change the Z position of the buttons
        /// </summary>
        /// <param name="z">Z positon must be in [0, 2^128]</param>
        public void ChangeZ(double z)
        {
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                m_buttons[i].ChangeZ(z);
            }
        }

        /// <summary>
        /// Clamp the position of the buttons to the screen camera
        /// </summary>
        /// <param name="camera">Coordinates of the camera</param>
        public void SnapToCamera(Rect2D camera)
        {
            //Transform the translation into a point
            double pivotX = -m_buttons.Count * m_wButtonLength * m_scaleTransform.ScaleX + m_translateTransform.OffsetX;
            // The pivot is the far corner of the group: left by the scaled width of all the
            // buttons and up by one scaled button height. Clamping it keeps the leftmost button
            // inside the camera.
            double pivotY = +m_wButtonLength * m_scaleTransform.ScaleY + m_translateTransform.OffsetY;
            Point pivotPoint = new Point(pivotX, pivotY);

            // Clamp pivotPoint, then move
            ClampAndMove(camera, pivotPoint);

            //Repeat with button point
            double buttonX = m_translateTransform.OffsetX;
            // The origin is clamped after the pivot. If the group is wider than the camera, this
            // second clamp wins, and the right end stays visible.
            double buttonY = m_translateTransform.OffsetY;
            Point buttonPoint = new Point(buttonX, buttonY);
            
            // Clamp buttonPoint, then move
            ClampAndMove(camera, buttonPoint);            
        }

        /// <summary>
        /// Helper method to avoid code repetition
        /// </summary>
        /// <param name="camera">Coordinates of the camera</param>
        /// <param name="pivot">Viewport coordinates of the center of the UI</param>
        private void ClampAndMove(Rect2D camera, Point pivot)
        {
            Point clampedPivot = camera.Clamp(pivot);
            // The correction is applied as a relative Move, so both the group offset and every
            // button shift by the same amount.
            Vector delta = clampedPivot - pivot;
            this.Move(new Vector3D(delta.X, delta.Y, 0.0));
        }
        #endregion
    }
}
