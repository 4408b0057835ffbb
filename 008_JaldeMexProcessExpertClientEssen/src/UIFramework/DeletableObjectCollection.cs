/*
 * Keeps an observable list of view models and drops and disposes an item once that item raises
 * ModelDeleted. Every add path ignores a null argument, records the item in a private tracking
 * list, puts it in the visible collection and subscribes to its ModelDeleted. A deletion is posted
 * to the WPF dispatcher, which then calls Remove to unsubscribe, dispose and take the item out.
 * Disposing the collection walks the tracking list and unsubscribes and disposes each entry, and a
 * second Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    public class DeletableObjectCollection<T> : ObservableCollection<T>, IDisposable where T : ViewModelBase
    {
        private bool disposed;

        /// <summary>
        /// Add and Remove hide the base members rather than override them, so calls made through an
        /// ObservableCollection&lt;T&gt; or Collection&lt;T&gt; reference skip the tracking and
        /// subscription done here.
        /// </summary>
        public new void Add(T item)
        {
            if (item == null)
            {
                return;
            }
            this.itemViewModels.Add(item);
            base.Add(item);
            item.ModelDeleted += Delete;
        }

        public void AddRange(IList<T> list)
        {
            if (list == null)
            {
                return;
            }
            // Each item of the given list joins the tracking list, after any items added before.
            foreach (T item in list)
            {
                this.itemViewModels.Add(item);
                base.Add(item);
                item.ModelDeleted += Delete;
            }
        }

        public void InsertNewItem(int index, T item)
        {
            if (item == null)
            {
                return;
            }
            this.itemViewModels.Add(item);
            base.Insert(index, item);
            item.ModelDeleted += Delete;
        }

        public new bool Remove(T item)
        {
            item.ModelDeleted -= Delete;
            item.Dispose();
            return base.Remove(item);
        }
  
        private void Delete(object sender, EventArgs e)
        {
            // Removal is queued on the UI dispatcher instead of run inside the event handler, so
            // the bound collection changes on the dispatcher thread; this needs
            // Application.Current to be set.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                    {
                                                        Remove(sender as T);
                                                        ((T)sender).Dispose();
                                                    }));
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                CleanUpManagedResources();
            }
            
            this.disposed = true;
        }

        private void CleanUpManagedResources()
        {
            foreach (var viewModel in this.itemViewModels)
            {
                viewModel.ModelDeleted -= Delete;
                viewModel.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Entries are only ever appended here, and Remove does not take them out, so Dispose
        /// reaches every item ever added.
        /// </summary>
        private IList<T> itemViewModels = new List<T>();
    }
}
