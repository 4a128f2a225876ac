/*
 * Keeps a PTZ device's pan/tilt and zoom speeds in step with two Slow/Medium/Fast choices shown in
 * the UI. Each choice is an index from 0 to 2 into the localized PTZSpeeds labels. Setting either
 * index turns both indices into concrete speeds, writes them to the device, marks the open file
 * dirty and raises a change notification. There are two speed tables: the pivot values when
 * spherical mode is active and the travel values otherwise, and the mode is read again on every
 * lookup. InitializeSpeeds attaches the device and snaps its current speeds to the nearest
 * presets, and it must run before the setters can reach the device.
 */
using System.Collections.Generic;
using Solrovio.Data;
using Solrovio.Model;
using PridaDex.View;
using NLog;
using System;
using System.Linq;
namespace PridaDex.ViewModel
{
    public class PTZDeviceViewModel : ViewModelController
    {
        /// <summary>
        /// Pivot presets, used while spherical mode is active; each group lists slow, medium
        /// (default) and fast.
        /// </summary>
        private const float m_pivotSlowPanTiltSpeed     = 12.5f;
        private const float m_pivotDefaultPanTiltSpeed  = 20f;
        private const float m_pivotFastPanTiltSpeed     = 65f;

        private const float m_pivotSlowZoomSpeed        = 5f;
        private const float m_pivotDefaultZoomSpeed     = 15f;
        private const float m_pivotFastZoomSpeed        = 35f;

        /// <summary>
        /// Travel presets, used while spherical mode is off.
        /// </summary>
        private const float m_travelSlowPanTiltSpeed    = 5f;
        private const float m_travelDefaultPanTiltSpeed = 12.5f;
        private const float m_travelFastPanTiltSpeed    = 25f;

        private const float m_travelSlowZoomSpeed       = 5f;
        private const float m_travelDefaultZoomSpeed    = 15f;
        private const float m_travelFastZoomSpeed       = 35f;
        /// <summary>
        /// Localized labels in preset order. The selected indices index this list and the
        /// Slow/Medium/Fast lookup, so the list must keep three entries in that order.
        /// </summary>
        private List<string> m_ptzSpeeds = new List<string>();
        /// <summary>
        /// Preset indices: 0 is slow, 1 is medium and 2 is fast.
        /// </summary>
        private int m_selectedPanTiltSpeed;
        private int m_selectedZoomSpeed;
        private PTZDeviceFactory m_ptzDevice;

        public PTZDeviceFactory PTZDevice { get => m_ptzDevice; set => m_ptzDevice = value; }
        public List<string> PTZSpeeds 
        { 
            get
            {
                return m_ptzSpeeds;
            }
            set
            {
                m_ptzSpeeds = value;
                FileManager.Instance.IsDirty = true;
                RaisePropertyChanged("PTZSpeeds", false);
            }
        }
        public int SelectedPanTiltSpeed
        { 
            get 
            {
                return m_selectedPanTiltSpeed;
            }
            set
            {
                // The field is stored first so SetPTZDeviceSpeedValues reads the new index. An
                // index outside the list throws there, after the field is stored and before the
                // file is marked dirty.
                m_selectedPanTiltSpeed = value;
                SetPTZDeviceSpeedValues();
                FileManager.Instance.IsDirty = true;
                RaisePropertyChanged("SelectedPanTiltSpeed", true);
            }
        }
        public int SelectedZoomSpeed
        {
            get
            {
                return m_selectedZoomSpeed;
            }
            set
            {
                // Same steps as the pan/tilt setter; either setter rewrites all three device
                // speeds.
                m_selectedZoomSpeed = value;
                SetPTZDeviceSpeedValues();
                FileManager.Instance.IsDirty = true;
                RaisePropertyChanged("SelectedZoomSpeed",true);
            }
        }

