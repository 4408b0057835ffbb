using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Base view model class implementing INotifyPropertyChanged interface
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members
        /// <summary>
        /// PropertyChanged event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handler to call PropertyChanged event handler 
        /// </summary>
        /// <param name="propertyName">name of the property changed</param>
        public void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged is read twice. A handler removed on another thread between the check
            // and the call can cause a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
