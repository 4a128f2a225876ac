/*
 * Wraps a camera for one checklist row. Name and IP read straight through to the wrapped camera,
 * so they have no state of their own. IsChecked is the only state here, and it raises
 * PropertyChanged so a bound tick box and code that sets IsChecked stay in step.
 */
using System.ComponentModel;
using Solrovio.Model;

namespace PridaDex.View.HelpersViews
{
    /// <summary>
    /// A found camera in AddCameraWindow's list, with the tick that picks it for the stitch.
    /// </summary>
    public class CheckedListIxdalinCamera : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public CheckedListIxdalinCamera(IxdalinCamera camera)
        {
            Camera = camera;
        }

        public IxdalinCamera Camera { get; private set; }

        public string Name
        {
            get { return Camera.Name; }
        }

        public string IP
        {
            get { return Camera.IPAddress; }
        }

        private bool b_isChecked;
        public bool IsChecked
        {
            get { return b_isChecked; }
            set
            {
                // The event fires on every set, including one that leaves the value unchanged.
                b_isChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }
    }
}
