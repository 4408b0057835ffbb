using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// Decides which entities a filtered view of a reference list keeps.
    /// </summary>
    public interface ITypeFilterCollection
    {
        bool Matches(object item);
    }

    /// <summary>
    /// Entity types, given as types or by their names; an entity matches when its type or one of
    /// its base types is among them. Enumerates the names.
    /// </summary>
    public class TypeFilterCollection : ITypeFilterCollection, IEnumerable<string>
    {
        private readonly List<string> names = new List<string>();
        private readonly List<Type> types = new List<Type>();

        public void Add(Type type)
        {
            this.types.Add(type);
            this.names.Add(type.Name);
        }

        public void Add(string entityName)
        {
            this.names.Add(entityName);
        }

        public bool Matches(object item)
        {
            if (item == null)
            {
                return false;
            }

            if (this.types.Any(t => t.IsInstanceOfType(item)))
            {
                return true;
            }

            for (var type = item.GetType(); type != null; type = type.BaseType)
            {
                if (this.names.Contains(type.Name) || this.names.Contains(type.FullName))
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return this.names.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// The entries of a reference list that a filter keeps, in the list's order; follows the list's
    /// changes while it raises them, until disposed.
    /// </summary>
    public sealed class FilteredReferences<T> : ObservableCollection<T>, IDisposable where T : class
    {
        private readonly IEnumerable<T> source;
        private readonly ITypeFilterCollection filter;

        public FilteredReferences(IEnumerable<T> source, ITypeFilterCollection filter)
        {
            this.source = source;
            this.filter = filter;
            this.Refresh();
            var notifying = source as INotifyCollectionChanged;
            if (notifying != null)
            {
                notifying.CollectionChanged += this.OnSourceChanged;
            }
        }

        public void Dispose()
        {
            var notifying = this.source as INotifyCollectionChanged;
            if (notifying != null)
            {
                notifying.CollectionChanged -= this.OnSourceChanged;
            }
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Refresh();
        }

        private void Refresh()
        {
            var kept = this.source.Where(this.filter.Matches).ToList();
            if (kept.SequenceEqual(this))
            {
                return;
            }

            this.Items.Clear();
            foreach (var item in kept)
            {
                this.Items.Add(item);
            }

            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public static class FilteredReferencesExtensions
    {
        /// <summary>
        /// One filtered view of the list per filter, in the order of the filters.
        /// </summary>
        public static List<FilteredReferences<T>> CreateListOfFilteredReferences<T>(this IEnumerable<T> source, IEnumerable<ITypeFilterCollection> filters) where T : class
        {
            return filters.Select(f => new FilteredReferences<T>(source, f)).ToList();
        }
    }
}
