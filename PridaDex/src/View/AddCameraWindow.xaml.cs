/*
 * Shows the camera tab's found cameras as a checkable list sorted by IP and hands the ticked ones
 * to the stitch. Each time the control becomes visible, it darkens the background and starts a
 * scan. It also subscribes once to the tab's Cameras collection and rebuilds the list. Every later
 * change to Cameras queues another rebuild on the UI thread. A rebuild copies the cameras under
 * CameraListLock and restores ticks by IP address.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PridaDex.View.Comparer;
using PridaDex.View.HelpersViews;
using PridaDex.ViewModel;
using NLog;

namespace PridaDex.View
{
    /// <summary>
    /// The cameras the finder has found, sorted by IP; the ticked ones are added to the stitch.
    /// Opening it starts a scan; rows keep their tick across rescans.
    /// </summary>
    public partial class AddCameraWindow : UserControl
    {
        private static Logger m_logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Rows are rebuilt from the tab's Cameras on each refresh rather than edited in place.
        /// </summary>
        private ObservableCollection<CheckedListIxdalinCamera> m_items = new ObservableCollection<CheckedListIxdalinCamera>();
        private ListSortDirection m_sortDirection = ListSortDirection.Ascending;
        /// <summary>
        /// Keeps OnCamerasChanged from being subscribed again on each show; it is never
        /// unsubscribed.
        /// </summary>
        private bool b_listening = false;

        public AddCameraWindow()
        {
            m_logger.Info("Starts");
            InitializeComponent();
            FoundCamerasList.ItemsSource = m_items;
            ((ListCollectionView)CollectionViewSource.GetDefaultView(m_items)).CustomSort = IPComparer.Get(m_sortDirection);
            IsVisibleChanged += Control_IsVisibleChanged;
            new ViewModelLocator().CamerasTab.CloseAddCameraWindowAction = () => Visibility = Visibility.Collapsed;
            m_logger.Info("Ends");
        }

        private void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                Utils.applyFadeToBlackEffect();
                ViewModelCamerasTab camerasTab = new ViewModelLocator().CamerasTab;
                if (!b_listening)
                {
                    camerasTab.Cameras.CollectionChanged += OnCamerasChanged;
                    b_listening = true;
                }
                // The Refresh right after the scan shows what Cameras already holds; later finds
                // arrive through OnCamerasChanged.
                camerasTab.ScanCameraCommand.Execute(null);
                Refresh();
            }
            else
            {
                Utils.removeFadeToBlackEffect();
            }
        }

        /// <summary>
        /// The finder adds cameras on worker threads; the list is rebuilt on the UI thread.
        /// </summary>
        private void OnCamerasChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // BeginInvoke queues the rebuild without waiting, so several quick changes queue
            // several rebuilds.
            Dispatcher.BeginInvoke((Action)Refresh);
        }

        private void Refresh()
        {
            ViewModelCamerasTab camerasTab = new ViewModelLocator().CamerasTab;
            // Ticks are captured by IP before the rows are cleared; a camera whose IP changed
            // loses its tick, and all cameras sharing a ticked IP get one.
            var ticked = m_items.Where(item => item.IsChecked).Select(item => item.IP).ToList();
            m_items.Clear();
            // Cameras is enumerated while holding the tab's CameraListLock.
            lock (camerasTab.CameraListLock)
            {
                foreach (var camera in camerasTab.Cameras)
                {
                    m_items.Add(new CheckedListIxdalinCamera(camera) { IsChecked = ticked.Contains(camera.IPAddress) });
                }
            }
        }

        private void IPHeader_Click(object sender, RoutedEventArgs e)
        {
            m_sortDirection = (m_sortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
            ((ListCollectionView)CollectionViewSource.GetDefaultView(m_items)).CustomSort = IPComparer.Get(m_sortDirection);
        }

        private void RescanButton_Click(object sender, RoutedEventArgs e)
        {
            new ViewModelLocator().CamerasTab.ScanCameraCommand.Execute(null);
            Refresh();
        }

        private void AddManuallyButton_Click(object sender, RoutedEventArgs e)
        {
            new ViewModelLocator().Main.WindowManager.AddCameraManuallyInstance.Visibility = Visibility.Visible;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            new ViewModelLocator().CamerasTab.AddSelectedCamerasToStitch(m_items.Where(item => item.IsChecked).Select(item => item.Camera).ToList());
            // Ticks are cleared after handing over, so the next Add does not send the same cameras
            // again.
            foreach (var item in m_items)
            {
                item.IsChecked = false;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
