using System.Windows;

namespace PridaDex
{
    /// <summary>
    /// The configurator: holds the view model locator as the resource "Locator" and opens
    /// MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
