using NLog;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PridaDex.ViewModel;

namespace PridaDex.View
{
    /// <summary>
    /// Interface for loading a scene.
    /// </summary>
    public partial class LoadSceneWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Folder info
        /// </summary>
        public class Folder
        {
            /// <summary>
            /// Name of the Scene in a folder
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Path of the Scene in a folder
            /// </summary>
            public string Path { get; set; }

            /// <summary>
            /// Folder info constructor
            /// </summary>
            /// <param name="path">path of the folder</param>
            public Folder(string path)
            {
                // The name is the text after the last backslash, for example "C:\data\scenes\Hall"
                // gives "Hall". A path with no backslash gives the whole path, because LastIndexOf
                // returns -1.
                Name = path.Substring(path.LastIndexOf("\\") + 1);
                Path = path;
            }
        }

        /// <summary>
        /// The list is cleared and refilled on each show rather than replaced, so the grid bound to
        /// FoldersInfo sees the changes through the collection events.
        /// </summary>
        private ObservableCollection<Folder> m_foldersInfo = new ObservableCollection<Folder>();
        /// <summary>
        /// The list of found folders with scenes
        /// </summary>
        public ObservableCollection<Folder> FoldersInfo
        {
            get { return m_foldersInfo; }
            set { m_foldersInfo = value; }
        }

        ViewModelLocator m_locator = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadSceneWindow()
        {
            m_logger.Info("Starts");

            InitializeComponent();
            // The control is its own data context so the grid can bind to FoldersInfo.
            DataContext = this;
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");
            IsVisibleChanged += Control_IsVisibleChanged;

            m_logger.Info("Ends");
        }

        /// <summary>
        /// Initializes the from the AppData folder
        /// </summary>
        public void init()
        {
            m_logger.Info("Starts");
            // get folders
            string savesFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // Each direct subfolder of this folder under common application data is listed as one
            // saved scene.
            savesFolder += @"\Ixdalin\Video Stitcher\scenes\";
            try
            {
                // Only top-level folders are listed; folders nested inside a scene folder are not
                // treated as scenes.
                string[] folders = System.IO.Directory.GetDirectories(savesFolder, "*.*", SearchOption.TopDirectoryOnly);
                
                // remove all folders
                FoldersInfo.Clear();

                // for all new folders
                foreach (string dir in folders)
                    FoldersInfo.Add(new Folder(dir));
            }
            catch (DirectoryNotFoundException e)
            {
                // A missing folder is logged as a warning and the list keeps its earlier contents,
                // because Clear is only reached after the folder is read.
                m_logger.Warn(e, "Directory ({0}) not found. This is expected if the user has never saved a scene, or if the user has deleted the data directory.", savesFolder);
            }
            catch (Exception e)
            {
                // Any other failure is logged and swallowed so opening the dialog never throws.
                m_logger.Error(e, "Unexpected exception trying to initialize the loading list");
            }
            m_logger.Info("Ends");
        }

        /// <summary>
        /// Fires when Visibility changed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The folder list is reloaded each time the dialog becomes visible, so scenes saved
            // since the last opening appear.
            if ((bool)e.NewValue)
            {
                View.HelpersViews.Utils.applyFadeToBlackEffect();
                init();
            }
            else
                View.HelpersViews.Utils.removeFadeToBlackEffect();
        }

        private void Close()
        {
        }

        /// <summary>
        /// Clicked on Load button, loads the scene and closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Load_Click(object sender, RoutedEventArgs e)
        {
            // With no selected cell the click does nothing and the dialog stays open.
            if (ScenesDataGrid.SelectedCells.Count > 0)
            {
                // The first selected cell's row item is the Folder bound to that row.
                Folder folder = (Folder)(ScenesDataGrid.SelectedCells[0].Item);
                // The scene is loaded before the dialog is hidden.
                m_locator.Main.Load(folder.Path);
                ViewModelLocator loc = new ViewModelLocator();
                loc.Main.WindowManager.ShowLoadSceneWindow = false;
            }
        }
        /// <summary>
        /// Clicked on Cancel button, closes window
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">The object containing the event data</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModelLocator loc = new ViewModelLocator();
            loc.Main.WindowManager.ShowLoadSceneWindow = false;
        }
    }
}
