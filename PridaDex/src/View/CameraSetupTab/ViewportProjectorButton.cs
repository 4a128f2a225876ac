using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Input;
using PridaDex.View.Converters;
using System.Windows.Data;

namespace PridaDex.View.CameraSetupTab
{
    /// <summary>
    /// This button controls are show along the edition of projectors and are responsible of move the projector over the designer environment.
    /// All the logic is the same inside this class, we just change the icon of it.
    /// </summary> 
    public class ViewportProjectorButton : ViewportButton
    {
        /// <summary>
        /// Path width used to create the button viewport
        /// </summary>
        private const int PATH_GEOMETRY_WIDTH = 20;   
        
        /// <summary>
        /// Constructor of ViewportProjectorButton
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="clickEvent"></param>
        /// <param name="doubleClickEvent"></param>
        /// <param name="position"></param>
        /// <param name="viewport"></param>
        /// <param name="style"></param>
        /// <param name="editionMode"></param>
        public ViewportProjectorButton(Geometry geometry, RoutedEventHandler clickEvent, MouseButtonEventHandler doubleClickEvent, Point3D position, DesignerViewport viewport, Style style,
                              ProjectorDriver.Tool editionMode, double buttonLength, ProjectorDriver projectorDriver) :
            base(geometry, clickEvent, doubleClickEvent, position, viewport, style, buttonLength)
        {

            //If an edition mode is given, we bind the button background to the currently selected edition tool.
            if (editionMode != ProjectorDriver.Tool.NONE)
            {
                // The background is bound to the driver's ToolProperty. The converter receives
                // this button's tool as its parameter, so only the button matching the active tool
                // is highlighted.
                Binding binding = new Binding();
                binding.Path = new PropertyPath("ToolProperty");
                binding.Source = projectorDriver;
                binding.Converter = new SelectedEditModeToBrushConverter();
                binding.ConverterParameter = editionMode;

                // With Tool.NONE no binding is set, and the background comes from the style alone.
                BindingOperations.SetBinding(m_button, Button.BackgroundProperty, binding);
            }

        }
    }
}
