/*
 * Code-behind for a camera-removal confirmation overlay. The constructor attaches the Yes and No
 * buttons to handlers on the shared CameraSetupTab.InputController.Instance, so what each answer
 * does is decided there. While the overlay is visible the shared fade-to-black effect dims the
 * rest of the interface.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;

using System.IO.Compression; // Compress
using NLog; // Logger

namespace PridaDex.View
{
    /// <summary>
    /// Lógica de interacción para RemoveCameraWindow.xaml
    /// </summary>
    public partial class RemoveCameraWindow : UserControl
    {
        #region Constructors
        public RemoveCameraWindow()
        {
            m_logger.Info("Starts");

            InitializeComponent();

            this.IsVisibleChanged += Control_IsVisibleChanged;

            // The handlers are attached once per constructed window and never detached here.
            YesButton.Click += CameraSetupTab.InputController.Instance.RemoveButtonConfirmation_Click;
            NoButton.Click += CameraSetupTab.InputController.Instance.RemoveButtonCancelation_Click;

            m_logger.Info("Ends");
        }
        #endregion

        #region Private methods
        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is the new IsVisible value: showing applies the fade, hiding removes it.
            if ((bool)e.NewValue == true)
            {
                PridaDex.View.HelpersViews.Utils.applyFadeToBlackEffect();
            }
            else
            {
                PridaDex.View.HelpersViews.Utils.removeFadeToBlackEffect();
            }
        }
        #endregion

        #region Attributes
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
    }
}
