using System;
using System.Collections.Generic;
using System.Linq;
using PridaDex.View.HelpersViews;
using Solrovio.Model;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Layout tab of the spherical mode (SphericalLinkingTab): the cameras ticked in the list are linked to
    /// the stitch, and the stitcher places them on the sphere; there are no projectors to place or tags.
    /// </summary>
    public class ViewModelSphericalLinkingTab : ViewModelLayoutTab
    {
        private string m_selectedItem = "";

        public override string SelectedItem
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                m_selectedItem = value;
                RaisePropertyChanged("SelectedItem", false);
                UpdateCamStack();
            }
        }

        /// <summary>
        /// The cameras to stitch that are ticked in the list.
        /// </summary>
        public override List<IxdalinCamera> AddedCameras
        {
            get { return CheckedCameras; }
            set
            {
            }
        }

        public List<string> GetAddedCamerasUUID()
        {
            return (from lcsc in m_camStack.Children.OfType<LabelCheckStackControl>()
                    where lcsc.isChecked()
                    select lcsc.ID).ToList();
        }

        public void Update()
        {
            UpdateCamStack();
            NotifyChange();
        }

        /// <summary>
        /// Ticks the cameras the scene links.
        /// </summary>
        public override void LoadProjectors(ProjectorManager projectorManager)
        {
            foreach (var projector in projectorManager.projectors)
            {
                foreach (var lcsc in m_camStack.Children.OfType<LabelCheckStackControl>())
                {
                    if (lcsc.ID == projector.projection.cameraMediaId)
                    {
                        lcsc.check();
                    }
                }
            }
            NotifyChange();
        }

        #region Listeners to UI

        public override void OnListChecked(string ID, Boolean hasToAddCamera)
        {
            base.OnListChecked(ID, hasToAddCamera);
            if (hasToAddCamera)
            {
                IsDirty = true;
            }
        }

        public override void OnListMouseLeftButtonUp(string ID)
        {
            SelectedItem = ID;
        }

        /// <summary>
        /// The removal was confirmed (by unticking or Delete): the camera is unticked, so it is no
        /// longer linked.
        /// </summary>
        public override void OnRemovedCamera()
        {
            UncheckCam(MarkedToRemoveProjectorID);
            MarkedToRemoveProjectorID = "";
            IsDirty = true;
            NotifyChange();
        }

        #endregion
    }
}
