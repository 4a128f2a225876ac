#region
using Solrovio.Data;
using Solrovio.Helper;
using Solrovio.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;

using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;

using Environment = System.Environment;
using NLog;
#endregion

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Class ViewModelPreviewTab.
    /// </summary>
    /// <seealso cref="ViewModelController" />
    public class ViewModelPreviewTab : ViewModelController
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The grace period
        /// </summary>
        private const double GRACE_PERIOD = 119500;
        /// <summary>
        /// The local bin preview dialog
        /// </summary>
        private const string PATH_TO_LOCAL_BIN = "";
        /// <summary>
        /// The path to temp
        /// </summary>
        private const string PATH_TO_TEMP = "\\Ixdalin\\Video Stitcher\\preview";
        /// <summary>
        /// The scene image filename
        /// </summary>
        private const string SCENE_IMAGE_FILENAME = "scene.xml";
        /// <summary>
        /// The support folder
        /// </summary>
        private const string SUPPORT_FOLDER = "\\Ixdalin\\Video Stitcher\\data\\Support";

        /// <summary>
        /// The serialized dm
        /// </summary>
        private SerializedDataManager m_serializedDM;

        /// <summary>
        /// The locator
        /// </summary>
        private ViewModelLocator m_locator;

        /// <summary>
        /// Gets or sets the open configurator.
        /// </summary>
        /// <value>The open configurator.</value>
        public RelayCommand OpenConfigurator { get; set; }
        /// <summary>
        /// Gets or sets the open preview.
        /// </summary>
        /// <value>The open preview.</value>
        public RelayCommand OpenPreview { get; set; } 
        /// <summary>
        /// Gets or sets the create support package.
        /// </summary>
        /// <value>The create support package.</value>
        public RelayCommand CreateSupportPackage { get; set; }
		/// <summary>
		/// The  video manager list
		/// </summary>
        private List<Solrovio.Model.Projector> m_videoManagerList= new List<Solrovio.Model.Projector>();
        /// <summary>
        /// The  scene cameras list
        /// </summary>
        private List<Solrovio.Model.Projector> m_sceneCamerasList=new List<Solrovio.Model.Projector>();
        /// <summary>
        /// The timer
        /// </summary>
        private System.Timers.Timer m_timer = new System.Timers.Timer();
        private string m_lastPackage = "";
        /// <summary>
        /// Gets or sets the last package.
        /// </summary>
        /// <value>The last package.</value>
        public string LastPackage
        {
            get
            {
                return m_lastPackage;
            }
            set
            {
                m_lastPackage = value;
                RaisePropertyChanged("LastPackage", true);
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModelPreviewTab"/> class.
		/// </summary>
        public ViewModelPreviewTab()
        {
            OpenPreview = new RelayCommand(() => openPreview());
            CreateSupportPackage = new RelayCommand(() => createSupportPackage());
            OpenConfigurator = new RelayCommand(() => openConfigurator());
            m_serializedDM = new SerializedDataManager("CONTROLLER_DUAL");
            m_serializedDM.ActivePreviewScene();
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            // One-shot timer: it fires once per preview, and openPreview restarts it.
            m_timer.AutoReset = false;
            m_timer.Interval = GRACE_PERIOD;
            // Elapsed is raised on a thread-pool thread, not the UI thread.
            m_timer.Elapsed += Preview_Elapsed;
        }
        /// <summary>
        /// Previews the elapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        private void Preview_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Checks whether the preview process is still running when the timer fires; a preview
            // closed earlier shows no warning.
            if (!FileManager.Instance.ActivePreview.HasExited)
            {
                // The warning window is WPF UI, so it is marshalled to the dispatcher thread
                // rather than opened from the timer thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.m_locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", "PREVIEW_EXPIRED", "GeometryIconRisk", null);
                }));
            }
        }
        /// <summary>
        /// Prepares the folders.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="isSupport">if set to <c>true</c> [is support].</param>
        public void prepareFolders(string root, bool isSupport)
        {
            // A fresh root gets its subfolders created; an existing root only has the files
            // directly inside Images (and Support) removed, while subdirectories and files at the
            // root stay.
            if (!Directory.Exists(root))
            {
                Directory.CreateDirectory(root);
                Directory.CreateDirectory(root + "/Images/");
                if (isSupport)
                {
                    Directory.CreateDirectory(root + "/Support/");
                }
            }
            else
            {
                // Throws if the root exists but has no Images subfolder.
                string[] filesOnImages = Directory.GetFiles(root + "/Images/");
                foreach (string file in filesOnImages)
                {
                    File.Delete(file);
                }
                if (isSupport)
                {
                    string[] filesOnSupport = Directory.GetFiles(root + "/Support/");
                    foreach (string file in filesOnSupport)
                    {
                        File.Delete(file);
                    }
                }
            }
        }

		/// <summary>
		/// Copies the scene settings.
		/// </summary>
        private void copySceneSettings()
        {
            LensFrameModel Scene = m_locator.Main.Scene;

            m_serializedDM.BVSModel.ptzDeviceManager = Scene.ptzDeviceManager;
            m_serializedDM.BVSModel.engine = Scene.engine;
            m_serializedDM.BVSModel.sceneManager = Scene.sceneManager;
        }
        /// <summary>
        /// Opens the preview.
        /// </summary>
        public void openPreview()
        {
            string SceneImageFilePath = SceneInfo.GetPreviewPath() + "\\" + SCENE_IMAGE_FILENAME;

            // The scene is serialized to disk before the preview starts, so the preview opens on
            // the current state.
            SerializedDataCollector.CollecDataAndSave(m_locator, m_serializedDM, SceneImageFilePath);

            FileManager.Instance.OpenPreview();
            // Stop before Start restarts the full grace period when a preview is opened again
            // before the timer fires.
            m_timer.Stop();
            m_timer.Start();
        }
        /// <summary>
        /// Creates the support package.
        /// </summary>
        public void createSupportPackage()
        {
            // Tick count makes the temp folder and package name unique per call, e.g. preview_637…
            // for the folder.
            string timeStampPostFix = DateTime.Now.Ticks.ToString();
            // PATH_TO_TEMP starts with a backslash, so this is rooted at the current drive.
            string storePath = PATH_TO_TEMP + "_" + timeStampPostFix + "/";

            prepareFolders(storePath, true);

            m_serializedDM.saveVMSImages(storePath, m_locator.CurrentLayoutTab.AddedCameras);
            // The scene's image cameras read the images saved just above into storePath's Images.
            saveImageVMS(storePath + "Images/", m_locator.CurrentLayoutTab.CamerasToStitchList);
            copySceneSettings();
            m_serializedDM.SaveAndChecksumScene(storePath + SCENE_IMAGE_FILENAME, m_locator.AppConfigTab.IsSphericalActive);
            
            // A new locator shares the same container, so its Main is the same MainViewModel as
            // m_locator.Main.
            ViewModelLocator locator = new ViewModelLocator();

            locator.Main.saveSupport(storePath);

            var userFolder =Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!System.IO.Directory.Exists(userFolder + SUPPORT_FOLDER))
            {
                System.IO.Directory.CreateDirectory(userFolder + SUPPORT_FOLDER);
            }

            try
            {
                // The package goes inside the Support folder under the common application data
                // folder, e.g. Support\637…VideoStitchingSupport.pac.
                ZipFile.CreateFromDirectory(storePath, userFolder + SUPPORT_FOLDER + "\\" + timeStampPostFix + "VideoStitchingSupport.pac");
            
            // LastPackage is set and the temp folder removed only when zipping succeeds; on
            // failure LastPackage shows the error and the temp folder stays.
            LastPackage = userFolder + SUPPORT_FOLDER + "\\" + timeStampPostFix + "VideoStitchingSupport.pac";
                deleteDirectoriesAndFilesRecursively(storePath);
            
        }
            catch (Exception e)
           {
                logger.Debug("ViewModelPreviewTab::createSupportPackage::GeneralException::" + e.Message);
                LastPackage = e.Message;
            } 
        }

		/// <summary>
		/// Deletes the directories and files recursively.
		/// </summary>
		/// <param name="pathToRemove">The path to remove.</param>
        public void deleteDirectoriesAndFilesRecursively(string pathToRemove)
        {
            // stackDirectories returns parents below their children, so popping empties the
            // deepest folders first and Directory.Delete always meets an empty directory.
            Stack<string> dirStack = stackDirectories(pathToRemove);

            while (dirStack.Count > 0)
            {
                string currentDir = dirStack.Pop();

                string[] surfaceFiles = Directory.GetFiles(currentDir);
 
                foreach (string currentSurface in surfaceFiles)
                {
                    File.Delete(currentSurface);
                }

                // Non-recursive delete; it works only because every subfolder was popped and
                // deleted earlier.
                Directory.Delete(currentDir);
            }
        }

        //Deletes temporal directory used to stored images and scene before creating a packet
        //Temporal directoruy is used because of vms
        /// <summary>
        /// Deletes the temporal folder.
        /// </summary>
        public void deleteTemporalFolder()
        {
            logger.Info("Deleting temporary files");
            // Only the bare PATH_TO_TEMP folder is checked; timestamped folders made by
            // createSupportPackage carry a suffix and are not matched.
            if (System.IO.Directory.Exists(PATH_TO_TEMP))
            {
                deleteDirectoriesAndFilesRecursively(PATH_TO_TEMP);
            }
        }

		/// <summary>
		/// Stacks the directories.
		/// </summary>
		/// <param name="root">The root.</param>
		/// <returns>Stack&lt;System.String&gt;.</returns>
        public Stack<string> stackDirectories(string root)
        {
            Stack<string> dirs = new Stack<string>();
            Queue<string> q = new Queue<string>();

            q.Enqueue(root);

            while (q.Count > 0)
            {
                string path = q.Dequeue();
                // Breadth-first order pushes each parent before its children, so the stack pops
                // children first.
                dirs.Push(path);


                string[] folders = Directory.GetDirectories(path);

                foreach (string subfolder in folders)
                {
                    q.Enqueue(subfolder);
                }
            }

            return dirs;
        }
        /// <summary>
        /// Opens the configurator.
        /// </summary>
        public void openConfigurator()
        {
            // Both credentials must be non-empty; a null value passes this check because it
            // compares unequal to "".
            if (m_locator.ViewModelSystemTab.ServerUsername != "" && m_locator.ViewModelSystemTab.ServerPassword != "")
            {
                string pathScene = "";

                // A dirty scene first routes through the save-scene window; the flag asks that
                // window to open the configurator after saving.
                if (FileManager.Instance.IsDirty)
                {
                    m_locator.Main.WindowManager.SaveSceneInstance.HasToOpenConfigurator = true;
                    m_locator.Main.WindowManager.ShowSaveSceneWindow = true;
                }
                else
                {
                    pathScene = new ViewModelLocator().Main.LastSaveScene;

                    // The flag is raised only for the duration of the configurator launch and
                    // cleared right after.
                    m_locator.Main.WindowManager.SaveSceneInstance.HasToOpenConfigurator = true;

                    m_locator.Main.UpdateStitcherParams(pathScene);

                    FileManager.Instance.OpenConfigurator();

                    m_locator.Main.WindowManager.SaveSceneInstance.HasToOpenConfigurator = false;

                    m_locator.Main.WindowManager.OpenCustomWindowWithPath("NOTIFICATION", "CONFIGURATION_ACTIVATED", "GeometryIconCheckMark", null);
                }
            }
            else
            {
                m_locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", "SERVER_CREDENTIALS_EMPTY", "GeometryIconRisk", null);
            }
        }
        /// <summary>
        /// Saves the image VMS.
        /// </summary>
        /// <param name="imageFolder">The image folder.</param>
        /// <param name="camerasToStitch">The cameras to stitch.</param>
        public void saveImageVMS(string imageFolder, List<IxdalinCamera> camerasToStitch)
        {
            m_serializedDM.SaveImageVMSData(imageFolder, camerasToStitch);

            List<IxdalinCamera> addedCams = m_locator.CurrentLayoutTab.AddedCameras;

            var locator = new ViewModelLocator();
            // The layout mode decides which subclass the current tab is; the casts below assume it
            // matches IsSphericalActive.
            if (!locator.AppConfigTab.IsSphericalActive)
            {
                Dictionary<string, ItemInfo> addedCamerasInfo = ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).getAddedCamerasInfo();
                BoundingBox bBox = ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).getCamerasBoundingBox();
                List<PridaDex.View.CameraSetupTab.ViewportTagItem> tags = new List<PridaDex.View.CameraSetupTab.ViewportTagItem>(((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).Viewport.Scene.GetTags());
                m_serializedDM.populatePlanarSceneToStichData(imageFolder, addedCamerasInfo, bBox, tags, addedCams);
            }
            else
            {
                List<string> uuids = ((ViewModelSphericalLinkingTab)m_locator.CurrentLayoutTab).GetAddedCamerasUUID();
                m_serializedDM.populateSphericalSceneToStichData(imageFolder, uuids, addedCams); 
            }
        }
    }
}
