/*
 * Routes mouse, keyboard, scroll-bar and button events from the camera setup view to the camera,
 * projector and tag drivers and the scene controller. Mouse positions are read relative to the
 * viewport. For the camera and projector drivers they are divided by its actual size; in tag mode
 * they are divided by its pixels-per-unit value. Right-button drags go to the camera driver.
 * Left-button drags go to the projector or tag driver, depending on whether the tags menu is
 * shown. Arrow-key nudges hide the selected projector's border, and a one-shot timer or the key
 * release puts it back. init must supply the drivers before any handler runs.
 */
using PridaDex.ViewModel;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using Forms = System.Windows.Forms;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// Single shared instance whose handlers hold press and position state between events, so a
    /// drag's down, move and up calls must all reach this same object.
    /// </summary>
    public class InputController
    {
        /// <summary>
        /// Delay in milliseconds, as used by System.Timers.Timer.Interval, between the last
        /// arrow-key nudge and the projector border being redrawn.
        /// </summary>
        public const int INTERVAL_TIME = 500;

        /// <summary>
        /// Created when the type is first used, so the private constructor runs then and needs
        /// Application.Current and its "Locator" resource to exist at that moment.
        /// </summary>
        private static InputController m_instance = new InputController();
        public static InputController Instance
        {
            get
            {
                return InputController.m_instance;
            }
            private set
            {
                InputController.m_instance = value;
            }
        }

        /// <summary>
        /// One-shot debounce timer: each nudge restarts it, and it fires only after INTERVAL_TIME
        /// passes with no further nudge.
        /// </summary>
        private Timer m_timer = new Timer();

        /// <summary>
        /// All of these are null until init is called; every handler except the button-confirmation
        /// ones dereferences at least one of them.
        /// </summary>
        private DesignerViewport m_mainViewport;
        private CameraDriver m_mainCameraDriver;
        private ProjectorDriver m_projectorDriver;
        private TagDriver m_tagDriver;
        private ZoomBox m_zoomBox;
        private SceneController m_sceneController;

        #region Mouse events.
        /// <summary>
        /// Null right after a press, then holds the previous position during moves and release, so
        /// consumers can tell a fresh press from a drag step.
        /// </summary>
        private Point? m_rightMouseLastPoint = null;
        public Point? RightMouseLastPoint
        {
            get
            {
                if (m_rightMouseLastPoint != null)
                    return ((Point)m_rightMouseLastPoint);
                return null;
            }
            private set
            {
                m_rightMouseLastPoint = value;
            }
        }
        private Point? m_leftMouseLastPoint = null;
        public Point? LeftMouseLastPoint
        {
            get
            {
                if (m_leftMouseLastPoint != null)
                    return ((Point)m_leftMouseLastPoint);
                return null;
            }
            private set
            {
                m_leftMouseLastPoint = value;
            }
        }

        /// <summary>
        /// Starts at (0,0) rather than null, so a move that arrives before any press records (0,0)
        /// as its last point.
        /// </summary>
        private Point? m_rightMouseCurrentPoint = new Point();
        public Point? RightMouseCurrentPoint
        {
            get
            {
                if (m_rightMouseCurrentPoint != null)
                    return ((Point)m_rightMouseCurrentPoint);
                return null;
            }
            private set
            {
                m_rightMouseCurrentPoint = value;
            }
        }
        private Point? m_leftMouseCurrentPoint = new Point();
        public Point? LeftMouseCurrentPoint
        {
            get
            {
                if (m_leftMouseCurrentPoint != null)
                    return ((Point)m_leftMouseCurrentPoint);
                return null;
            }
            private set
            {
                m_leftMouseCurrentPoint = value;
            }
        }

        /// <summary>
        /// View-model locator taken from application resources, used for the main window, the
        /// window manager and the current tab.
        /// </summary>
        private ViewModelLocator m_locator;

        /// <summary>
        /// Set on press and cleared on release; while it is true the other button's press and move
        /// handling, and the mouse wheel, are ignored.
        /// </summary>
        private bool b_leftMousePressed = false;
        public bool LeftMousePressed
        {
            get
            {
                return b_leftMousePressed;
            }
            private set
            {
                b_leftMousePressed = value;
            }
        }
        private bool b_rightMousePressed = false;
        public bool RightMousePressed
        {
            get
            {
                return b_rightMousePressed;
            }
            private set
            {
                b_rightMousePressed = value;
            }
        }
        #endregion Mouse events.

        #region Constructor.
        /// <summary>
        /// FindResource throws if "Locator" is missing, which here would surface as a
        /// type-initialization failure of InputController.
        /// </summary>
        private InputController()
        {
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            // AutoReset is false, so each Start yields exactly one Elapsed call.
            m_timer.Stop();
            m_timer.Interval = INTERVAL_TIME;
            m_timer.Elapsed += OnTimerElapsed;
            m_timer.AutoReset = false;
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the border update is posted to the UI
        /// dispatcher; the selection is checked at that later moment, not when the key was pressed.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (m_projectorDriver.IsThereAProjectorSelected())
                {
                    m_sceneController.AddBorder(m_projectorDriver.GetSelected());
                }
            }));
        }

        /// <summary>
        /// Stop then Start restarts the full 500 ms countdown. For example, three nudges 200 ms
        /// apart redraw the border once, 500 ms after the third.
        /// </summary>
        private void ResetTimer()
        {
            m_timer.Stop();
            m_timer.Start();
        }

        /// <summary>
        /// Must be called once before any input handler runs. Calling it again replaces all six
        /// references, and later events go to the new objects.
        /// </summary>
        public void init(DesignerViewport viewport, CameraDriver mainCameraDriver,
                            ProjectorDriver projectorDriver, SceneController sceneController,
                            ZoomBox zoomBox, TagDriver tagDriver)
        {
            m_mainViewport = viewport;
            m_mainCameraDriver = mainCameraDriver;
            m_projectorDriver = projectorDriver;
            m_sceneController = sceneController;
            m_zoomBox = zoomBox;
            m_tagDriver = tagDriver;
        }
        #endregion Constructor.

        #region Mouse Events.
        /// <summary>
        /// Right and left presses exclude each other. If both buttons are down on the first press,
        /// the right branch runs first and sets RightMousePressed, so the left branch is skipped.
        /// </summary>
        public void MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed && false == LeftMousePressed)
            {
                RightMousePressed = true;
                RightMouseLastPoint = null;
                RightMouseCurrentPoint = e.GetPosition(m_mainViewport);

                // Normalizes to the viewport size. For example, (400, 300) in an 800×600 viewport
                // becomes (0.5, 0.5).
                double resizedXActual = ((Point)RightMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)RightMouseCurrentPoint).Y / m_mainViewport.ActualHeight;

                m_mainCameraDriver.OnRightMouseDown(new Point(resizedXActual, resizedYActual));
            }
            if (e.LeftButton == MouseButtonState.Pressed && false == RightMousePressed)
            {
                LeftMousePressed = true;
                LeftMouseLastPoint = null;
                LeftMouseCurrentPoint = e.GetPosition(m_mainViewport);

                double resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.ActualHeight;


                // The tag-mode flag is read anew on every event, not fixed at press time, so a
                // drag's press and release can reach different drivers if the flag changes in
                // between.
                if (new ViewModelLocator().Main.ShowTagsMenu == false)
                {
                    // The hit test gets raw viewport pixels and the event source; it runs before
                    // the driver's press handling so that handling can act on what was hit.
                    m_sceneController.ProjectorsHitTest((Point)LeftMouseCurrentPoint, e.Source);
                    m_projectorDriver.OnLeftMouseDown(new Point(resizedXActual, resizedYActual));
                }
                else
                {
                    // Tag coordinates are in scene units, not viewport fractions. For example,
                    // with 100 pixels per unit, (400, 300) becomes (4, 3).
                    resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.PixelsPerUnit;
                    resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.PixelsPerUnit;

                    m_sceneController.TagsHitTest((Point)LeftMouseCurrentPoint, e.Source);
                    m_tagDriver.OnLeftMouseDown(new Point(resizedXActual, resizedYActual));
                }
            }
        }
        /// <summary>
        /// A move with a button held sets that button's pressed flag even if no press was seen
        /// here, which also blocks the other button until release.
        /// </summary>
        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed && false == LeftMousePressed)
            {
                RightMousePressed = true;
                // Reads the field directly to shift the current point into the last point before
                // overwriting it with the new position.
                RightMouseLastPoint = m_rightMouseCurrentPoint;
                RightMouseCurrentPoint = e.GetPosition(m_mainViewport);

                double resizedXActual = ((Point)RightMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)RightMouseCurrentPoint).Y / m_mainViewport.ActualHeight;

                m_mainCameraDriver.OnRightMouseMove(new Point(resizedXActual, resizedYActual));
            }
            if (e.LeftButton == MouseButtonState.Pressed && false == RightMousePressed)
            {
                LeftMousePressed = true;
                LeftMouseLastPoint = m_leftMouseCurrentPoint;
                LeftMouseCurrentPoint = e.GetPosition(m_mainViewport);

                double resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.ActualHeight;

                // Unlike the press, a move does no hit test; it only forwards the new position to
                // the active driver.
                if (new ViewModelLocator().Main.ShowTagsMenu == false)
                {
                    m_projectorDriver.OnLeftMouseMove(new Point(resizedXActual, resizedYActual));
                }
                else
                {
                    resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.PixelsPerUnit;
                    resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.PixelsPerUnit;
                    m_tagDriver.OnLeftMouseMove(new Point(resizedXActual, resizedYActual));
                }

            }
        }

        /// <summary>
        /// Each branch runs only if this controller saw the button as pressed and it is now
        /// released, so a stray release does nothing.
        /// </summary>
        public void MouseUp(object sender, MouseButtonEventArgs e)
        {


            if (RightMousePressed && e.RightButton == MouseButtonState.Released)
            {
                RightMousePressed = false;
                RightMouseLastPoint = m_rightMouseCurrentPoint;
                RightMouseCurrentPoint = e.GetPosition(m_mainViewport);

                double resizedXActual = ((Point)RightMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)RightMouseCurrentPoint).Y / m_mainViewport.ActualHeight;

                m_mainCameraDriver.OnRightMouseUp(new Point(resizedXActual, resizedYActual));
            }
            if (LeftMousePressed && e.LeftButton == MouseButtonState.Released)
            {
                LeftMousePressed = false;
                LeftMouseLastPoint = m_leftMouseCurrentPoint;
                LeftMouseCurrentPoint = e.GetPosition(m_mainViewport);

                double resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.ActualWidth;
                double resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.ActualHeight;

                if (new ViewModelLocator().Main.ShowTagsMenu == false)
                {

                    m_projectorDriver.OnLeftMouseUp(new Point(resizedXActual, resizedYActual));
                }
                else
                {
                    resizedXActual = ((Point)LeftMouseCurrentPoint).X / m_mainViewport.PixelsPerUnit;
                    resizedYActual = ((Point)LeftMouseCurrentPoint).Y / m_mainViewport.PixelsPerUnit;
                    m_tagDriver.OnLeftMouseUp(new Point(resizedXActual, resizedYActual));
                    // After a tag is released, the scene re-checks which tags relate to which
                    // items.
                    m_sceneController.CheckRelatedTagsToItems();
                }

            }
        }

        /// <summary>
        /// Wheel zoom is ignored during any drag. The position is normalized the same way as
        /// right-button events, and the raw wheel delta is passed on unchanged.
        /// </summary>
        public void MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (RightMousePressed) return;
            if (LeftMousePressed) return;
            Point canvasMousePosition = e.GetPosition(m_mainViewport);
            canvasMousePosition.X /= m_mainViewport.ActualWidth;
            canvasMousePosition.Y /= m_mainViewport.ActualHeight;
            m_mainCameraDriver.OnMouseWheel(canvasMousePosition, e.Delta);
        }

        /// <summary>
        /// The zoom box is shown only while the pointer is over its group box.
        /// </summary>
        public void ZoomGroupBox_MouseEnter(object sender, MouseEventArgs e)
        {
            m_zoomBox.ChangeVisibility(Visibility.Visible);
        }
        public void ZoomGroupBox_MouseLeave(object sender, MouseEventArgs e)
        {
            m_zoomBox.ChangeVisibility(Visibility.Collapsed);
        }
        public void ZoomHorizontalScroll_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_zoomBox.scrollChanged(e.NewValue);
        }
        /// <summary>
        /// Scroll-bar values go straight to the camera driver without scaling.
        /// </summary>
        public void HScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_mainCameraDriver.OnHorizontalSlide(e.NewValue);
        }
        public void VScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_mainCameraDriver.OnVerticalSlide(e.NewValue);
        }

        /// <summary>
        /// Selecting a tool moves logical focus in the main window's focus scope onto the window
        /// itself, so the clicked button does not keep focus.
        /// </summary>
        public void MoveButton_Click(object sender, RoutedEventArgs e)
        {
            m_projectorDriver.ToolProperty = ProjectorDriver.Tool.MOVE;

            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(m_locator.Main.MainWindow), m_locator.Main.MainWindow);

            // Leaves the click unhandled so it keeps routing to other handlers.
            e.Handled = false;
        }

        /// <summary>
        /// Each tool button's double-click resets the projector property that the tool edits; here,
        /// the movement.
        /// </summary>
        public void MoveButton_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            m_projectorDriver.ResetMovement();
        }
        public void ScaleButton_Click(object sender, RoutedEventArgs e)
        {
            m_projectorDriver.ToolProperty = ProjectorDriver.Tool.SCALE;

            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(m_locator.Main.MainWindow), m_locator.Main.MainWindow);

            e.Handled = false;
        }
        public void ScaleButton_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            m_projectorDriver.ResetScale();
        }
        public void RotateButton_Click(object sender, RoutedEventArgs e)
        {
            m_projectorDriver.ToolProperty = ProjectorDriver.Tool.ROTATE;

            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(m_locator.Main.MainWindow), m_locator.Main.MainWindow);

            e.Handled = false;
        }
        public void RotateButton_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            m_projectorDriver.ResetRotate();
        }

        public void VertexModificationButton_Click(object sender, RoutedEventArgs e)
        {
            m_projectorDriver.ToolProperty = ProjectorDriver.Tool.PERSPECTIVE;

            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(m_locator.Main.MainWindow), m_locator.Main.MainWindow);

            e.Handled = false;
        }
        public void VertexModificationButton_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            m_projectorDriver.ResetSkewProjector();
        }

        /// <summary>
        /// Only marks the selected item and shows the confirmation; removal happens in
        /// RemoveButtonConfirmation_Click. The cast throws if the current layout tab is not a
        /// camera setup tab.
        /// </summary>
        public void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).MarkedToRemoveProjectorID = ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).SelectedItem;
            m_locator.Main.WindowManager.ShowRemoveCamera = true;
            FocusManager.SetFocusedElement(
                FocusManager.GetFocusScope(m_locator.Main.MainWindow), m_locator.Main.MainWindow);

            e.Handled = false;
        }
        /// <summary>
        /// Performs the removal on the current tab, then hides the confirmation.
        /// </summary>
        public void RemoveButtonConfirmation_Click(object sender, RoutedEventArgs e)
        {
            m_locator.CurrentLayoutTab.OnRemovedCamera();
            m_locator.Main.WindowManager.ShowRemoveCamera = false;
        }

        /// <summary>
        /// Counters are refreshed after the tag is removed, so they reflect the new count.
        /// </summary>
        public void RemoveTagButton_Click(object sender, RoutedEventArgs e)
        {
            m_sceneController.RemoveSelectedTag();
            ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).UpdateCounters();
        }

        /// <summary>
        /// Return ends editing by deselecting the tag; any other key resizes the selected tag to
        /// fit its text, and does nothing when no tag is selected.
        /// </summary>
        public void TagTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                m_tagDriver.OnTagDeselected();
            else if (m_tagDriver.GetSelected() != null)
                m_tagDriver.GetSelected().Resize();

            // to avoid hitting the shortcuts for arrow keys while typing text
            e.Handled = true;
        }

