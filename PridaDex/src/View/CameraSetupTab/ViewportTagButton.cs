/*
 * A ViewportButton that passes every argument to the base constructor that takes a scale
 * transform, so it never attaches a double-click handler and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace PridaDex.View.CameraSetupTab
{
    public class ViewportTagButton : ViewportButton
    {
        /// <summary>
        /// Constructor of ViewportTagButton.
        /// </summary>
        public ViewportTagButton(Geometry geometry, RoutedEventHandler clickEvent, Point3D position, DesignerViewport viewport, Style style, double buttonLength, ScaleTransform3D scaleTransform) : 
            base(geometry, clickEvent, position, viewport, style, buttonLength, scaleTransform)
        {         
        }
	}
}
