/*
 * Lets code that holds only an INotifyCollectionChanged reference release the collection. It is
 * disposed if it also implements IDisposable, and nothing happens otherwise. A null reference also
 * does nothing, because the as cast then yields null.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace JaldeMex.ProcessExpert.Collections
{
    /// <summary>
    /// This class has various extension methods for the ObservableCollections e.g. Dispose method.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Disposes INotifyCollectionChanged
        /// </summary>
        /// <param name="collection">Instance of INotifyCollectionChanged</param>
        public static void Dispose(this INotifyCollectionChanged collection)
        {
            var disposable = collection as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
