using PridaDex.View.CameraSetupTab;
using System.Windows;
using System.Windows.Controls;

namespace PridaDex.View.HelpersViews
{
    public class IxdalinListBox : ListBox
    {
        
        static IxdalinListBox()
        {
            // Makes the control use a style keyed to IxdalinListBox, not the ListBox style, so a
            // matching default style must exist in the theme.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IxdalinListBox), new FrameworkPropertyMetadata(typeof(IxdalinListBox)));
        }

    }
}
