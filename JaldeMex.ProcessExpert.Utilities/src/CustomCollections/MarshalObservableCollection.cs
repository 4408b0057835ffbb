using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace JaldeMex.ProcessExpert.Utilities.CustomCollections
{
    /// <summary>
    /// An observable collection whose change notices reach its listeners on the UI thread, so a
    /// view bound to it can be filled from another thread.
    /// </summary>
    public class MarshalObservableCollection<T> : ObservableCollection<T>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                dispatcher.Invoke(() => base.OnCollectionChanged(e));
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                dispatcher.Invoke(() => base.OnPropertyChanged(e));
            }
        }
    }
}
