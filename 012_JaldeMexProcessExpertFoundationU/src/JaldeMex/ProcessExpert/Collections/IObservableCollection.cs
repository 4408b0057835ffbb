using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Collections
{
    /// <summary>
    /// A list that notifies listeners when items are added, removed or the whole list is refreshed.
    /// </summary>
    /// <typeparam name="T">Type of item</typeparam>
    public interface IObservableCollection<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
    }
}
