/*
 * Keeps a panel of LabelCheckStackControl rows in step with the cameras tab's CamerasToStitch
 * collection. It hands row, state and UUID events to virtual hooks and to protected delegates that
 * subclasses fill. Init must run first: it swaps in the caller's panel, builds one row per camera
 * and then subscribes to the collection. Events are acted on only while this instance is the
 * locator's CurrentLayoutTab. A pending removal lives in MarkedToRemoveProjectorID: OnListChecked
 * sets it, and CheckMarkedCam or DefaultValues reset it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using PridaDex.View.HelpersViews;
using Solrovio.Model;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Layout tab base: keeps the camera list panel (one LabelCheckStackControl per camera to
    /// stitch) in step with the cameras tab and hands the panel's events to the mode's view model.
    /// Unticking a camera asks RemoveCameraWindow's confirmation before OnRemovedCamera runs.
    /// </summary>
    public class ViewModelLayoutTab : ViewModelController
    {
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();

        public delegate void CameraAddedCallback(IxdalinCamera camera);
        public delegate void ProjectorRemovedCallback(string id);

        protected StackPanel m_camStack = new StackPanel();
        /// <summary>
        /// Null unless a subclass assigns it. AddCamToStack calls it for each row it builds,
        /// including the rows from Init's first fill.
        /// </summary>
        protected CameraAddedCallback m_listenerToNewCameraAdded;
        /// <summary>
        /// Filled through AddListenerToNewUUID with +=, so several handlers chain.
        /// </summary>
        protected IxdalinCamera.UuidChange m_listenerToNewUUID;
        /// <summary>
        /// Called with a removed row's ID, which is the camera's UUID at the moment of removal.
        /// </summary>
        protected ProjectorRemovedCallback m_listenerToProjectorRemoved;

        public RelayCommand OpenHelp { get; set; }
        public RelayCommand OpenConfigurator { get; set; }

        /// <summary>
        /// Set by OnListChecked when a row is unticked. CheckMarkedCam and DefaultValues reset it.
        /// </summary>
        public string MarkedToRemoveProjectorID { get; set; }

        public ViewModelLayoutTab()
        {
            MarkedToRemoveProjectorID = "";
            // Both lambdas look up the locator when they run, not when they are built.
            OpenHelp = new RelayCommand(() => Locator.Main.WindowManager.OpenCustomWindowWithPath("HELP", "SEE_DOCU", "GeometryIconCheckMark", null));
            OpenConfigurator = new RelayCommand(() => Locator.PreviewTab.openConfigurator());
        }

        private static ViewModelLocator Locator
        {
            // Looked up on every access from the application's resources under the key Locator.
            get { return (ViewModelLocator)Application.Current.FindResource("Locator"); }
        }

        public ObservableCollection<IxdalinCameraDataGridItem> CamerasToStitch
        {
            // Holds no list of its own. It reads through to the cameras tab, so both tabs share
            // one collection.
            get { return Locator.CamerasTab.CamerasToStitch; }
        }

        public List<IxdalinCamera> CamerasToStitchList
        {
            // Builds a new list on each read, so changes to that list never reach CamerasToStitch.
            get { return CamerasToStitch.Select(item => item.IxdalinCamera).ToList(); }
        }

        public bool IsThereCamerasSelected
        {
            // Reads the tick state from the panel rows. NotifyChange is what raises it, because no
            // binding sees the ticks change.
            get { return m_camStack.Children.OfType<LabelCheckStackControl>().Any(lcsc => lcsc.isChecked()); }
        }

        public virtual string SelectedItem { get; set; }

        /// <summary>
        /// The base returns a new empty list on each read and ignores sets.
        /// </summary>
        public virtual List<IxdalinCamera> AddedCameras
        {
            get { return new List<IxdalinCamera>(); }
            set { }
        }

        /// <summary>
        /// Fills camStack with the cameras to stitch and follows later changes of that list.
        /// </summary>
        public void Init(StackPanel camStack)
        {
            // Replaces the panel from the field initializer, so any call before Init works on a
            // panel that is not on screen.
            m_camStack = camStack;
            m_camStack.Children.Clear();
            foreach (var item in CamerasToStitch)
            {
                AddCamToStack(item.IxdalinCamera);
            }
            // Subscribed after the first fill, so the cameras already in the list are not added
            // twice.
            CamerasToStitch.CollectionChanged += OnCamerasToStitchChanged;
            UpdateCamStack();
        }

        private void OnCamerasToStitchChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A replaced layout tab stays subscribed; only the current one owns the panel.
            if (Locator.CurrentLayoutTab != this)
                return;

            // A Reset gives no OldItems. The panel is therefore emptied directly, and the
            // removed-projector listener is not called for those rows.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                m_camStack.Children.Clear();
            }
            if (e.OldItems != null)
            {
                foreach (IxdalinCameraDataGridItem item in e.OldItems)
                {
                    // Rows are matched by camera object rather than by ID, because the UUID can
                    // change after the row is built.
                    var lcsc = m_camStack.Children.OfType<LabelCheckStackControl>().FirstOrDefault(l => l.Camera == item.IxdalinCamera);
                    if (lcsc != null)
                    {
                        m_camStack.Children.Remove(lcsc);
                        if (m_listenerToProjectorRemoved != null)
                            m_listenerToProjectorRemoved(lcsc.ID);
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (IxdalinCameraDataGridItem item in e.NewItems)
                {
                    AddCamToStack(item.IxdalinCamera);
                }
            }
            // Re-applies the bold mark to any new rows and refreshes IsThereCamerasSelected, since
            // a removed row may have been ticked.
            UpdateCamStack();
            NotifyChange();
        }

        private void AddCamToStack(IxdalinCamera camera)
        {
            // Each new row starts unticked.
            m_camStack.Children.Add(new LabelCheckStackControl(camera));
            // States are kept under the IP-based id, which stays the same when connecting gives
            // the camera its stream UUID, so a projector placed before that still gets its image.
            camera.AddStatePropertyListener(() =>
            {
                // The check runs when the event fires, so a tab that has since been replaced stays
                // silent.
                if (Locator.CurrentLayoutTab == this)
                    OnStateChanged(camera.UUIDFromIP, camera);
            });
            // The new UUID comes from the connect timer's thread; its handlers touch the view.
            camera.ListenerToNewUUID += (oldUuid, newUuid) => Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Both the check and the read of m_listenerToNewUUID happen on the UI thread when
                // the action runs, so handlers added after the row was built still run.
                if (Locator.CurrentLayoutTab == this && m_listenerToNewUUID != null)
                    m_listenerToNewUUID(oldUuid, newUuid);
            }));
            if (m_listenerToNewCameraAdded != null)
                m_listenerToNewCameraAdded(camera);
        }

        public void AddListenerToNewUUID(IxdalinCamera.UuidChange fun)
        {
            m_listenerToNewUUID += fun;
        }

        /// <summary>
        /// Marks the selected camera's entry in the panel.
        /// </summary>
        public void UpdateCamStack()
        {
            foreach (var lcsc in m_camStack.Children.OfType<LabelCheckStackControl>())
            {
                // When SelectedItem matches no row's ID, every row is shown in normal weight.
                lcsc.IsSelected = (lcsc.ID == SelectedItem);
            }
        }

        public List<IxdalinCamera> CheckedCameras
        {
            get
            {
                // Joins rows to CamerasToStitch by UUID. A camera is listed only if its row is
                // ticked, and the list follows the panel's row order.
                List<IxdalinCamera> camerasAdded = (from lcsc in m_camStack.Children.OfType<LabelCheckStackControl>()
                                                  from camera in CamerasToStitch
                                                  where lcsc.ID == camera.UUID && lcsc.isChecked()
                                                  select camera.IxdalinCamera).ToList();
                if (camerasAdded == null)
                    camerasAdded = new List<IxdalinCamera>();

                return camerasAdded;
            }

            private set
            {

            }
        }

        /// <summary>
        /// Changes only the tick. No Click event fires, so OnListChecked is not called and
        /// IsThereCamerasSelected is not raised.
        /// </summary>
        public void UncheckCam(string id)
        {
            foreach (var stack in m_camStack.Children.OfType<LabelCheckStackControl>())
            {
                if (stack.ID == id)
                {
                    stack.uncheck();
                }
            }
        }

        /// <summary>
        /// Ticks again the entry whose removal was cancelled.
        /// </summary>
        public void CheckMarkedCam()
        {
            // Matches the UUID stored when the row was unticked, so no row matches if the camera's
            // UUID has changed since then.
            foreach (var lcsc in m_camStack.Children.OfType<LabelCheckStackControl>())
            {
                if (lcsc.ID == MarkedToRemoveProjectorID)
                    lcsc.check();
            }
            MarkedToRemoveProjectorID = "";
            NotifyChange();
        }

        public void NotifyChange()
        {
            // Passes false because a change in ticks does not set the scene's dirty flag.
            RaisePropertyChanged("IsThereCamerasSelected", false);
        }

        public virtual void LoadProjectors(ProjectorManager projectorManager)
        {
        }

        /// <summary>
        /// Unticks every row without calling OnListChecked for any of them, clears the pending
        /// removal and always reports true.
        /// </summary>
        public virtual bool DefaultValues()
        {
            foreach (var lcsc in m_camStack.Children.OfType<LabelCheckStackControl>())
            {
                lcsc.uncheck();
            }
            MarkedToRemoveProjectorID = "";
            NotifyChange();
            return true;
        }

        public virtual void ChangeMode(bool showTagsMenu)
        {
        }

        #region Listeners to UI
        /// <summary>
        /// A ticked camera is added by the mode's view model; an unticked one is marked and the
        /// removal confirmed first.
        /// </summary>
        public virtual void OnListChecked(string ID, Boolean hasToAddCamera)
        {
            // The base does nothing more on a tick.
            if (!hasToAddCamera)
            {
                MarkedToRemoveProjectorID = ID;
                // Only sets a window flag and returns at once. The user has already unticked the
                // row at this point.
                Locator.Main.WindowManager.ShowRemoveCamera = true;
            }
            NotifyChange();
        }

        /// <summary>
        /// Empty in the base. It is called when a row's name is clicked.
        /// </summary>
        public virtual void OnListMouseLeftButtonUp(string ID)
        {
        }

        public virtual void OnRemovedCamera()
        {
        }

        /// <summary>
        /// Called with the camera's IP-based id, not the row's ID.
        /// </summary>
        public virtual void OnStateChanged(string id, IxdalinCamera camera)
        {
        }
        #endregion
    }
}
