using GalaSoft.MvvmLight;
using Solrovio.Data;

namespace PridaDex.ViewModel
{
    /// <summary>
    /// Base of the wizard's view models: a property change can also mark the open scene as
    /// changed, so closing asks to save it.
    /// </summary>
    public class ViewModelController : ViewModelBase
    {
        /// <summary>
        /// The unsaved-changes flag of the scene, shared by every view model.
        /// </summary>
        public bool IsDirty
        {
            get { return FileManager.Instance.IsDirty; }
            set { FileManager.Instance.IsDirty = value; }
        }

        public void RaisePropertyChanged(string propertyName, bool isDirty)
        {
            if (isDirty)
            {
                IsDirty = true;
            }
            RaisePropertyChanged(propertyName);
        }
    }
}
