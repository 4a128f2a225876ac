/*
 * User control whose constructor only builds its XAML content, logging before and after
 * InitializeComponent.
 */
using PridaDex.View.HelpersViews;
using NLog;
using System.Windows;
using System.Windows.Controls;

namespace PridaDex.View
{
    public partial class ConfiguratorOpenWindow : UserControl
    {
        public ConfiguratorOpenWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();           
            m_logger.Info("Ends");
            
        }

       
        private static NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
