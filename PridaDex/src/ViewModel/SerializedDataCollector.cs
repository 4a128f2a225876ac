/*
 * Gathers the current project state from the view models reachable through a ViewModelLocator and
 * hands it to a SerializedDataManager. System settings, including the PTZ device, go first,
 * followed by credentials and camera data. Scene data is then staged in planar or spherical form,
 * and SaveAndChecksumScene is called last with the file name and the spherical flag.
 */
#region NameSpaces
using System.Collections.Generic;
using Solrovio.Helper;
using Solrovio.Model;
using PridaDex.View.CameraSetupTab;
using System.Windows.Controls;
#endregion

namespace PridaDex.ViewModel
{
    public static class SerializedDataCollector
    {
        public static void CollecDataAndSave(ViewModelLocator locator, SerializedDataManager sdm, string fileName)
        {
            // The ONVIF address passed here is the OnvifIP entry at the selected IP interface
            // index.
            sdm.SaveSystemData(locator.ViewModelSystemTab.SelectedNetworkInterface,
                locator.ViewModelSystemTab.OnvifName,
                locator.ViewModelSystemTab.OnvifIP[locator.ViewModelSystemTab.SelectedIPNetworkInterface],
                locator.ViewModelSystemTab.OnvifPort,
                locator.ViewModelSystemTab.Width,
                locator.ViewModelSystemTab.Height,
                locator.ViewModelSystemTab.GOPSize,
                locator.ViewModelSystemTab.RTSPPort,
                locator.ViewModelSystemTab.Bitrate,
                locator.ViewModelSystemTab.PtzDeviceViewModel.PTZDevice);
            sdm.SaveDefaultCredentials();
            sdm.SaveServerCrendetials();
            sdm.SaveCamData(locator.CurrentLayoutTab.CamerasToStitchList);
            // Runs before SaveAndChecksumScene so the staged scene data is in place when that call
            // runs.
            PopulateSceneToStichData(locator,sdm);
            sdm.SaveAndChecksumScene(fileName,locator.AppConfigTab.IsSphericalActive);
        }


        /// <summary>
        /// Stages either planar or spherical scene data. The mode comes from a new ViewModelLocator
        /// rather than the one passed in, and CurrentLayoutTab is cast to that mode's tab type, so
        /// a tab of the other type throws InvalidCastException.
        /// </summary>
        private static void PopulateSceneToStichData(ViewModelLocator locator, SerializedDataManager sdm)
        {
            List<IxdalinCamera> cameras= locator.CurrentLayoutTab.AddedCameras;
            
            ViewModelLocator loc = new ViewModelLocator();
            if (!loc.AppConfigTab.IsSphericalActive)
            {
                Dictionary<string, ItemInfo> viewportInfo = ((ViewModelCameraSetupTab)locator.CurrentLayoutTab).getAddedCamerasInfo();
                BoundingBox bb = ((ViewModelCameraSetupTab)locator.CurrentLayoutTab).getCamerasBoundingBox();
                // Copies the viewport's tags into a new list before handing them over.
                List<ViewportTagItem> tagList = new List<ViewportTagItem>(((ViewModelCameraSetupTab)locator.CurrentLayoutTab).Viewport.Scene.GetTags());
                sdm.populatePlanarSceneToStichData("", viewportInfo, bb, tagList, cameras);
            }
            else
            {
                List<string> camerasUUIDList = ((ViewModelSphericalLinkingTab)locator.CurrentLayoutTab).GetAddedCamerasUUID();
                sdm.populateSphericalSceneToStichData("", camerasUUIDList, cameras);
            }

            
            
        }
    }
}
