#region
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using System;

using CommonServiceLocator;
using NLog;
using System.Windows;
#endregion

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Class ViewModelLocator.
    /// MVVM
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// The service locator provider
        /// </summary>
        private static ServiceLocatorProvider ServiceLocatorProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelLocator"/> class.
        /// </summary>
        public ViewModelLocator()
        {
			
			// Every locator instance resets the provider to the same SimpleIoc.Default container,
			// so view models resolved through any locator are shared singletons.
			ServiceLocatorProvider = () =>
            {
                return SimpleIoc.Default;
            };

            ServiceLocator.SetLocatorProvider(ServiceLocatorProvider);

            // The layout tab field is static, so registration runs only while no layout tab
            // exists; a second Register of the same type would throw in SimpleIoc, and this guard
            // keeps later locators from repeating it.
            if (m_currentLayoutTab == null)
            {
                try
                {
                    SimpleIoc.Default.Register<MainViewModel>();
                    SimpleIoc.Default.Register<ViewModelCamerasTab>();
                    SimpleIoc.Default.Register<ViewModelSystemTab>();
                    SimpleIoc.Default.Register<ViewModelAppConfigTab>();
                    SimpleIoc.Default.Register<ViewModelPreviewTab>();
                    SimpleIoc.Default.Register<ViewModelLogin>();
                    SimpleIoc.Default.Register<ViewModelCompatibilityTab>();

                    // The layout tab is created directly rather than registered, because
                    // ChangeToPlanar and ChangeToSpherical replace it with a different subclass at
                    // run time.
                    m_currentLayoutTab = new ViewModelLayoutTab();
                }
                catch (Exception ex)
                {
                    // A failure here is only logged, so the locator is still built and any later
                    // GetInstance for a type that never got registered fails at that call instead.
                    m_logger.Debug("Exception on ViewModelLocator ctor");

                    m_logger.Debug(ex.Message);
                }
            }

        }


		/// <summary>
		/// Gets the main.
		/// </summary>
		/// <value>The main.</value>
        public MainViewModel Main 
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

		/// <summary>
		/// Gets the cameras tab.
		/// </summary>
		/// <value>The cameras tab.</value>
        public ViewModelCamerasTab CamerasTab
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ViewModelCamerasTab>();
            }
        }

		/// <summary>
		/// Gets the view model system tab.
		/// </summary>
		/// <value>The view model system tab.</value>
        public ViewModelSystemTab ViewModelSystemTab
        {
            get
            {
                // Unlike the other getters, this one swallows resolution errors and returns null,
                // so callers must allow for a null system tab.
                ViewModelSystemTab system = null;

                try
                {
                    system = ServiceLocator.Current.GetInstance<ViewModelSystemTab>();
                }
                catch (Exception e)
                {
                    m_logger.Debug(e.Message);
                }

                return system;
            }
        }

		/// <summary>
		/// Gets the application configuration tab.
		/// </summary>
		/// <value>The application configuration tab.</value>
        public ViewModelAppConfigTab AppConfigTab
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ViewModelAppConfigTab>();
            }
        }

		/// <summary>
		/// Gets the preview tab.
		/// </summary>
		/// <value>The preview tab.</value>
        public ViewModelPreviewTab PreviewTab
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ViewModelPreviewTab>();
            }
        }

		/// <summary>
		/// Gets the compatibility tab.
		/// </summary>
		/// <value>The compatibility tab.</value>
        public ViewModelCompatibilityTab CompatibilityTab
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ViewModelCompatibilityTab>();
            }
        }

		/// <summary>
		/// Gets the login window.
		/// </summary>
		/// <value>The login window.</value>
        public ViewModelLogin LoginWindow
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ViewModelLogin>();
            }
        }

		/// <summary>
		/// Gets or sets the current layout tab.
		/// </summary>
		/// <value>The current layout tab.</value>
        public ViewModelLayoutTab CurrentLayoutTab
        {
            get
            {
                return m_currentLayoutTab;
            }

            set
            {
                m_currentLayoutTab = value;
            }
        }

		/// <summary>
		/// Changes to spherical.
		/// </summary>
        public void ChangeToSpherical()
        {
            // The outgoing tab is reset to defaults before being dropped, so nothing from the
            // previous layout carries over.
            if (m_currentLayoutTab != null)
            {
                m_currentLayoutTab.DefaultValues();
            }

            // InitSpherical casts the current tab to ViewModelSphericalLinkingTab, so the
            // assignment must come before the call.
            m_currentLayoutTab = new ViewModelSphericalLinkingTab();
            InitSpherical();
        }

		/// <summary>
		/// Changes to planar.
		/// </summary>
        public void ChangeToPlanar()
        {
            if (m_currentLayoutTab != null)
            {
                m_currentLayoutTab.DefaultValues();
            }

            // InitPlanar casts the current tab to ViewModelCameraSetupTab, so this assignment must
            // come before the call.
            m_currentLayoutTab = new ViewModelCameraSetupTab();
            InitPlanar();
        }

		/// <summary>
		/// Cleanups this instance.
		/// </summary>
        public static void Cleanup()
        {
           
        }
        /// <summary>
        /// Initializes the planar.
        /// </summary>
        public void InitPlanar()
        {
            ((ViewModelCameraSetupTab)m_currentLayoutTab).Init(Main.CameraSetupTabProperty.MainViewport, Main.CameraSetupTabProperty.CamStack);
            Main.CameraSetupTabProperty.UpdateBindings();
            Main.PreviewTabProperty.UpdateBindings();

            // The listener is attached to the newly built tab only; ChangeToPlanar makes a new tab
            // each time, so each switch wires a fresh listener.
            CurrentLayoutTab.AddListenerToNewUUID(((ViewModelCameraSetupTab)m_currentLayoutTab).Viewport.Scene.OnNewCameraUuid);
        }
        /// <summary>
        /// Initializes the spherical.
        /// </summary>
        public void InitSpherical()
        {
            ((ViewModelSphericalLinkingTab)m_currentLayoutTab).Init(Main.SphericalLinkingTabProperty.CamStack);
            // Bindings are refreshed after Init so the views pick up the newly assigned layout
            // tab.
            Main.SphericalLinkingTabProperty.UpdateBindings();
            Main.PreviewTabProperty.UpdateBindings();
            ((ViewModelSphericalLinkingTab)m_currentLayoutTab).Update();
        }

        /// <summary>
        /// Logger elements 
        /// </summary>
        private static Logger m_logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// M current layout tab
        /// </summary>
        private static ViewModelLayoutTab m_currentLayoutTab = null;
    }
}
