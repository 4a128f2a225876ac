/*
 * Drives the wizard's main window. It steps the user through a fixed tab order, opens the save,
 * load and message dialogs through the WindowManager, and saves, loads and resets the scene held
 * in a SerializedDataManager. SelectedTab is a position in m_tabOrder, and TypeSelectedTab is the
 * tab type. The TAGS step has no page of its own: it reuses the camera setup page at position 2,
 * with BufferedShowTagsMenu and HasToChangeCameraSetupLayout set. The constructor resolves the
 * shared ViewModelLocator from application resources, and init must then receive the MainWindow
 * before any tab move or dialog use, because those call into it. Loading reads scene.xml, sets
 * planar or spherical mode from its scene type, applies the scene and records its folder in
 * application settings so the next start can reopen it.
 */
using System.IO;
using System.IO.Ports;
using System.Windows;
using PridaDex.Model;
using PridaDex.View.CameraSetupTab;
using PridaDex.View.PreviewTab;
using Solrovio.Data;
using Solrovio.Helper;
using Solrovio.Model;
using PridaDex.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using System.Xml.Serialization;
using System;
using System.IO.Compression;
using PridaDex;


namespace PridaDex.ViewModel
{
    public class MainViewModel : ViewModelController
    {
        /// <summary>
        /// CONFIG is -1 and is absent from m_tabOrder, so it never has a position. NUMBER_OF_TABS
        /// (5) equals the length of m_tabOrder and bounds every search over it. The numeric values
        /// are not positions: CAMERA is 0 but sits at position 1.
        /// </summary>
        public enum TabType { CONFIG = -1, CAMERA = 0, CAMERA_SETUP = 1, SYSTEM = 2, TAGS = 3, PREVIEW = 4, NUMBER_OF_TABS = 5 };

        #region Constants

        /// <summary>
        /// Maps a position (the value of SelectedTab, 0 to 4) to a tab type. nextTab, prevTab,
        /// selectTab, changeTab and getTabOrder all search or index this array, so reordering it
        /// changes the step order and the meaning of the hard-coded position 2 used for the camera
        /// setup page.
        /// </summary>
        private TabType[] m_tabOrder =
        {
            TabType.SYSTEM, TabType.CAMERA, TabType.CAMERA_SETUP,
            TabType.TAGS, TabType.PREVIEW
        };

        #endregion

        #region Locals

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        private MainWindow m_mainWindow;
        private ViewModelLocator m_locator;

        private bool m_showConfig;

        private bool m_hasAlreadyBeenInit;

        /// <summary>
        /// Backing field of ShowTagsMenu; writing it directly skips the layout ChangeMode call and
        /// the change notification.
        /// </summary>
        public bool b_showTagsMenu;

        /// <summary>
        /// Set to true whenever a move enters TAGS, and by changeTab when a move leaves TAGS;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool m_hasToChangeCameraSetupLayout;

        // Buffered value for correct switching between CameraSetup and Tags mode
        // Save state ShowTagsMenu switching Tabs and retrieve it when back in CameraSetup
        private bool m_bufferedShowTagsMenu;

        /// <summary>
        /// Starts at SYSTEM, which matches position 0 and the IsMinTab = true set in the
        /// constructor.
        /// </summary>
        private TabType m_typeSelectedTab = TabType.SYSTEM;
        /// <summary>
        /// Position in m_tabOrder of the page shown; while in TAGS it holds 2, the camera setup
        /// page.
        /// </summary>
        private int m_selectedTab;
        private bool m_isMaxTab;
        private bool m_isMinTab;
        private string m_wizardVersion = "";

        // Copy of all stitcher data, to be saved in xml
        private SerializedDataManager m_serializedDM = new SerializedDataManager("CONTROLLER_DUAL");
        private WindowManager m_windowManager = new WindowManager();

        #endregion

        #region Properties

        public SerializedDataManager SerializedDataManagerProperty
        {
            get
            {
                return m_serializedDM;
            }
            set
            {
                m_serializedDM = value;
            }
        }

        public MainWindow MainWindow
        {
            get
            {
                return m_mainWindow;
            }
            set
            {
                m_mainWindow = value;
            }
        }

        public WindowManager WindowManager
        {
            get
            {
                return m_windowManager;
            }
            private set { }
        }

        public string LastSaveScene
        {
            get
            {
                return m_serializedDM.LastSaveScene;
            }
            set
            {
                m_serializedDM.LastSaveScene = value;
            }
        }

