/*
 * Hosts the main WPF window: it wires startup, shutdown and exception logging, colours the menu
 * buttons by the selected tab, animates switches between tab content controls, and slides the
 * configuration side panel in and out. Tab content is kept in m_tabs by tab index. transitionToTab
 * picks the outgoing and incoming control, and UnloadUserControl and ShowNewUserControl then run
 * their storyboards on the UI thread through the Dispatcher. The fade-out control reaches its
 * completion handler through m_fadeOutContentQueue, and that handler also clears the transitioning
 * flag. The Loaded handler must run before any transition or side-menu call, because it fills
 * m_tabs and parks the side panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Threading;
using System.Threading.Tasks;
using Solrovio.Data;
using SharpGL;
using System.IO;
using Solrovio.SystemInfo;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;
using PridaDex.View;
using PridaDex.View.CameraSetupTab;
using PridaDex.View.HelpersViews;
using PridaDex.View.Converters;
using Infralution.Localization.Wpf;
using PridaDex.ViewModel;
using System.Globalization;
using NLog;

namespace PridaDex {
    /// <summary>
    /// Main Window of the application. Handles cameras list and manual selection and layout transition from 
    /// one selected layout to another.
    /// </summary>
    public partial class MainWindow : Window {

        /// <summary>
        /// NLog logger shared by every instance; it is static so the static MyHandler can use it
        /// too.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Taken from the application resource named "Locator" right after InitializeComponent; the
        /// handlers and methods below dereference it without checking for null.
        /// </summary>
        private ViewModelLocator m_locator;

        /// <summary>
        /// Length of each fade storyboard, set to 0.65 seconds in the constructor.
        /// </summary>
        private Duration _fadeInDuration;
        private Duration _fadeOutDuration;

        /// <summary>
        /// Set by transitionToTab and read by the animation methods when their Dispatcher.Invoke
        /// bodies run on the UI thread, not when the tasks are queued.
        /// </summary>
        private ContentControl _fadeOutContentControl;
        private ContentControl _fadeInContentControl;

        /// <summary>
        /// One list per tab index, holding either one control or a pair. In a pair, item 0 is used
        /// when spherical mode is off and item 1 when it is on. The Loaded handler fills it, so any
        /// index used before then throws ArgumentOutOfRangeException.
        /// </summary>
        private List<List<ContentControl>> m_tabs;

        /// <summary>
        /// Index into m_tabs of the tab on screen; it starts at 0, the system tab, which matches
        /// m_currentType starting as SYSTEM.
        /// </summary>
        private int m_currentTab;

        /// <summary>
        /// A fade-out control waits here from the start of its storyboard until
        /// hideUserControl_Completed dequeues it. Each completion therefore collapses the control
        /// that was queued first.
        /// </summary>
        private Queue<ContentControl> m_fadeOutContentQueue;
        private Queue<ContentControl> m_fadeInContentQueue;

        /// <summary>
        /// Values recorded at the end of transitionToTab, including m_currentType. Comparing them
        /// with the view model on the next call decides whether a call for the same tab re-runs the
        /// fade-in.
        /// </summary>
        private bool m_isCurrentTabSpherical;
        private bool m_isCurrentTabTag;
        private bool m_isTransitioning;
        /// <summary>
        /// Set true when a move to a different tab starts and false when a fade-out storyboard
        /// completes; the same-tab re-render path leaves it unchanged.
        /// </summary>
        public bool IsTransitioning
        {
            get
            {
                return m_isTransitioning;
            }

            set
            {
                m_isTransitioning = value;
            }
        }

        private MainViewModel.TabType m_currentType;

        /// <summary>
        /// Sets up the durations and collections, hooks exception logging, loads the XAML, and
        /// registers the Loaded and Closing handlers. The cameras tab is initialised last, during
        /// construction, so it runs before Loaded and before m_tabs or the menu bindings exist.
        /// </summary>
        public MainWindow() {

            _fadeInDuration = new Duration(TimeSpan.FromSeconds(0.65));
            _fadeOutDuration = new Duration(TimeSpan.FromSeconds(0.65));

            m_tabs = new List<List<ContentControl>>();

            m_fadeOutContentQueue = new Queue<ContentControl>();
            m_fadeInContentQueue = new Queue<ContentControl>();

            m_currentType = MainViewModel.TabType.SYSTEM;
            logger.Info("Starts");
			AppDomain currentDomain = AppDomain.CurrentDomain;
			// The unhandled-exception handler is attached before InitializeComponent, so a failure
			// while loading the XAML is still logged.
			currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);
			InitializeComponent();

            logger.Info("Locator grabbing");
            m_locator = (ViewModelLocator)Application.Current.FindResource("Locator");

            logger.Info("First chance exception listener");
            // FirstChanceException fires for every exception thrown in the domain, including ones
            // caught later, so handled errors are logged too. The inner catch keeps any failure
            // during logging from leaving the handler.
            AppDomain.CurrentDomain.FirstChanceException += (sender, eventArgs) => {
                try {
                    logger.Info("FirstChanceException");
                    logger.Info("--StackTrace--");
                    logger.Debug(eventArgs.Exception.StackTrace.ToString());
                    logger.Info("--Message Exception--");
                    logger.Debug(eventArgs.Exception.Message.ToString());
                }
                catch(Exception exc)
                {
                    logger.Debug(exc.Message.ToString());
                }
            };

            logger.Info("Loaded listener");
            // This work needs a laid-out window: control templates are applied and ActualWidth is
            // known only after layout.
            this.Loaded += (sender, args) => {
                logger.Info("Loaded MainWindow starts");
                // Starts the localized UI in the current thread's culture, until F1 switches it to
                // en-GB.
                CultureManager.UICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			    var bindings = new[] {
				    new KeyBinding(new RelayCommand(HandleEnglish), Key.F1, ModifierKeys.None)
			    };
			    // F1 runs HandleEnglish; wrapping it in a RelayCommand lets a plain method serve
			    // as the key binding's command.
			    InputBindings.AddRange(bindings);

                // Timeline Menu managing colors

                // CONFIGURATION
                Border configBorder = ConfigButton.Template.FindName("skewedBorderForeground", this.ConfigButton) as Border;

                // Binding
                Binding configBinding = new Binding();
                // Each menu button's template part "skewedBorderForeground" gets its Background
                // bound to TypeSelectedTab. The converter receives that button's own tab type as
                // its parameter, so the brush changes when that type becomes, or stops being, the
                // selected tab. The same pattern repeats for the five buttons below.
                configBinding.Path = new PropertyPath("TypeSelectedTab");
                configBinding.Source = new ViewModelLocator().Main;
                configBinding.Converter = new SelectedTabToBrushConverter();
                configBinding.ConverterParameter = MainViewModel.TabType.CONFIG;
                BindingOperations.SetBinding(configBorder, System.Windows.Controls.Border.BackgroundProperty, configBinding);

                // CAMERAS
                Border camerasBorder = CamerasButton.Template.FindName("skewedBorderForeground", this.CamerasButton) as Border;

                // Binding
                Binding camerasBinding = new Binding();
                camerasBinding.Path = new PropertyPath("TypeSelectedTab");
                camerasBinding.Source = new ViewModelLocator().Main;
                camerasBinding.Converter = new SelectedTabToBrushConverter();
                camerasBinding.ConverterParameter = MainViewModel.TabType.CAMERA;
                BindingOperations.SetBinding(camerasBorder, System.Windows.Controls.Border.BackgroundProperty, camerasBinding);

                // SYSTEM
                Border systemBorder = SystemButton.Template.FindName("skewedBorderForeground", this.SystemButton) as Border;

                // Binding
                Binding systemBinding = new Binding();
                systemBinding.Path = new PropertyPath("TypeSelectedTab");
                systemBinding.Source = new ViewModelLocator().Main;
                systemBinding.Converter = new SelectedTabToBrushConverter();
                systemBinding.ConverterParameter = MainViewModel.TabType.SYSTEM;
                BindingOperations.SetBinding(systemBorder, System.Windows.Controls.Border.BackgroundProperty, systemBinding);

                // LAYOUT
                Border layoutBorder = LayoutButton.Template.FindName("skewedBorderForeground", this.LayoutButton) as Border;

                // Binding
                Binding layoutBinding = new Binding();
                layoutBinding.Path = new PropertyPath("TypeSelectedTab");
                layoutBinding.Source = new ViewModelLocator().Main;
                layoutBinding.Converter = new SelectedTabToBrushConverter();
                layoutBinding.ConverterParameter = MainViewModel.TabType.CAMERA_SETUP;
                BindingOperations.SetBinding(layoutBorder, System.Windows.Controls.Border.BackgroundProperty, layoutBinding);

                // TAGS
                Border tagsBorder = TagsButton.Template.FindName("skewedBorderForeground", this.TagsButton) as Border;

                // Binding
                Binding tagsBinding = new Binding();
                tagsBinding.Path = new PropertyPath("TypeSelectedTab");
                tagsBinding.Source = new ViewModelLocator().Main;
                tagsBinding.Converter = new SelectedTabToBrushConverter();
                tagsBinding.ConverterParameter = MainViewModel.TabType.TAGS;
                BindingOperations.SetBinding(tagsBorder, System.Windows.Controls.Border.BackgroundProperty, tagsBinding);

                // PREVIEW
                Border previewBorder = PreviewButton.Template.FindName("skewedBorderForeground", this.PreviewButton) as Border;

                // Binding
                Binding previewBinding = new Binding();
                previewBinding.Path = new PropertyPath("TypeSelectedTab");
                previewBinding.Source = new ViewModelLocator().Main;
                previewBinding.Converter = new SelectedTabToBrushConverter();
                previewBinding.ConverterParameter = MainViewModel.TabType.PREVIEW;
                BindingOperations.SetBinding(previewBorder, System.Windows.Controls.Border.BackgroundProperty, previewBinding);
                // End Timeline Menu managing colors

                // Add UI elements to a list. This will help changing between tabs due to the fact that Cameo uses a *fake* 
                // windows system that behaves independently.
                // If we changes this tabs from Visible -> Collapsed, which happens when someone changes the layout of the camera setup, Cameo seems to break up and stop rendering, so we need to
                // remove them from the visual tree:true, this will separate them from the visual tree (and notify Cameo about this fact), and add the new
                // user control we want.
                m_tabs.Add(new List<ContentControl> { this.SystemTab });
                m_tabs.Add(new List<ContentControl> { CamerasTab });
                // Index 2 is the only pair: camera setup plus spherical linking. Index 3 reuses
                // the same camera setup control alone. The indexes must match the numbers passed
                // to transitionToTab: 0 system, 1 cameras, 2 and 3 camera setup, 4 preview.
                m_tabs.Add(new List<ContentControl> { CameraSetupTab, SphericalLinkingTab });
                m_tabs.Add(new List<ContentControl> { CameraSetupTab });
                m_tabs.Add(new List<ContentControl> { PreviewTab });

                // Need to know which config tab "option" is selected. We don't change Tabs, just the content inside those tabs
                // To show the right dialogs and animate the overlay properly.
                AppConfigTab.Margin = new Thickness(-AppConfigTab.ActualWidth, 0, 0, 0);

                // Hands this window to the main view model. By this point m_tabs is filled and the
                // side panel is parked at minus its own width, the same margin hideSideMenu
                // animates to.
                m_locator.Main.init(this);
                
                // Stores in the window manager the bounds of the screen that holds the window.
                var screen = View.HelpersViews.Utils.GetScreen(this);
                m_locator.Main.WindowManager.ScreenWidth = screen.Bounds.Width;
                m_locator.Main.WindowManager.ScreenHeight = screen.Bounds.Height;

                // Every key press in the window is also forwarded to the shared InputController.
                KeyDown += new KeyEventHandler(InputController.Instance.KeyDown);

                // System information is collected with the OpenGL version reported by the GL
                // control, before the compatibility window and the system tab are initialised.
                SystemInfo.RetrieveInfo(openGLControl.OpenGL.Version);
                CompatibilityWindow.Init();
                m_locator.ViewModelSystemTab.Init();

                CameraSetupTab.Init();

                // The last configuration is loaded only when no unsupported characteristics were
                // found. If LoadLastConfigWithCallback returns false, the layout tab is
                // initialised here directly; if it returns true, InitLayoutTab has been passed to
                // it as the callback.
                if (m_locator.CompatibilityTab.UnsupportedCharacteristics == 0) {
                    if (!m_locator.Main.LoadLastConfigWithCallback(CameraSetupTab.InitLayoutTab)) {
                        CameraSetupTab.InitLayoutTab();
                    }
                }
                // The login window is requested whatever the compatibility result.
                m_locator.Main.WindowManager.ShowLoginWindow = true;

                // The window starts with no unsaved changes as far as the Closing check is
                // concerned.
                FileManager.Instance.IsDirty = false;

                logger.Info("Loaded MainWindow ends");
                // This flag is set last. openGLControl_OpenGLInitialized checks it, so OpenGL
                // error logging runs only while the window has not finished its first load.
                m_locator.Main.HasAlreadyBeenInit = true;
            };

            logger.Info("Closing listener");
            // Closing is cancelled and an exit confirmation is shown only when there are unsaved
            // changes, no forced close was asked for, and no unsupported characteristics exist.
            // Example: with IsDirty true, ForceClose false and UnsupportedCharacteristics 0, the
            // dialog appears; with UnsupportedCharacteristics 2, the window closes without asking.
            this.Closing += (sender, args) => {
                logger.Info("Closing MainWindow starts");
                if (FileManager.Instance.IsDirty && !FileManager.Instance.ForceClose && m_locator.CompatibilityTab.UnsupportedCharacteristics == 0)
                {
                    m_locator.Main.WindowManager.CloseAllWindows();
                    m_locator.Main.WindowManager.ShowConfirmExit = true;
                    args.Cancel = true;
                }
                else
                {
                    try
                    {
                        // Cleanup runs only on a close that goes ahead. If one step throws, the
                        // steps after it are skipped, the message is logged at Info level, and the
                        // window still closes.
                        m_locator.PreviewTab.deleteTemporalFolder();
                        m_locator.CamerasTab.DefaultValues();

                        FileManager.Instance.ClosePrevious();
                    }
                    catch(Exception e) {
                        logger.Info("Closing::" + e.Message);
                    }
                }
                logger.Info("Closing MainWindow ends");
            };

            logger.Info("Initialization of cameras tab with the cameo.");
            // Runs inside the constructor, so before the Loaded handler above.
            m_locator.CamerasTab.Init();
        }

        /// <summary>
        /// Logs the exception message and whether the runtime is terminating; it does not prevent
        /// termination.
        /// </summary>
        private static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            logger.Error("MyHandler caught : " +
                                e.Message);
            logger.Error("Runtime terminating: {0}", args.IsTerminating);
        }

        private void openGLControl_OpenGLInitialized(object sender, SharpGL.SceneGraph.OpenGLEventArgs args)
        {
            if (!m_locator.Main.HasAlreadyBeenInit)
            {            
                OpenGL openGL = args.OpenGL;
                uint error;
                // GetError returns one queued error per call, so the loop drains every pending
                // error until GL_NO_ERROR comes back.
                while ((error = openGL.GetError()) != OpenGL.GL_NO_ERROR)
                {
                    logger.Error("OpenGL error: " + openGL.GetErrorDescription(error));
                }
                logger.Info("OpenGL version: " + openGL.Version);
            }
        }


        /// <summary>
        /// Parameterless form used by the F1 RelayCommand; it forwards to the event-handler form
        /// with this window as sender.
        /// </summary>
        private void HandleEnglish()
        {
            HandleEnglish(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Same forwarding as HandleEnglish, for the Spanish culture.
        /// </summary>
        private void HandleSpanish()
        {
            HandleSpanish(this, new RoutedEventArgs());
        }

        private void HandleEnglish(object sender, RoutedEventArgs args)
        {
            // Skips reassigning CultureManager.UICulture when en-GB is already the UI culture.
            if (CultureManager.UICulture.Name == "en-GB")
                return;

            CultureInfo newCulture = new CultureInfo("en-GB");
            CultureManager.UICulture = newCulture;
        }

        private void HandleSpanish(object sender, RoutedEventArgs args)
        {
            // Skips reassigning CultureManager.UICulture when es-ES is already the UI culture.
            if (CultureManager.UICulture.Name == "es-ES")
                return;

            CultureInfo newCulture = new CultureInfo("es-ES");
            CultureManager.UICulture = newCulture;
        }

        #region Transitions

        /// <summary>
        /// Fades the outgoing control over _fadeOutDuration: it shrinks from 1.0 to 0.8, its
        /// opacity drops from 1 to 0, and its blur radius rises from 0 to 8. It is called from a
        /// background task, so Dispatcher.Invoke runs the body on the UI thread, where the control
        /// and storyboard may be touched.
        /// </summary>
        private void UnloadUserControl()
        {
            // Change size, blur and opacity. Animation with little delay.
            Dispatcher.Invoke(
                () => {
                    BlurEffect fadeBlur = new BlurEffect();
                    fadeBlur.Radius = 0.0;
                    fadeBlur.RenderingBias = RenderingBias.Performance;
                    fadeBlur.KernelType = KernelType.Gaussian;
                    fadeBlur.Freeze();
                    // The blur starts at radius 0, the animation's first value, so the control is
                    // sharp when the storyboard begins.
                    _fadeOutContentControl.Effect = fadeBlur;

                    var _animation = new Storyboard();

                    ScaleTransform _scale = new ScaleTransform(1.0, 1.0);
                    // An origin of 0.5, 0.5 scales around the centre instead of the top-left
                    // corner.
                    _fadeOutContentControl.RenderTransformOrigin = new Point(0.5, 0.5);
                    // A new ScaleTransform replaces any transform left by an earlier transition,
                    // so the RenderTransform.ScaleX and ScaleY paths below resolve to a
                    // ScaleTransform.
                    _fadeOutContentControl.RenderTransform = _scale;


                    DoubleAnimation _animationScaleX = new DoubleAnimation(1.0, 0.8, _fadeOutDuration);
                    Storyboard.SetTargetProperty(_animationScaleX, new PropertyPath("RenderTransform.ScaleX"));
                    Storyboard.SetTarget(_animationScaleX, _fadeOutContentControl);
                    _animation.Children.Add(_animationScaleX);

                    DoubleAnimation _animationScaleY = new DoubleAnimation(1.0, 0.8, _fadeOutDuration);
                    Storyboard.SetTargetProperty(_animationScaleY, new PropertyPath("RenderTransform.ScaleY"));
                    Storyboard.SetTarget(_animationScaleY, _fadeOutContentControl);
                    _animation.Children.Add(_animationScaleY);

                    DoubleAnimation _animationOpacity = new DoubleAnimation(1.0, 0.0, _fadeOutDuration);
                    Storyboard.SetTargetProperty(_animationOpacity, new PropertyPath("Opacity"));
                    Storyboard.SetTarget(_animationOpacity, _fadeOutContentControl);
                    _animation.Children.Add(_animationOpacity);


                    DoubleAnimation _animationBlur = new DoubleAnimation(0.0, 8.0, _fadeOutDuration);
                    Storyboard.SetTargetProperty(_animationBlur, new PropertyPath("Effect.Radius"));
                    Storyboard.SetTarget(_animationBlur, _fadeOutContentControl);
                    _animation.Children.Add(_animationBlur);

                    // The control is queued before Begin, so hideUserControl_Completed can dequeue
                    // it when this storyboard finishes.
                    m_fadeOutContentQueue.Enqueue(_fadeOutContentControl);
                    _animation.Completed += new EventHandler(hideUserControl_Completed);


                    _animation.Begin();
                }
            );
        }

        /// <summary>
        /// Mirror of UnloadUserControl for the incoming control: scale 1.5 to 1.0, opacity 0 to 1
        /// and blur 8 to 0 over _fadeInDuration, followed by showUserControl_Completed.
        /// </summary>
        private void ShowNewUserControl()
        {

            Dispatcher.Invoke(
                () => {

                    // The 150 ms sleep runs inside Dispatcher.Invoke, so it holds the UI thread
                    // before the incoming control is made visible.
                    Thread.Sleep(150);
                    // Made visible before animating, because hideUserControl_Completed or
                    // transitionToTab may have collapsed it on an earlier pass.
                    _fadeInContentControl.Visibility = Visibility.Visible;

                    BlurEffect fadeBlur = new BlurEffect();
                    // Starts fully blurred to match the blur animation's first value of 8.
                    fadeBlur.Radius = 8.0;
                    fadeBlur.RenderingBias = RenderingBias.Performance;
                    fadeBlur.KernelType = KernelType.Gaussian;
                    fadeBlur.Freeze();
                    _fadeInContentControl.Effect = fadeBlur;

                    var _animation = new Storyboard();

                    ScaleTransform _scale = new ScaleTransform(1.0, 1.0);
                    _fadeInContentControl.RenderTransformOrigin = new Point(0.5, 0.5);
                    _fadeInContentControl.RenderTransform = _scale;


                    DoubleAnimation _animationScaleX = new DoubleAnimation(1.5, 1.0, _fadeInDuration);
                    Storyboard.SetTargetProperty(_animationScaleX, new PropertyPath("RenderTransform.ScaleX"));
                    Storyboard.SetTarget(_animationScaleX, _fadeInContentControl);
                    _animation.Children.Add(_animationScaleX);

                    DoubleAnimation _animationScaleY = new DoubleAnimation(1.5, 1.0, _fadeInDuration);
                    Storyboard.SetTargetProperty(_animationScaleY, new PropertyPath("RenderTransform.ScaleY"));
                    Storyboard.SetTarget(_animationScaleY, _fadeInContentControl);
                    _animation.Children.Add(_animationScaleY);

                    DoubleAnimation _animationOpacity = new DoubleAnimation(0.0, 1.0, _fadeInDuration);
                    Storyboard.SetTargetProperty(_animationOpacity, new PropertyPath("Opacity"));
                    Storyboard.SetTarget(_animationOpacity, _fadeInContentControl);
                    _animation.Children.Add(_animationOpacity);


                    DoubleAnimation _animationBlur = new DoubleAnimation(8.0, 0.0, _fadeInDuration);
                    Storyboard.SetTargetProperty(_animationBlur, new PropertyPath("Effect.Radius"));
                    Storyboard.SetTarget(_animationBlur, _fadeInContentControl);
                    _animation.Children.Add(_animationBlur);

                    _animation.Completed += new EventHandler(showUserControl_Completed);
                    _animation.Begin();
                }
            );
        }
        
        /// <summary>
        /// Switches the displayed content to index tab in m_tabs. Example: moving from 1 to 2 with
        /// spherical mode on fades out the cameras tab and fades in the spherical linking tab, item
        /// 1 at index 2. If tab equals m_currentTab, only a fade-in runs, and only when spherical
        /// mode or the selected tab type has changed since the last call.
        /// </summary>
        public void transitionToTab(int tab)
        {       
            // Leaving the tags view while spherical mode is on sends the selection back to camera
            // setup. The second argument equals ShowConfig in both branches.
            if ((new ViewModelLocator().Main.TypeSelectedTab == MainViewModel.TabType.TAGS) && new ViewModelLocator().AppConfigTab.IsSphericalActive)
            {
                if(new ViewModelLocator().Main.ShowConfig)
                {
                    new ViewModelLocator().Main.selectTab(MainViewModel.TabType.CAMERA_SETUP,true);
                }
                else
                {
                    new ViewModelLocator().Main.selectTab(MainViewModel.TabType.CAMERA_SETUP,false);
                }
            }
            // For a pair, visibility is set here at once: the item that matches the current
            // spherical flag is shown and the other is collapsed. That shown item becomes the
            // fade-out target.
            if (m_tabs[m_currentTab].Count == 1)
            {
                _fadeOutContentControl = m_tabs[m_currentTab][0];
            }
            else if (m_tabs[m_currentTab].Count > 1)
            {
                if (!new ViewModelLocator().AppConfigTab.IsSphericalActive)
                {
                    _fadeOutContentControl = m_tabs[m_currentTab][0];
                    m_tabs[m_currentTab][0].Visibility = Visibility.Visible;
                    m_tabs[m_currentTab][1].Visibility = Visibility.Collapsed;
                }
                else
                {
                    _fadeOutContentControl = m_tabs[m_currentTab][1];
                    m_tabs[m_currentTab][0].Visibility = Visibility.Collapsed;
                    m_tabs[m_currentTab][1].Visibility = Visibility.Visible;
                }
            }


            // Incoming control: a single entry uses its only item; a pair uses item 0 when
            // spherical mode is off and item 1 when it is on.
            if (m_tabs[tab].Count == 1)
            {
                _fadeInContentControl = m_tabs[tab][0];
            }
            else if (m_tabs[tab].Count > 1)
            {
                if (!new ViewModelLocator().AppConfigTab.IsSphericalActive)
                {
                    _fadeInContentControl = m_tabs[tab][0];
                }
                else
                {
                    _fadeInContentControl = m_tabs[tab][1];
                }
            }

            // For a different tab, fade-out and fade-in are started on separate tasks. Each one
            // marshals onto the UI thread through Dispatcher.Invoke, so their bodies run there one
            // after the other.
            if (m_currentTab != tab)
            {
                // If we changes this tabs from Visible -> Collapsed, Cameo will stop rendering and go crazy, so we need to
                // remove them from the visual tree: this will separate them from the visual tree (and notify Cameo about this fact), and add the new
                // user control we want.
                Task.Factory.StartNew(() => { UnloadUserControl(); });
                Task.Factory.StartNew(() => { ShowNewUserControl(); });

                // Cleared again by hideUserControl_Completed once the fade-out finishes.
                m_isTransitioning = true;
            }
            else
            {
                // Re-render.
                if ((m_isCurrentTabSpherical != new ViewModelLocator().AppConfigTab.IsSphericalActive) || m_currentType != new ViewModelLocator().Main.TypeSelectedTab)
                {
                    // Example: staying on index 2 while spherical mode turns on selects item 1
                    // above, collapses item 0 and fades item 1 in; nothing fades out.
                    Task.Factory.StartNew(() => { ShowNewUserControl(); });
                }
            }
            // Recorded after the comparisons above, so the next call compares against the values
            // from this one.
            m_currentType = new ViewModelLocator().Main.TypeSelectedTab;
            m_currentTab = tab;
            m_isCurrentTabSpherical = new ViewModelLocator().AppConfigTab.IsSphericalActive;
            m_isCurrentTabTag = new ViewModelLocator().Main.ShowTagsMenu;
            // With the tags menu open on camera setup, the flag is cleared. When a pending layout
            // change targets the tags view, the buffered tags menu flag is restored instead.
            if (new ViewModelLocator().Main.ShowTagsMenu && new ViewModelLocator().Main.TypeSelectedTab == MainViewModel.TabType.CAMERA_SETUP)
            {
                new ViewModelLocator().Main.ShowTagsMenu = false;
            }
            else if (new ViewModelLocator().Main.HasToChangeCameraSetupLayout && new ViewModelLocator().Main.TypeSelectedTab == MainViewModel.TabType.TAGS)
            {
                new ViewModelLocator().Main.ShowTagsMenu = new ViewModelLocator().Main.BufferedShowTagsMenu;
            }
        }

        /// <summary>
        /// Runs when a fade-in storyboard completes. It applies a pending manual layout change and
        /// then dims the new content if the config panel is open.
        /// </summary>
        private void showUserControl_Completed(object sender, EventArgs e)
        {
            // Set conditional layout on the means of the mannual layout selection
            if (new ViewModelLocator().Main.HasToChangeCameraSetupLayout)
            {
                // Applies the buffered tags menu flag and clears the pending change. When the tags
                // menu ends up shown, the selected tab type becomes TAGS.
                new ViewModelLocator().Main.ShowTagsMenu = new ViewModelLocator().Main.BufferedShowTagsMenu;
                new ViewModelLocator().Main.HasToChangeCameraSetupLayout = false;
                if(new ViewModelLocator().Main.ShowTagsMenu)
                {
                    new ViewModelLocator().Main.TypeSelectedTab = MainViewModel.TabType.TAGS;
                }
            }

            // Fade in solid color
            if (new ViewModelLocator().Main.ShowConfig)
            {
                Storyboard st = new Storyboard();
                // 0.4 is the opacity showSideMenu gives the content, so new content under an open
                // config panel matches it.
                DoubleAnimation o = new DoubleAnimation(1.0, 0.4, _fadeInDuration);
                Storyboard.SetTargetProperty(o, new PropertyPath("Opacity"));
                Storyboard.SetTarget(o, _fadeInContentControl);
                st.Children.Add(o);

                st.Begin();
            }
        }

        private void hideUserControl_Completed(object sender, EventArgs e)
        {
            // Get last UserControl faded out and hide it, cleaning up contents (and removing effect from the UI tree)
            ContentControl _fadeOutContent = m_fadeOutContentQueue.Dequeue();
            _fadeOutContent.Visibility = Visibility.Collapsed;
            _fadeOutContent.Effect = null;

            // Clears the flag set by transitionToTab. With several transitions in flight, the
            // first fade-out to complete clears it.
            m_isTransitioning = false;
        }

        /// <summary>
        /// Slides the config panel to minus its width and returns the current content and
        /// ShadowLarge to full opacity and zero margin over 0.65 s. The content is chosen as in
        /// transitionToTab: a pair uses item 1 only when spherical mode is on. These animations
        /// give only a target value, so they start from each property's current value; a call
        /// midway through showSideMenu reverses from wherever it has reached.
        /// </summary>
        public void hideSideMenu()
        {
            ContentControl fadeContent = null;
            if (m_tabs[m_currentTab].Count == 1)
            {
                fadeContent = m_tabs[m_currentTab][0];
            }
            else if (m_tabs[m_currentTab].Count > 1)
            {
                if (!new ViewModelLocator().AppConfigTab.IsSphericalActive)
                {
                    fadeContent = m_tabs[m_currentTab][0];
                }
                else
                {
                    fadeContent = m_tabs[m_currentTab][1];
                }
            }

            var duration = new Duration(TimeSpan.FromSeconds(0.65));
            var panelStoryboard = new Storyboard();

            // New Animation
            var finalPosition = new Thickness(-AppConfigTab.ActualWidth, 0, 0, 0);

            var panelAnimation = new ThicknessAnimation(finalPosition, duration);
            Storyboard.SetTargetProperty(panelAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(panelAnimation, AppConfigTab);

            panelStoryboard.Children.Add(panelAnimation);

            DoubleAnimation contentFade = new DoubleAnimation(1.0, duration);
            Storyboard.SetTargetProperty(contentFade, new PropertyPath("Opacity"));
            Storyboard.SetTarget(contentFade, fadeContent);
            panelStoryboard.Children.Add(contentFade);

            // Transition Animation
            var contentPosition = new Thickness(0, 0, 0, 0);

            var contentAnimation = new ThicknessAnimation(contentPosition, duration);
            Storyboard.SetTargetProperty(contentAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(contentAnimation, fadeContent);
            panelStoryboard.Children.Add(contentAnimation);

            panelStoryboard.Begin();

            Duration shadowDuration = new Duration(TimeSpan.FromSeconds(0.65));
            Storyboard shadowStoryboard = new Storyboard();

            // New Animation
            DoubleAnimation shadowFade = new DoubleAnimation(1.0, shadowDuration);
            Storyboard.SetTargetProperty(shadowFade, new PropertyPath("Opacity"));
            Storyboard.SetTarget(shadowFade, ShadowLarge);
            shadowStoryboard.Children.Add(shadowFade);

            // Transition Animation
            var shadowPosition = new Thickness(0, 0, 0, 0);

            var shadowAnimation = new ThicknessAnimation(shadowPosition, shadowDuration);
            Storyboard.SetTargetProperty(shadowAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(shadowAnimation, ShadowLarge);
            shadowStoryboard.Children.Add(shadowAnimation);

            shadowStoryboard.Begin();
        }

        /// <summary>
        /// Reverse of hideSideMenu. The panel slides to margin 0, while the content and ShadowLarge
        /// fade to 0.4 opacity and take a right margin of minus the panel's width. Example: with an
        /// ActualWidth of 300, the content's target margin is (0, 0, -300, 0).
        /// </summary>
        public void showSideMenu()
        {
            ContentControl fadeContent = null;
            if (m_tabs[m_currentTab].Count == 1)
            {
                fadeContent = m_tabs[m_currentTab][0];
            }
            else if (m_tabs[m_currentTab].Count > 1)
            {
                if (!new ViewModelLocator().AppConfigTab.IsSphericalActive)
                {
                    fadeContent = m_tabs[m_currentTab][0];
                }
                else
                {
                    fadeContent = m_tabs[m_currentTab][1];
                }
            }

            var duration = new Duration(TimeSpan.FromSeconds(0.65));
            var panelStoryboard = new Storyboard();

            // New Animation
            var finalPosition = new Thickness(0, 0, 0, 0);

            var panelAnimation = new ThicknessAnimation(finalPosition, duration);
            Storyboard.SetTargetProperty(panelAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(panelAnimation, AppConfigTab);

            panelStoryboard.Children.Add(panelAnimation);

            DoubleAnimation contentFade = new DoubleAnimation(0.4, duration);
            Storyboard.SetTargetProperty(contentFade, new PropertyPath("Opacity"));
            Storyboard.SetTarget(contentFade, fadeContent);
            panelStoryboard.Children.Add(contentFade);

            // Transition Animation
            var contentPosition = new Thickness(0, 0, -AppConfigTab.ActualWidth, 0);

            var contentAnimation = new ThicknessAnimation(contentPosition, duration);
            Storyboard.SetTargetProperty(contentAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(contentAnimation, fadeContent);
            panelStoryboard.Children.Add(contentAnimation);

            panelStoryboard.Begin();

            Storyboard shadowStoryboard = new Storyboard();

            // New Animation
            DoubleAnimation shadowFade = new DoubleAnimation(0.4, duration);
            Storyboard.SetTargetProperty(shadowFade, new PropertyPath("Opacity"));
            Storyboard.SetTarget(shadowFade, ShadowLarge);
            shadowStoryboard.Children.Add(shadowFade);

            // Transition Animation
            var shadowPosition = new Thickness(0, 0, -AppConfigTab.ActualWidth, 0);

            var shadowAnimation = new ThicknessAnimation(shadowPosition, duration);
            Storyboard.SetTargetProperty(shadowAnimation, new PropertyPath("Margin"));
            Storyboard.SetTarget(shadowAnimation, ShadowLarge);
            shadowStoryboard.Children.Add(shadowAnimation);

            shadowStoryboard.Begin();
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking outside the panel closes it, but only while no dialog window is open.
            // changeTab(CONFIG) while the panel is open is what closes it.
            if (new ViewModelLocator().Main.ShowConfig && !new ViewModelLocator().Main.WindowManager.IsWindowOpened)
            {
                new ViewModelLocator().Main.changeTab((int)MainViewModel.TabType.CONFIG);
            }
        }

        #endregion

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete marks the selected camera for removal and asks for confirmation, and it only
            // does so on the camera setup tab (planar or spherical layout tab).
            if (m_locator.Main.TypeSelectedTab == MainViewModel.TabType.CAMERA_SETUP && e.Key == Key.Delete)
            {
                m_locator.CurrentLayoutTab.MarkedToRemoveProjectorID = m_locator.CurrentLayoutTab.SelectedItem;
                new ViewModelLocator().Main.WindowManager.ShowRemoveCamera = true;
            }
            else if (m_locator.Main.WindowManager.ShowLoginWindow && e.Key == Key.Enter)
            {
                // This branch is reached for any key other than Delete on camera setup, so Enter
                // submits the login from any tab while the login window is shown.
                LoginWindow.Login();
            }
            // Every key-up is marked handled, including keys that neither branch acts on.
            e.Handled = true;
        }
        
        private void OpenCompatibilityButton_Click(object sender, RoutedEventArgs e)
        {
            // Requests the compatibility window through the window manager's flag.
            m_locator.Main.WindowManager.ShowCompatibilityWindow = true;
        }
    }
}
