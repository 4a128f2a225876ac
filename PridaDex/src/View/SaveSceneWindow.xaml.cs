/*
 * A user control that asks for a scene name and saves the current scene to scene.xml in a folder
 * of that name under the common application data directory. Save is reached from the OK button or
 * the Enter key. It checks the name, creates the folder if needed, and either saves at once or
 * raises the overwrite confirmation window when scene.xml already exists. m_path is set by Save
 * and read by SaveFileAndOpenConfigurator, so Save must run first. HasToOpenConfigurator is set by
 * callers and is reset after each save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using NLog;
using System.Windows.Input;
using Solrovio.Data;
using PridaDex.View.HelpersViews;

namespace PridaDex.View
{
    public partial class SaveSceneWindow : UserControl
    {
        /// <summary>
        /// Fetched once from application resources in the constructor; every window toggle and the
        /// save itself go through its Main view model.
        /// </summary>
        private ViewModel.ViewModelLocator m_locator;

        public bool HasToOpenConfigurator { get; set; }

        /// <summary>
        /// Set only by Save; SaveFileAndOpenConfigurator writes to whatever path the latest Save
        /// call stored here.
        /// </summary>
        private string m_path = "";

        public SaveSceneWindow()
        {
            m_logger.Info("Starts");
            m_locator = (ViewModel.ViewModelLocator)Application.Current.FindResource("Locator");
            InitializeComponent();

            IsVisibleChanged += Control_IsVisibleChanged;
            HasToOpenConfigurator = false;

            m_logger.Info("Ends");
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Showing the control dims the background and moves keyboard focus to the name box, so
            // typing and Enter work at once; hiding it removes the dimming.
            if ((bool)e.NewValue == true)
            {
                Utils.applyFadeToBlackEffect();
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), SceneFileNameTextBox);
                SceneFileNameTextBox.Focus();
            }
            else
            {
                Utils.removeFadeToBlackEffect();
            }
        }

        /// <summary>
        /// Click the cancel button
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            m_locator.Main.WindowManager.ShowSaveSceneWindow = false;
        }

        /// <summary>
        /// Save a new scene
        /// </summary>
        public void Save()
        {
            // An empty name, or one holding characters that a folder name cannot, is rejected;
            // whitespace passes through unchanged.
            if (SceneFileNameTextBox.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                m_locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", "SCENE_NAME_INVALID", "GeometryIconRisk", null);
            }
            else if (SceneFileNameTextBox.Text != "")
            {
                // For the name Lobby, the path becomes the common application data folder plus
                // \Ixdalin\Video Stitcher\scenes\Lobby\scene.xml.
                string sceneFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                sceneFolderPath += "\\Ixdalin\\Video Stitcher\\scenes\\";
                m_path = sceneFolderPath + SceneFileNameTextBox.Text + "\\scene.xml";
                if (!File.Exists(m_path))
                {
                    // Test if the directory of the path exists
                    if (!Directory.Exists(sceneFolderPath + SceneFileNameTextBox.Text))
                    {
                        Directory.CreateDirectory(sceneFolderPath + SceneFileNameTextBox.Text);
                    }

                    SaveFileAndOpenConfigurator();
                    m_locator.Main.WindowManager.ShowSaveSceneWindow = false;
                }
                else
                {
                    // An existing scene.xml is not overwritten here; this window is not hidden,
                    // and m_path keeps the target for the confirmation flow.
                    m_locator.Main.WindowManager.ShowConfirmationOverwriteFileWindow = true;
                }
            }
            else
            {
               m_locator.Main.WindowManager.OpenCustomWindowWithPath("WARNING", "SCENE_NAME_EMPTY", "GeometryIconRisk", null);
            }
        }

        /// <summary>
        /// Save a file and open the configurator
        /// </summary>
        public void SaveFileAndOpenConfigurator()
        {
            m_locator.Main.Save(m_path);

            // Every save clears the dirty flag and becomes the last scene; the stitcher parameters
            // are written from the saved file only when the configurator opens, so it sees the new scene.
            m_locator.Main.UpdateStitcherParams(m_path);

            if (HasToOpenConfigurator)
            {             
                Solrovio.Data.FileManager.Instance.OpenConfigurator();           
                m_locator.Main.WindowManager.OpenCustomWindowWithPath("NOTIFICATION", "CONFIGURATION_ACTIVATED", "GeometryIconCheckMark", null);
            }

            // Reset after every save, so a later save does not open the configurator unless a
            // caller sets the flag again.
            HasToOpenConfigurator = false;

            m_locator.Main.WindowManager.ShowSaveSceneWindow = false;
        }

        private void SceneFileNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {            
            switch (e.Key)
            {
                // Only Enter triggers a save; other keys are ignored.
                case Key.Enter: Save(); break;
            }            
        }

        private static NLog.Logger m_logger = LogManager.GetCurrentClassLogger();
    }
}