        public bool ShowConfig
        {
            get { return m_showConfig; }
            // Calls into the main window, so this must not be set before init has stored it.
            set
            {
                m_showConfig = value;
                RaisePropertyChanged("ShowConfig");
                if (m_showConfig)
                {
                    m_mainWindow.showSideMenu();
                }
                else
                {
                    m_mainWindow.hideSideMenu();
                }
            }
        }

        public bool HasAlreadyBeenInit
        {
            get
            {
                return m_hasAlreadyBeenInit;
            }
            set
            {
                m_hasAlreadyBeenInit = value;
                RaisePropertyChanged("HasAlreadyBeenInit");
            }
        }

        public bool HasToChangeCameraSetupLayout
        {
            get
            {
                return m_hasToChangeCameraSetupLayout;
            }
            set
            {
                m_hasToChangeCameraSetupLayout = value;
                RaisePropertyChanged("HasToChangeCameraSetupLayout");
            }
        }

        public bool BufferedShowTagsMenu
        {
            get { return m_bufferedShowTagsMenu; }
            set
            {
                m_bufferedShowTagsMenu = value;
                RaisePropertyChanged("BufferedShowTagsMenu");
            }
        }

        public bool ShowTagsMenu
        {
            get
            {
                return b_showTagsMenu;
            }
            // ChangeMode on the current layout tab runs before the notification, so it has already
            // run when any listener reacts to ShowTagsMenu.
            set
            {
                b_showTagsMenu = value;
                m_locator.CurrentLayoutTab.ChangeMode(b_showTagsMenu);
                RaisePropertyChanged("ShowTagsMenu");
            }
        }

        public bool IsSystemTabSelected
        {
            get
            {
                return TypeSelectedTab == TabType.SYSTEM;
            }
            private set { }
        }

        public TabType TypeSelectedTab
        {
            get { return m_typeSelectedTab; }
            set
            {
                m_typeSelectedTab = value;
                RaisePropertyChanged("TypeSelectedTab");
            }
        }

        public int SelectedTab
        {
            get
            {
                return m_selectedTab;
            }
            // A write made while the main window is mid-transition is dropped silently, with no
            // notification. Otherwise the position is stored, IsMaxTab and IsMinTab are re-raised
            // with their current values (callers set those themselves), and the window animates to
            // that page.
            set
            {
                if (!m_mainWindow.IsTransitioning)
                {
                    m_selectedTab = value;
                    RaisePropertyChanged("SelectedTab");
                    RaisePropertyChanged("IsMaxTab");
                    RaisePropertyChanged("IsMinTab");
                    m_mainWindow.transitionToTab(m_selectedTab);
                }
            }
        }

        public bool IsMaxTab
        {
            get
            {
                return m_isMaxTab;
            }
            set
            {
                m_isMaxTab = value;
                RaisePropertyChanged("IsMaxTab");
            }
        }

        public bool IsMinTab
        {
            get
            {
                return m_isMinTab;
            }
            set
            {
                m_isMinTab = value;
                RaisePropertyChanged("IsMinTab");
            }
        }

        public Solrovio.Model.LensFrameModel Scene
        {
            get { return m_serializedDM.BVSModel; }
            set { m_serializedDM.BVSModel = value; }
        }

        public string WizardVersion
        {
            get
            {
                return m_wizardVersion;
            }

            set
            {
                m_wizardVersion = value;
                RaisePropertyChanged("WizardVersion");
            }
        }

        /// <summary>
        /// Forwards to the page owned by the main window, so this and the two tab properties below
        /// need init to have run.
        /// </summary>
        public PridaDex.View.SphericalLinkingTab SphericalLinkingTabProperty
        {
            get
            {
                return m_mainWindow.SphericalLinkingTab;
            }

            private set { }
        }

        public CameraSetupTab CameraSetupTabProperty
        {
            get
            {
                return m_mainWindow.CameraSetupTab;
            }

            private set { }
        }

        public PreviewTab PreviewTabProperty
        {
            get
            {
                return m_mainWindow.PreviewTab;
            }

            private set { }
        }

        #endregion

        #region Commands

