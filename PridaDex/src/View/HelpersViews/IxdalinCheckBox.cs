/*
 * Derives from CheckBox and adds no members, so it behaves like one.
 */
using System.Windows.Controls;

namespace PridaDex.View.HelpersViews
{
    public class IxdalinCheckBox : CheckBox
    {
    }
}
