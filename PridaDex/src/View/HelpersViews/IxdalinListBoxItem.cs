/*
 * A ListBoxItem with three dependency properties that describe an icon: its geometry, its brush
 * and its visibility. The static constructor points DefaultStyleKey at this type. WPF then looks
 * up a theme style keyed by IxdalinListBoxItem and does not use the ListBoxItem style. The three
 * properties only show up on screen through that style's template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PridaDex.View.HelpersViews
{
    /// <summary>
    /// A list row with an icon (PathData drawn in PathColor) before its content; the template is
    /// in Themes/Generic.xaml.
    /// </summary>
    public class IxdalinListBoxItem : ListBoxItem
    {
        public static readonly DependencyProperty PathDataProperty =
            DependencyProperty.Register("PathData", typeof(Geometry), typeof(IxdalinListBoxItem));
        public static readonly DependencyProperty PathColorProperty =
            DependencyProperty.Register("PathColor", typeof(Brush), typeof(IxdalinListBoxItem));
        /// <summary>
        /// PathData and PathColor are registered without metadata, so they default to null. This
        /// property instead starts as Collapsed, so a template bound to it keeps the icon hidden
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty PathVisibilityProperty =
            DependencyProperty.Register("PathVisibility", typeof(Visibility), typeof(IxdalinListBoxItem), new PropertyMetadata(Visibility.Collapsed));

        static IxdalinListBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IxdalinListBoxItem), new FrameworkPropertyMetadata(typeof(IxdalinListBoxItem)));
        }

        public Geometry PathData
        {
            get { return (Geometry)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        public Brush PathColor
        {
            get { return (Brush)GetValue(PathColorProperty); }
            set { SetValue(PathColorProperty, value); }
        }

        public Visibility PathVisibility
        {
            get { return (Visibility)GetValue(PathVisibilityProperty); }
            set { SetValue(PathVisibilityProperty, value); }
        }
    }
}
