using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.Collections
{
    /// <summary>
    /// Notifies listeners of dynamic changes, such as when items get added and removed or the whole list is
    /// refreshed.
    /// </summary>
    /// <typeparam name="T">Type of item</typeparam>
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, IObservableCollection<T>
    {
    }
}
