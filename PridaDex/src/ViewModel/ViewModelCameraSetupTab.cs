/*
 * Drives the camera layout tab by mirroring the stitching cameras into projectors of a 3D
 * DesignerViewport. It keeps the side list of check controls, the selection and the camera and tag
 * counters in step with that scene. Init must run before any call that touches m_viewport, because
 * the viewport is only set there. Check and click events from the list arrive through base-class
 * overrides and lead to AddCamera, selectCamera or OnRemoveProjector. Camera events push new
 * frames or state changes onto the matching projector, and each scene change is followed by
 * RaisePropertyChanged on the counters so bound views re-read them.
 */
using PridaDex.View;
using PridaDex.View.CameraSetupTab;
using PridaDex.View.HelpersViews;
using Solrovio.Helper;
using Solrovio.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace PridaDex.ViewModel
{
    public class ViewModelCameraSetupTab : ViewModelLayoutTab
    {
        ViewModelLocator m_locator;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stopped and set to a 10 second auto-reset interval in Init, with OnTimerElapsed as its
        /// handler.
        /// </summary>
        private System.Timers.Timer m_timer = new System.Timers.Timer();
        private DesignerViewport m_viewport;

        public RelayCommand AddTag { get; set; }
        private bool m_isThereTagOut = false;

        /// <summary>
        /// Last state seen per camera id, so OnStateChanged can tell a real transition from a first
        /// report; an id gets an entry on its first state change.
        /// </summary>
        private Dictionary<String, State> m_cameraStates = new Dictionary<string, State>();
        public DesignerViewport Viewport
        {
            get
            {
                return m_viewport;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Setting the selection also rebuilds the camera list panel through UpdateCamStack so the
        /// panel reflects the new item.
        /// </summary>
        public override string SelectedItem
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                m_selectedItem = value;
                RaisePropertyChanged("SelectedItem", true);
                UpdateCamStack();
            }
        }

        private string m_selectedItem = "";

        private List<string> m_selectedItems = new List<string>();

        public List<string> SelectedItems
        {
            get { return m_selectedItems; }
            set
            {
                m_selectedItems = value;
                RaisePropertyChanged("SelectedItems", false);
            }
        }

        /// <summary>
        /// Joins the UUIDs that have a projector in the viewport, hidden ones included, against
        /// CamerasToStitch. A projector id with no matching stitching camera is dropped, and an
        /// empty list is returned before Init.
        /// </summary>
        public override List<IxdalinCamera> AddedCameras
        {
            get
            {
                if (m_viewport != null)
                {
                    var keys = m_viewport.ProjectorsAdded.Keys;
                    return (from itemID in keys
                            from camera in CamerasToStitch
                            where itemID == camera.UUID
                            select camera.IxdalinCamera).ToList();
                }

                return new List<IxdalinCamera>();
            }
            set
            {
            }
        }

        /// <summary>
        /// Counts only visible projectors, so a camera hidden by hideCamera stays in
        /// ProjectorsAdded but drops out of this count; reads 0 until the viewport reports it is
        /// initialized.
        /// </summary>
        public int NumberOfCamerasAdded
        {
            get
            {
                if (m_viewport != null && m_viewport.ViewportInitialized)
                {
                    return m_viewport.ProjectorsAdded.Count(item => item.Value.IsVisible);
                }
                return 0;
            }
            private set
            {
            }
        }

        public int NumberOfTagsAdded
        {
            get
            {
                if (m_viewport != null && m_viewport.ViewportInitialized)
                {
                    return m_viewport.TagsAdded.Count;
                }
                return 0;
            }
            private set
            {
            }
        }

        public bool IsThereTagOut
        {
            get
            {
                return m_isThereTagOut;
            }
            set
            {
                m_isThereTagOut = value;
                RaisePropertyChanged("IsThereTagOut", true);
            }
        }

        /// <summary>
        /// Hooks the base-class listeners so that new cameras get an image handler, renamed UUIDs
        /// move the selection and removed projectors leave the scene. The locator is taken from the
        /// application resources, so an Application with a Locator resource must exist.
        /// </summary>
        public ViewModelCameraSetupTab()
        {
            AddTag = new RelayCommand(addTag);
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            // Subscribe to callbacks for updates.
            m_listenerToNewCameraAdded += AddListenerToOnNewImage;
            m_listenerToNewUUID += ChangeSelectedUUID;
            m_listenerToProjectorRemoved += OnRemoveProjector;
        }

        /// <summary>
        /// Passes the list panel to the base Init, stores the viewport that most other methods use,
        /// and configures the timer without starting it.
        /// </summary>
        public void Init(DesignerViewport viewport, StackPanel camStack)
        {
            base.Init(camStack);
            m_viewport = viewport;
            m_timer.Stop();
            m_timer.Interval = 10000;
            m_timer.Elapsed += OnTimerElapsed;
            m_timer.AutoReset = true;
        }

        /// <summary>
        /// Adds a projector for a stitching camera, or shows it again if the scene already has it.
        /// The camera image is passed only while the camera is Connected; otherwise the projector
        /// gets null. An id with no stitching camera changes nothing in the scene, but the counter
        /// is still refreshed.
        /// </summary>
        public void AddCamera(string id)
        {
            var cameraQueryResult = from item in CamerasToStitch
                                    where item.UUID == id
                                    select item.IxdalinCamera;

            if (cameraQueryResult.Any())
            {
                if (!m_viewport.Scene.IsProjectorAdded(id))
                {
                    var camera = cameraQueryResult.First();

                    if (camera.StateProperty == State.Connected)
                    {   
                        m_viewport.SceneController.AddProjector(id, camera.Image);
                    }
                    else
                    {
                        m_viewport.SceneController.AddProjector(id, null);
                    }
                }
                else
                {
                    m_viewport.SceneController.ShowProjector(id);
                }
            }

            RaisePropertyChanged("NumberOfCamerasAdded", true);
        }

        /// <summary>
        /// Hides rather than removes the projector, so AddCamera can later show it again and
        /// AddedCameras still lists it.
        /// </summary>
        public void hideCamera(string id)
        {
            m_viewport.SceneController.HideProjector(id);
            UpdateCamStack();
            RaisePropertyChanged("NumberOfCamerasAdded", true);
        }

        public Dictionary<string, ItemInfo> getAddedCamerasInfo()
        {
            return m_viewport.GetCamerasInfo();
        }

        public BoundingBox getCamerasBoundingBox()
        {
            return m_viewport.GetProjectorBounds();
        }

        /// <summary>
        /// Rebuilds the scene from saved projectors by matching each one on cameraMediaId to a
        /// stitching camera, which supplies its image and has its list entry ticked. When none
        /// matches, an existing list entry with that id is ticked, or an Unknown entry is created
        /// for it. The pose, aspect, tags and k1 distortion value are then loaded into the viewport
        /// under the same id.
        /// </summary>
        public override void LoadProjectors(ProjectorManager projectorManager)
        {
            foreach (var p in projectorManager.projectors)
            {
                Bitmap image = null;
                var i = 0;
                // The search below stops at the first match, and the image stays null unless that
                // camera is Connected.
                var uuidFound = false;
                string id = "";
                // Find camera with same CameraId...
                for (; !uuidFound && i < CamerasToStitch.Count; i++)
                {
                    id = CamerasToStitch[i].UUID;
                    if (id == p.projection.cameraMediaId)
                    {
                        uuidFound = true;
                        if (CamerasToStitch[i].StateProperty == State.Connected)
                        {   
                            image = CamerasToStitch[i].IxdalinCamera.Image;
                        }
                    }
                }

                if (uuidFound)
                {
                    foreach (var stack in m_camStack.Children.OfType<LabelCheckStackControl>())
                    {
                        if (stack.ID == id)
                        {
                            stack.check();
                        }
                    }
                }
                else
                {
                    //Check whether a similar processor exists in the layout panel or not. If not, create a new LCSC with "Unknown" name.
                    bool foundTracker = false;
                    foreach (var stack in m_camStack.Children.OfType<LabelCheckStackControl>())
                    {
                        if (stack.ID == p.projection.cameraMediaId)
                        {
                            foundTracker = true;
                            stack.check();
                        }
                    }
                    if (!foundTracker)
                    {
                        LabelCheckStackControl singleCameraLcsc = new LabelCheckStackControl(new IxdalinCamera() { Name = "Unknown", UUID = p.projection.cameraMediaId });
                        // If the Tag is not defined inside this stitching camera, add an entry in the list for it.
                        m_camStack.Children.Add(singleCameraLcsc);
                        singleCameraLcsc.check();
                        // Resize the camera list panel once you add a camera inside of the layout.
                        UpdateCamStack();
                    }
                }

                var position = p.Position;
                var look = p.LookAtDir;
                var upDir = p.UpDir;
                // The cast requires the distortion manager to be a KPARAMS; any other type throws
                // InvalidCastException.
                var k1 = ((KPARAMS)p.projection.distortionManagerFactory.distortionmanager).k1;
            
                m_viewport.LoadItem(p.projection.cameraMediaId, image, position, look, upDir, p.aspect, p.projection.Tags, k1);
            }

            RaisePropertyChanged("NumberOfCamerasAdded", true);
            RaisePropertyChanged("NumberOfTagsAdded", true);
        }

        /// <summary>
        /// Runs for each newly added camera so its later frames reach OnNewImage.
        /// </summary>
        private void AddListenerToOnNewImage(IxdalinCamera camera)
        {
            camera.ListenerToNewImage += OnNewImage;
        }

        /// <summary>
        /// Frames from a camera that is not Connected are ignored, and the projector keeps its
        /// current image.
        /// </summary>
        private void OnNewImage(IxdalinCamera camera)
        {
            if (camera.StateProperty == State.Connected)
            {
                m_viewport.SceneController.ChangeImageOnProjector(camera.UUID, camera.Image);
            }
        }

        /// <summary>
        /// Resets base state first, then clears the viewport, and refreshes both counters so bound
        /// views show the empty scene.
        /// </summary>
        public override bool DefaultValues()
        {
            var retval = base.DefaultValues();
            m_viewport.Reset();
            RaisePropertyChanged("NumberOfCamerasAdded", true);
            RaisePropertyChanged("NumberOfTagsAdded", true);
            return retval;
        }

        /// <summary>
        /// Ignores ids already selected, so the list holds no duplicates and no change notification
        /// is raised for them.
        /// </summary>
        public void addSelectedItem(string id)
        {
            if (!m_selectedItems.Contains(id))
            {
                m_selectedItems.Add(id);
                RaisePropertyChanged("SelectedItems", false);
                UpdateCamStack();
            }
        }

        public void removeSelectedItem(string id)
        {
            if (m_selectedItems.Contains(id))
            {
                m_selectedItems.Remove(id);
                RaisePropertyChanged("SelectedItems", false);
                UpdateCamStack();
            }
        }

        public void clearSelectedItems()
        {
            m_selectedItems.Clear();
            RaisePropertyChanged("SelectedItems", false);
            UpdateCamStack();
        }

        /// <summary>
        /// Adds an unnamed tag while the scene controller allows more, otherwise shows the
        /// MAX_TAG_REACHED warning; the tag counter is refreshed in both cases.
        /// </summary>
        public void addTag()
        {
            logger.Info("Start addTag");
            if (m_viewport.SceneController.CanAddTag())
            {
                m_viewport.SceneController.AddTag("");
            }
            else
            {
                m_locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", "MAX_TAG_REACHED", "GeometryIconRisk", null);
            }
            RaisePropertyChanged("NumberOfTagsAdded", true);
            logger.Info("End addTag");
        }

        /// <summary>
        /// Adds 400 tags named "0" to "399" on the z = 0 plane at random integer x and y from -40
        /// to 39. It skips the CanAddTag limit check that addTag uses.
        /// </summary>
        public void TestTags()
        {
            var r = new Random();
            for (int i = 0; i < 400; i++)
            {
                int x = r.Next(-40, 40);
                int y = r.Next(-40, 40);
                var p = new Vector3D(x, y, 0);
                m_viewport.SceneController.AddTag(i + "", p);
            }
            RaisePropertyChanged("NumberOfTagsAdded", true);
        }

        /// <summary>
        /// Tag links to items are re-checked only when the controller reports that the mode
        /// actually changed and the new mode shows the tags menu.
        /// </summary>
        public override void ChangeMode(bool showTagsMenu)
        {
            var modeChanged = m_viewport.SceneController.ChangeMode(showTagsMenu);
            if (modeChanged)
            {
                if (showTagsMenu)
                {
                    m_viewport.SceneController.CheckRelatedTagsToItems();
                }
            }
        }

        private void OnTimerElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        private void reloadCamImages()
        {
        }

        /// <summary>
        /// Clears the current projector selection before selecting ID.
        /// </summary>
        public void selectCamera(string ID)
        {
            m_viewport.SceneController.UnselectProjector();
            m_viewport.SceneController.SelectProjector(ID);
        }

        /// <summary>
        /// Keeps the selection on a camera whose UUID changed; any other selection is left alone.
        /// </summary>
        public void ChangeSelectedUUID(string oldUUID, string newUUID)
        {
            if (SelectedItem == oldUUID)
                SelectedItem = newUUID;
        }

        /// <summary>
        /// Removes the projector outright, unlike hideCamera, then refreshes both counters.
        /// </summary>
        public void OnRemoveProjector(string UUID)
        {
            Viewport.SceneController.RemoveProjector(UUID);
            RaisePropertyChanged("NumberOfCamerasAdded", true);
            RaisePropertyChanged("NumberOfTagsAdded", true);
        }
        public void UpdateCounters()
        {
            RaisePropertyChanged("NumberOfCamerasAdded", true);
            RaisePropertyChanged("NumberOfTagsAdded", true);
        }

        #region Listeners to UI


        /// <summary>
        /// The base class handles the check first, and only a check, not an uncheck, adds the
        /// camera here.
        /// </summary>
        public override void OnListChecked(string ID, Boolean hasToAddCamera)
        {
            base.OnListChecked(ID, hasToAddCamera);
            if (hasToAddCamera)
                AddCamera(ID);
        }

        public override void OnListMouseLeftButtonUp(string ID)
        {
            selectCamera(ID);
        }

        /// <summary>
        /// Removes the projector whose id the base class stored in MarkedToRemoveProjectorID.
        /// </summary>
        public override void OnRemovedCamera()
        {
            OnRemoveProjector(MarkedToRemoveProjectorID);
        }

        /// <summary>
        /// Pushes a new image to the projector only when a camera crosses between Connected and one
        /// of the states Disconnected, Connecting or Incompatible. For example, Connecting then
        /// Connected sets the camera image, and Connected then Disconnected sets null. Disconnected
        /// then Connecting changes nothing, and the first report for an id only records the state.
        /// </summary>
        public override void OnStateChanged(string id, IxdalinCamera camera)
        {
            var changeImage = false;
            if (m_cameraStates.ContainsKey(id))
            {
                switch(m_cameraStates[id])
                {
                    case State.Disconnected:
                    case State.Connecting:
                    case State.Incompatible:
                        {
                            changeImage = camera.StateProperty != State.Incompatible
                                       && camera.StateProperty != State.Disconnected
                                       && camera.StateProperty != State.Connecting;
                            break;
                        }
                    case State.Connected:
                        {
                            changeImage = camera.StateProperty != State.Connected;
                            break;
                        }
                }
            }

            m_cameraStates[id] = camera.StateProperty;

            // The image is chosen here, but the scene update runs later on the UI thread through
            // the dispatcher; with no Application, the state is still recorded but nothing is
            // drawn.
            if (changeImage && Application.Current != null)
            {
                Bitmap image = null;
                if(m_cameraStates[id] == State.Connected)
                {
                    image = camera.Image;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_viewport.SceneController.ChangeImageOnProjector(camera.UUID, image);
                }), null);
            }
        }

        #endregion
    }
}