        /// <summary>
        /// Builds a new ViewModelLocator on each call to read the spherical flag, so every lookup
        /// uses the mode active at that moment.
        /// </summary>
        private bool IsSpherical() {
            ViewModelLocator locator = new ViewModelLocator();
            return locator.AppConfigTab.IsSphericalActive;
            }
        /// <summary>
        /// Maps m_selectedPanTiltSpeed to a speed from the pivot or travel table, and the index
        /// alone decides the result, not the argument. For example, index 2 gives 65 with spherical
        /// mode on and 25 with it off.
        /// </summary>
        private float GetPanTiltSpeed(string pan){
            bool isSpherical = IsSpherical();
            // This starting value is always replaced by one of the switch branches below.
            float ret = (isSpherical) ? m_pivotDefaultPanTiltSpeed : m_pivotSlowPanTiltSpeed;
            // The index picks the preset by its English label, as PTZSpeeds holds the entries in
            // the UI language. An index that matches neither case gets the default speed.
            string type = new[] { "Slow", "Medium", "Fast" }[m_selectedPanTiltSpeed];
            if(isSpherical){
                switch(type){
                    case "Slow": ret = m_pivotSlowPanTiltSpeed;break;
                    case "Fast": ret = m_pivotFastPanTiltSpeed;break;
                    default:ret = m_pivotDefaultPanTiltSpeed;break;
                }
            }else{
                switch(type){
                    case "Slow": ret = m_travelSlowPanTiltSpeed;break;
                    case "Fast": ret = m_travelFastPanTiltSpeed;break;
                    default:ret = m_travelDefaultPanTiltSpeed;break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Zoom counterpart of GetPanTiltSpeed, driven by m_selectedZoomSpeed. Both zoom tables
        /// hold 5, 15 and 35, so the mode does not change the result here.
        /// </summary>
        private float GetZoomSpeed(string zoom){
            bool isSpherical = IsSpherical();
            float ret = (isSpherical) ? m_pivotDefaultZoomSpeed : m_pivotSlowZoomSpeed;
            string type = new[] { "Slow", "Medium", "Fast" }[m_selectedZoomSpeed];
            if(isSpherical){
                switch(type){
                    case "Slow": ret = m_pivotSlowZoomSpeed;break;
                    case "Fast": ret = m_pivotFastZoomSpeed;break;
                    default:ret = m_pivotDefaultZoomSpeed;break;
                }
            }else{
                switch(type){
                    case "Slow": ret = m_travelSlowZoomSpeed;break;
                    case "Fast": ret = m_travelFastZoomSpeed;break;
                    default:ret = m_travelDefaultZoomSpeed;break;
                }
            }   
            return ret;
        }

        private void SetPTZDeviceSpeedValues(){         
            // Reading PTZSpeeds at both indices also requires each index to lie inside the
            // three-entry list, or the lookup throws.
            SetPTZSpeedsFromPresets( PTZSpeeds[m_selectedPanTiltSpeed], PTZSpeeds[m_selectedZoomSpeed]);
        }
        /// <summary>
        /// The pan/tilt speed feeds both positionSpeed and rotationSpeed. With no device attached
        /// nothing is written and only a debug line is logged.
        /// </summary>
        private void SetPTZSpeedsFromPresets(string pan, string zoom)
        {
            if(m_ptzDevice != null && m_ptzDevice.ptzdevice != null){
                m_ptzDevice.ptzdevice.positionSpeed = GetPanTiltSpeed(pan);
                m_ptzDevice.ptzdevice.rotationSpeed = GetPanTiltSpeed(pan);
                m_ptzDevice.ptzdevice.zoomSpeed = GetZoomSpeed(zoom);
            }else{
                logger.Debug("Ptz device is null, should never be");
            }
        }
        /// <summary>
        /// Returns the three pan/tilt presets for the current mode in index order, so a position in
        /// this array is also a preset index.
        /// </summary>
        private float[] GetAllPTValues(){
                float[] ret = new float[3];
                if(IsSpherical()){
                    ret[0]=m_pivotSlowPanTiltSpeed;
                    ret[1]=m_pivotDefaultPanTiltSpeed;
                    ret[2]=m_pivotFastPanTiltSpeed;
                }else{
                    ret[0]=m_travelSlowPanTiltSpeed;
                    ret[1]=m_travelDefaultPanTiltSpeed;
                    ret[2]=m_travelFastPanTiltSpeed;
                }
                return ret;
        }
        private float[] GetZoomValues(){
                float[] ret = new float[3];
                if(IsSpherical()){
                    ret[0]=m_pivotSlowZoomSpeed;
                    ret[1]=m_pivotDefaultZoomSpeed;
                    ret[2]=m_pivotFastZoomSpeed;
                }else{
                    ret[0]=m_travelSlowZoomSpeed;
                    ret[1]=m_travelDefaultZoomSpeed;
                    ret[2]=m_travelFastZoomSpeed;
                }
                return ret;
        }
        /// <summary>
        /// Stores the device and selects the preset nearest to each of its current speeds. For
        /// example, in spherical mode a positionSpeed of 30 gives distances 17.5, 10 and 35, so
        /// index 1 is chosen. A tie keeps the earlier preset because OrderBy is stable. ptzDevice
        /// and its ptzdevice must be non-null here.
        /// </summary>
        public void InitializeSpeeds(PTZDeviceFactory ptzDevice){
            m_ptzDevice = ptzDevice;
            float[] panTiltArray = GetAllPTValues();
            int idx_pt = Array.IndexOf(panTiltArray, panTiltArray.OrderBy(x => Math.Abs(m_ptzDevice.ptzdevice.positionSpeed - x)).First());
            float[] zoomArray = GetZoomValues();
            int idx_zoom = Array.IndexOf(zoomArray, zoomArray.OrderBy(x => Math.Abs(m_ptzDevice.ptzdevice.zoomSpeed - x)).First());
            // Both indices are computed before either setter runs, because the first setter
            // rewrites every device speed, zoomSpeed included, from the stored indices.
            SelectedPanTiltSpeed = idx_pt;
            SelectedZoomSpeed = idx_zoom;

        }
        
        /// <summary>
        /// Both speeds default to Medium by setting the fields directly, so construction neither
        /// touches a device nor marks the file dirty.
        /// </summary>
        public PTZDeviceViewModel()
        {
            m_ptzSpeeds.Add(ResXDictionary.GetTextCurrentLanguage("SLOW"));
            m_ptzSpeeds.Add(ResXDictionary.GetTextCurrentLanguage("MEDIUM"));
            m_ptzSpeeds.Add(ResXDictionary.GetTextCurrentLanguage("FAST"));
            
            m_selectedPanTiltSpeed = 1;
            m_selectedZoomSpeed = 1;
        }
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