#region No Saving Button
        /// <summary>
        /// Lets the tab re-check its marked camera and hides the confirmation without removing
        /// anything.
        /// </summary>
        public void RemoveButtonCancelation_Click(object sender, RoutedEventArgs e)
        {
            m_locator.CurrentLayoutTab.CheckMarkedCam();
            ViewModelLocator locator = new ViewModelLocator();
            locator.Main.WindowManager.ShowRemoveCamera = false;
        }
#endregion No Saving Button

        /// <summary>
        /// Arrow keys nudge only when a projector is selected; the letter keys and PageUp/PageDown
        /// change the tool regardless of selection.
        /// </summary>
        public void KeyDown(object sender, KeyEventArgs e)
        {

            switch (e.Key)
            {
                case Key.PageDown:
                    {
                        m_projectorDriver.NextTool();
                        break;
                    }
                case Key.PageUp:
                    {
                        m_projectorDriver.PreviousTool();
                        break;
                    }
                case Key.Right:
                    {
                        if (m_projectorDriver.IsThereAProjectorSelected())
                        {
                            // Exact comparison: Shift alone gives a step of 10, while Shift with
                            // Ctrl or Alt fails the check and gives a step of 1.
                            if (Forms.Control.ModifierKeys == Forms.Keys.Shift)
                            {
                                m_projectorDriver.OnKeyDown(new Vector(10, 0));
                            }
                            else
                            {
                                m_projectorDriver.OnKeyDown(new Vector(1, 0));
                            }
                            // The border is hidden while nudging and restored either by the timer
                            // or by the matching KeyUp.
                            m_sceneController.RemoveBorder();
                            ResetTimer();
                        }
                        break;
                    }
                case Key.Left:
                    {
                        if (m_projectorDriver.IsThereAProjectorSelected())
                        {
                            if (Forms.Control.ModifierKeys == Forms.Keys.Shift)
                            {
                                m_projectorDriver.OnKeyDown(new Vector(-10, 0));
                            }
                            else
                            {
                                m_projectorDriver.OnKeyDown(new Vector(-1, 0));
                            }
                            m_sceneController.RemoveBorder();
                            ResetTimer();
                        }
                        break;
                    }
                case Key.Up:
                    {
                        if (m_projectorDriver.IsThereAProjectorSelected())
                        {
                            if (Forms.Control.ModifierKeys == Forms.Keys.Shift)
                            {
                                m_projectorDriver.OnKeyDown(new Vector(0, 10));
                            }
                            else
                            {
                                m_projectorDriver.OnKeyDown(new Vector(0, 1));
                            }
                            m_sceneController.RemoveBorder();
                            ResetTimer();
                        }
                        break;
                    }
                case Key.Down:
                    {
                        if (m_projectorDriver.IsThereAProjectorSelected())
                        {
                            if (Forms.Control.ModifierKeys == Forms.Keys.Shift)
                            {
                                // Up uses +y and Down uses −y, so the projector driver receives y
                                // increasing upward.
                                m_projectorDriver.OnKeyDown(new Vector(0, -10));
                            }
                            else
                            {
                                m_projectorDriver.OnKeyDown(new Vector(0, -1));
                            }
                            m_sceneController.RemoveBorder();
                            ResetTimer();
                        }
                        break;
                    }
                case Key.M:
                    {
                        m_projectorDriver.ToolProperty = ProjectorDriver.Tool.MOVE;
                        break;
                    }
                case Key.S:
                    {
                        m_projectorDriver.ToolProperty = ProjectorDriver.Tool.SCALE;
                        break;
                    }
                // T selects the perspective (vertex) tool, the same tool as
                // VertexModificationButton_Click.
                case Key.T:
                    {
                        m_projectorDriver.ToolProperty = ProjectorDriver.Tool.PERSPECTIVE;
                        break;
                    }
                case Key.R:
                    {
                        m_projectorDriver.ToolProperty = ProjectorDriver.Tool.ROTATE;
                        break;
                    }
                case Key.Add:
                case Key.OemPlus:
                    {
                        // Zoom keys are ignored while a tag is selected, so plus and minus typed
                        // into a tag do not zoom.
                        if (!m_tagDriver.IsSelected())
                            m_mainCameraDriver.NextZoom();
                        break;
                    }
                case Key.Subtract:
                case Key.OemMinus:
                    {
                        if (!m_tagDriver.IsSelected())
                            m_mainCameraDriver.PreviousZoom();
                        break;
                    }

            }
            // Left unhandled so the key event keeps routing after this handler.
            e.Handled = false;
        }

        /// <summary>
        /// Releasing an arrow key restores the border at once, without waiting for the timer; the
        /// timer's later call then adds the border again for the still-selected projector.
        /// </summary>
        public void KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    {
                        if (m_projectorDriver.IsThereAProjectorSelected())
                        {
                            m_sceneController.AddBorder(m_projectorDriver.GetSelected());
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Leaving the viewport ends the projector driver's current interaction; the pressed flags
        /// here are not changed.
        /// </summary>
        public void ViewportBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            m_projectorDriver.StopInteraction();
        }
        #endregion Mouse Events.
    }
}