        public RelayCommand NextTab { get; set; }
        public RelayCommand PrevTab { get; set; }
        public RelayCommand New { get; set; }
        public RelayCommand Finish { get; set; }
        public RelayCommand LoadCommand { get; set; }
        public RelayCommand Exit { get; set; }
        public RelayCommand<int> ChangeTab { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Wires each command to its handler. FindResource throws if no "Locator" resource exists
        /// in the application resources at construction time.
        /// </summary>
        public MainViewModel()
        {
            NextTab = new RelayCommand(nextTab);
            PrevTab = new RelayCommand(prevTab);
            Finish = new RelayCommand(finish);
            LoadCommand = new RelayCommand(OpenLoadSceneWindow);
            New = new RelayCommand(Reset);
            ChangeTab = new RelayCommand<int>(changeTab);
            Exit = new RelayCommand(exit);
            IsMinTab = true;
            IsMaxTab = false;

            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
        }

        #endregion

        #region Window control

        // Load window
        public void OpenLoadSceneWindow()
        {
            // Only sets a flag on the WindowManager reached through the locator's Main; opening
            // the window is left to the WindowManager.
            m_locator.Main.WindowManager.ShowLoadSceneWindow = true;
        }

        /// <summary>
        /// Moves one position forward in m_tabOrder from the current TypeSelectedTab, and does
        /// nothing while a transition runs.
        /// </summary>
        public void nextTab()
        {
            if (!m_mainWindow.IsTransitioning)
            {
                bool Found = false;
                int Index = 0;

                // Index stops one past the match, so it already names the next position: from
                // SYSTEM (0) the loop exits with Index 1, CAMERA.
                while (Found == false && Index < (int)TabType.NUMBER_OF_TABS)
                {
                    Found = m_tabOrder[Index] == TypeSelectedTab;
                    Index++;
                }

                // Index 4 (PREVIEW) is the last position, so 4 + 1 == 5 marks the end.
                IsMaxTab = (Index + 1 == (int)TabType.NUMBER_OF_TABS);
                IsMinTab = false;
                TypeSelectedTab = m_tabOrder[Index];

                if (TypeSelectedTab == TabType.TAGS)
                {
                    // In spherical mode TypeSelectedTab is already TAGS when recursing, so the
                    // recursive call lands on PREVIEW and sets the flags and page itself.
                    if (new ViewModelLocator().AppConfigTab.IsSphericalActive) nextTab(); // Do nothing in tags mode, just skip to the next step
                    else
                    {
                        HasToChangeCameraSetupLayout = true;
                        BufferedShowTagsMenu = true;
                        // TAGS shows the camera setup page (position 2) with the tags menu flag
                        // buffered, rather than a page of its own.
                        SelectedTab = 2;
                    }
                }
                else
                {
                    SelectedTab = Index;
                    BufferedShowTagsMenu = false;
                }
            }
        }

        /// <summary>
        /// Mirror of nextTab walking backward. The search starts at position 4 and Index ends one
        /// below the match, so from PREVIEW (4) it stops at 3, TAGS. In spherical mode the
        /// recursion then continues to CAMERA_SETUP (2).
        /// </summary>
        public void prevTab()
        {
            if (!m_mainWindow.IsTransitioning)
            {
                bool Found = false;
                int Index = (int)TabType.NUMBER_OF_TABS - 1;

                while (Found == false && Index >= 0)
                {
                    Found = m_tabOrder[Index] == TypeSelectedTab;
                    Index--;
                }

                IsMaxTab = false;
                // Position 0 is SYSTEM, the first step.
                IsMinTab = (Index == 0);
                TypeSelectedTab = m_tabOrder[Index];

                if (TypeSelectedTab == TabType.TAGS)
                {
                    if (new ViewModelLocator().AppConfigTab.IsSphericalActive) prevTab();// Do nothing in tags mode, just skip to the previous step
                    else
                    {
                        HasToChangeCameraSetupLayout = true;
                        BufferedShowTagsMenu = true;
                        SelectedTab = 2;
                    }
                }
                else
                {
                    SelectedTab = Index;
                    BufferedShowTagsMenu = false;
                }
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Clears the camera selection. Of the exceptions caught, only InvalidOperationException
        /// and FileNotFoundException show a warning; any other is caught without a prompt or log
        /// entry.
        /// </summary>
        private void resetDatabase()
        {
            logger.Info("Resetting database");
            try
            {
                new ViewModelLocator().CamerasTab.CamerasToStitch.Clear();
            }
            catch (Exception e)
            {
                if (e is InvalidOperationException || e is FileNotFoundException)
                {
                    // No configuration was rewritten, means config files were not yet populated. We can assume SDK is not initialized.
                    Prompt.DialogPrompt("VideoManager configuration not found", "Warning");
                }
            }
        }

        /// <summary>
        /// Must run once the MainWindow exists. It stores the window, hands its dialog instances to
        /// the WindowManager reached through the locator, and reads the assembly version for
        /// display.
        /// </summary>
        public void init(MainWindow mainWindow)
        {
            m_mainWindow = mainWindow;

            // Dialogs for hiding UI flow, non modal dialogs are unreliable
            m_locator.Main.WindowManager.DefaultCredentialsInstance = m_mainWindow.DefaultCredentialsWindow;
            m_locator.Main.WindowManager.AddCameraInstance = m_mainWindow.AddCameraWindow;
            m_locator.Main.WindowManager.AddCameraManuallyInstance = m_mainWindow.AddCameraManuallyWindow;
            m_locator.Main.WindowManager.ConfirmationOverwriteFileInstance = m_mainWindow.ConfirmationOverwriteFileWindow;
            m_locator.Main.WindowManager.CustomMessageWindowInstance = m_mainWindow.CustomMessageWindow;
            m_locator.Main.WindowManager.CustomMessageWindowWithPathInstance = m_mainWindow.CustomMessageWindowWithPath;

            // Wizard version
            readVersion();

            m_locator.Main.WindowManager.SaveSceneInstance = m_mainWindow.SaveSceneWindow;
        }

        #endregion Init

        #region Config

        /// <summary>
        /// Writes one application setting and saves the whole settings store at once, so each call
        /// persists immediately.
        /// </summary>
        public void UpdateSetting<T>(string key, T value)
        {
            Properties.Settings.Default[key] = value;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Records the folder of a scene file, not the file itself, for auto-reload: for a path
        /// ending in A\scene.xml it stores the A folder, which LoadLastConfigWithCallback later
        /// joins back with scene.xml.
        /// </summary>
        private void UpdateLoadSettings(string fileName)
        {
            //Save reload project
            string modelpath = Path.GetDirectoryName(fileName);
            UpdateSetting("LoadLast", true);
            UpdateSetting("LastScene", modelpath);
        }

        // Updates the onvif URL that's added on the  http url acl
        private void updateUrlList()
        {
            // Uses the IP of the network interface chosen on the system tab, together with its
            // ONVIF port. Convert.ToUInt32 throws if the port value cannot be converted to an
            // unsigned number.
            string onvifIP = m_locator.ViewModelSystemTab.OnvifIP[m_locator.ViewModelSystemTab.SelectedIPNetworkInterface];
            uint onvifPort = Convert.ToUInt32(m_locator.ViewModelSystemTab.OnvifPort);
            string onvifUrl = HttpManagerWrapper.MakeOnvifUrl(onvifIP, onvifPort);
            string activeUrl = Properties.Settings.Default["ActiveOnvifUrl"] as string;

            // Skip if has already been added and firewall rule exists
            if (FirewallUtils.ruleExists("Stitcher Firewall TCP Inbound", onvifPort.ToString()) && 
                FirewallUtils.ruleExists("Stitcher Firewall TCP Outbound", onvifPort.ToString()) && activeUrl == onvifUrl)
            {
                logger.Info("No need to update ACL or firewall exceptions");
                return;
            }

            // Update ACL with new url
            if (onvifUrl != activeUrl)
            {
                // The setting is saved only when UpdateUrl succeeds, so after a failure activeUrl
                // stays old and the next call tries again. When the URL is unchanged but a
                // firewall rule is missing, the else branch only logs; this method creates no
                // rule.
                if (HttpManagerWrapper.UpdateUrl(onvifUrl, activeUrl))
                {
                    logger.Info("Updated url ACL with url : {0}", onvifUrl);
                    Properties.Settings.Default["ActiveOnvifUrl"] = onvifUrl;
                    Properties.Settings.Default.Save();
                }
                else
                {
                    logger.Error("Could not update URL ACL with the given url or permissions, url : {0}", onvifUrl);
                }
            }
            else logger.Info("Onvif URL added in a previous session. Review URL ACL if there are any issues.");
        }

        // Save Scene necessary files
        public void Save(string scenePath)
        {
            // Leaves collecting every tab's data through the locator, and writing it under
            // scenePath, to SerializedDataCollector.
            SerializedDataCollector.CollecDataAndSave(m_locator, m_serializedDM, scenePath);
        }

        // Config tab
        public void UpdateStitcherParams(string scenePath)
        {
            // Update scene Path
            StitcherParams stitcherParams = new StitcherParams();
            // The stitcher receives the scene folder, not the scene.xml path.
            stitcherParams.sceneFile = Path.GetDirectoryName(scenePath);
            if (new ViewModelLocator().AppConfigTab.IsSphericalActive)
            {
                // Spherical scenes set editor to 1; planar scenes keep the StitcherParams default.
                stitcherParams.editor = 1;
            }

            // Save is done, we switch flag
            FileManager.Instance.IsDirty = false;

            // Turns LoadLast on, so the next start reopens this scene.
            UpdateLoadSettings(scenePath);

            // Launch the Configurator
            if (m_locator.Main.WindowManager.SaveSceneInstance.HasToOpenConfigurator)
            {
                // Runs only when the save dialog asked for the configurator; the ONVIF URL ACL is
                // updated before the stitcher config file is written.
                updateUrlList();

                SaveLoad.saveConfiguration(stitcherParams, SceneInfo.GetStitcherConfigFile(), "");
            }
        }

        public void finish()
        {
            // Only raises the WindowManager flag for the save dialog; no data is written here.
            m_locator.Main.WindowManager.ShowSaveSceneWindow = true;
        }

        /// <summary>
        /// Copies into the package's Support folder the stitcher config file and this program's
        /// log file (the "file" target of NLog.config), each only when it exists.
        /// </summary>
        public void saveSupport(string directory)
        {
            // Null when NLog has no configuration or no file target named "file". That leaves a
            // null entry in files, which File.Exists rejects.
            var logTarget = LogManager.Configuration?.FindTargetByName<NLog.Targets.FileTarget>("file");
            string[] files = { SceneInfo.GetStitcherConfigFile(), logTarget?.FileName.Render(LogEventInfo.CreateNullEvent()) };
            foreach (string file in files)
            {
                // The Support subfolder must already exist under directory; File.Copy overwrites a
                // file of the same name there.
                if (File.Exists(file))
                    File.Copy(file, Path.Combine(directory, "Support", Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// Startup path. Returns true only when LoadLast is set, the saved folder exists, it holds
        /// scene.xml and ReadScene parses it. The result does not reflect whether LoadConfiguration
        /// then succeeds.
        /// </summary>
        public bool LoadLastConfigWithCallback(System.Action InitLayoutTabCallback)
        {
            bool hasToLoadLast = (bool)Properties.Settings.Default["LoadLast"];
            string lastScenePath = (string)Properties.Settings.Default["LastScene"];

            if (hasToLoadLast && Directory.Exists(lastScenePath))
            {
                string fileName = Path.Combine(lastScenePath, "scene.xml");

                if (File.Exists(fileName))
                {
                    if (m_serializedDM.ReadScene(fileName))
                    {
                        // false only records planar or spherical without switching layouts; the
                        // layout is built by the callback that follows.
                        CheckSceneType(false);

                        InitLayoutTabCallback(); // Before load config, we need to call the function we pass as an argument, so that the new layout is created and ob can find. We need this because the timeline of the application

                        // Load planar configuration
                        m_locator.ViewModelSystemTab.LoadSystemData(m_serializedDM);
                        LoadConfiguration(fileName);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// LoadLast is cleared first and set again only through UpdateLoadSettings when LoadScene
        /// succeeds, so a scene that fails to load is not reopened on the next start. Settings are
        /// saved and the dirty flag is cleared either way.
        /// </summary>
        private void LoadConfiguration(string path)
        {
            Properties.Settings.Default["LoadLast"] = false;

            m_serializedDM.LoadDefaultCredentials();
            if (m_serializedDM.LoadScene())
            {
                // Update system tab
                m_locator.ViewModelSystemTab.Update();

                // Change tab
                selectTab(TabType.CAMERA_SETUP);

                UpdateLoadSettings(path);
                // In planar mode the current layout tab must be a ViewModelCameraSetupTab; the
                // cast throws otherwise.
                if (!m_locator.AppConfigTab.IsSphericalActive) ((ViewModelCameraSetupTab)m_locator.CurrentLayoutTab).Viewport.SceneController.UpdateBoundaries();
                // LastSaveScene keeps the full scene.xml path, whereas the settings keep only its
                // folder.
                m_serializedDM.LastSaveScene = path;
            }

            Properties.Settings.Default.Save();
            FileManager.Instance.IsDirty = false;
        }

        /// <summary>
        /// path is a scene folder; a false from DefaultValues returns before anything is read.
        /// </summary>
        public void Load(string path)
        {
            if (!DefaultValues())
            {
                return;
            }

            IxdalinCameraQueue.Resume(); // Resumes queue thread
            
            String fileName = path + "\\scene.xml"; // We must add the filename to the path since we changed the save directory structure

            // Do the serialization read before we update views
            if (m_serializedDM.ReadScene(fileName))
            {
                // true also switches the locator to the planar or spherical layout, since no
                // layout callback runs on this path.
                CheckSceneType(true);

                // Load planar configuration
                m_locator.ViewModelSystemTab.LoadSystemData(m_serializedDM);
                LoadConfiguration(fileName);
            }
            else
            {
                // A failed read leaves the values just reset by DefaultValues in place and shows
                // an error window.
                m_locator.Main.WindowManager.OpenCustomWindowWithPath("ERROR", "SCENE_CORRUPT", "GeometryIconRisk", null);
            }
        }

        // Reinitialize the Wizard so when user opens or clicks "new" button, the application looks like a new instance
        public bool DefaultValues()
        {
            // Resets the scene data for the current mode, stops camera detection, and resets the
            // cameras tab, the system tab and tags mode. The result comes from the current layout
            // tab's DefaultValues, and Load stops when it is false.
            m_locator.Main.SerializedDataManagerProperty.Reset(m_locator.AppConfigTab.IsSphericalActive);
            new ViewModelLocator().CamerasTab.EndDetection();
            new ViewModelLocator().CamerasTab.DefaultValues();
            new ViewModelLocator().ViewModelSystemTab.defaultValues();
            
            ShowTagsMenu = false;
            
            IsMinTab = true;
            IsMaxTab = false;

            return m_locator.CurrentLayoutTab.DefaultValues();
        }

        #endregion Config

        #region Helper functions

        /// <summary>
        /// Jumps to a tab by type and sets ShowConfig from hasToMaintainConfig. TypeSelectedTab is
        /// set even for CONFIG, which has no position, and in that case SelectedTab stays
        /// unchanged.
        /// </summary>
        public void selectTab(TabType tab, bool hasToMaintainConfig = false)
        {
            int Index = 0;
            bool Found = false;

            ShowConfig = hasToMaintainConfig;
            TypeSelectedTab = tab;  // Accounts for config tab
            while (Found == false && Index < (int)TabType.NUMBER_OF_TABS)
            {
                Found = m_tabOrder[Index] == tab;   // Accounts for config tab
                Index++;
            }

            if (Found)
            {
                // Index is one past the match, so Index - 1 is the position: CAMERA_SETUP gives 2.
                SelectedTab = Index - 1;
                if (m_tabOrder[SelectedTab] != TabType.TAGS)
                {
                    ShowTagsMenu = false;
                    BufferedShowTagsMenu = false;
                }
                else
                {
                    HasToChangeCameraSetupLayout = true;
                    BufferedShowTagsMenu = true;
                    // TAGS ends on position 2, the camera setup page, after SelectedTab was first
                    // set to 3 above.
                    SelectedTab = 2;
                }
            }

            // Computed from the resulting SelectedTab, so TAGS (held as 2) counts as neither first
            // nor last.
            IsMaxTab = (SelectedTab == ((int)TabType.NUMBER_OF_TABS - 1));
            IsMinTab = (SelectedTab == 0);
        }

        /// <summary>
        /// Handles a click on a tab position; CONFIG (-1) toggles the configuration side menu
        /// instead. Ignored while a transition runs.
        /// </summary>
        public void changeTab(int tab)
        {
            if (!m_mainWindow.IsTransitioning)
            {
                // Select configuration mode
                if (tab != (int)TabType.CONFIG)
                {
                    TabType lastTab;

                    ShowConfig = false;
                    lastTab = TypeSelectedTab;
                    // tab is a position, so it indexes m_tabOrder directly.
                    TypeSelectedTab = m_tabOrder[tab];      // Accounts for config tab

                    if (m_tabOrder[tab] == TabType.TAGS)
                    {
                        HasToChangeCameraSetupLayout = true;
                        BufferedShowTagsMenu = true;
                        SelectedTab = 2;
                    }
                    else if (lastTab == TabType.TAGS)
                    {
                        // Leaving TAGS also sets HasToChangeCameraSetupLayout, even when the
                        // target is the camera setup page itself.
                        HasToChangeCameraSetupLayout = true;
                        SelectedTab = tab;
                        BufferedShowTagsMenu = false;
                    }
                    else
                    {
                        SelectedTab = tab;
                        BufferedShowTagsMenu = false;
                    }

                    // Based on the requested position, so TAGS (3) is neither min nor max even
                    // though SelectedTab holds 2.
                    IsMaxTab = (tab == ((int)TabType.NUMBER_OF_TABS - 1));
                    IsMinTab = (tab == 0);
                }
                else
                {
                    // A second CONFIG click closes the menu by re-selecting the current position,
                    // or in tags mode the TAGS position.
                    if (!ShowConfig)
                    {
                        ShowConfig = true;
                        // Raised without a change in value, so bindings on TypeSelectedTab
                        // re-evaluate with the menu open.
                        RaisePropertyChanged("TypeSelectedTab");
                    }
                    else if (!ShowTagsMenu)
                        changeTab(SelectedTab);
                    else
                    {
                        // In tags mode SelectedTab is 2 (camera setup), so the position after it
                        // is TAGS' own (3), wrapping to 0 past the end.
                        int nextTabIndex = SelectedTab + 1;
                        changeTab((nextTabIndex < m_tabOrder.Length) ? nextTabIndex : 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position of a tab type; Index ends one past the match, hence the
        /// subtraction. A type not in the order, such as CONFIG, leaves Index at 5 and returns 4.
        /// </summary>
        public int getTabOrder(TabType tab)
        {
            int Index = 0;
            bool Found = false;

            while (Found == false && Index < (int)TabType.NUMBER_OF_TABS)
            {
                Found = m_tabOrder[Index] == tab;
                Index++;
            }

            return Index - 1;
        }

        /// <summary>
        /// Logs, then closes the main window reached through the locator's Main.
        /// </summary>
        public void exit()
        {
            logger.Info("Application shutdown");
            m_locator.Main.MainWindow.Close();
        }

        /// <summary>
        /// Re-raises the tab position properties without changing them; the config tab calls this
        /// after a mode change.
        /// </summary>
        public void updateTabs()
        {
            RaisePropertyChanged("SelectedTab");
            RaisePropertyChanged("IsMaxTab");
            RaisePropertyChanged("IsMinTab");
        }

        /// <summary>
        /// IsDirty comes from the base class.
        /// </summary>
        public void reportChange()
        {
            IsDirty = true;
        }

        /// <summary>
        /// Replays the transition to the current position, bypassing the SelectedTab setter and its
        /// IsTransitioning check. The config tab calls this when the mode changes while the side
        /// menu is open.
        /// </summary>
        public void forceTransition()
        {
            m_mainWindow.transitionToTab(m_selectedTab);
        }

        #endregion

        #region Private functions

        #region Version

        private void readVersion()
        {
            // Shows "Version: " followed by the executing assembly's four-part version.
            WizardVersion = "Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            logger.Info("Read version : {0}", WizardVersion);
        }

        #endregion Version

        /// <summary>
        /// Handler of the New command. It resets everything and returns to SYSTEM; selectTab's
        /// default hasToMaintainConfig also closes the config menu. The result of DefaultValues is
        /// ignored here.
        /// </summary>
        private void Reset()
        {
            DefaultValues();
            selectTab(TabType.SYSTEM);
        }

        /// <summary>
        /// Only SceneType.PLANAR selects planar mode; any other scene type is treated as spherical,
        /// which also turns off the tags menu. changeMode decides whether the locator also switches
        /// layouts.
        /// </summary>
        private void CheckSceneType(bool changeMode)
        {
            if (m_serializedDM.BVSModel.sceneType == SceneType.PLANAR)
            {
                m_locator.AppConfigTab.SetSphericalActiveWithoutChangingMode(false);
                if (changeMode) m_locator.ChangeToPlanar();
            }
            else
            {
                m_locator.Main.ShowTagsMenu = false;
                m_locator.AppConfigTab.SetSphericalActiveWithoutChangingMode(true);
                if (changeMode) { m_locator.ChangeToSpherical(); }
            }
        }

        #endregion Private functions
    }
}
