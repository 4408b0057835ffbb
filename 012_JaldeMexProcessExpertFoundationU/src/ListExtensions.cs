namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provider class for extension methods for IList
    /// This class provides extension methods to IList to add/remove items as a range.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Extension method to insert item into a sorted list
        /// </summary>
        /// <typeparam name="T">Generic item type in IList</typeparam>
        /// <param name="sortedList">Sorted list</param>
        /// <param name="item">Item to be added in sorted order</param>
        public static void SortedAdd<T>(this IList<T> sortedList, T item) where T : IComparable<T>
        {
            // This uses the type's default ordering through Comparer<T>.Default.
            SortedAdd(sortedList, item, Comparer<T>.Default);
        }

        /// <summary>
        /// Adds a new item to a sorted list at the proper sorted position.
        /// </summary>
        /// <typeparam name="T">Generic item type in IList</typeparam>
        /// <param name="sortedList">Sorted list</param>
        /// <param name="item">Item to be added in sorted order</param>
        /// <param name="comparer">Comparer object used to compare items</param>
        public static void SortedAdd<T>(this IList<T> sortedList, T item, IComparer<T> comparer)
        {
            if (sortedList == null)
            {
                throw new ArgumentNullException("sortedList");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // The scan runs from the end backwards. Appending in order stops at once, so already
            // ordered input costs one compare per add.
            int i = sortedList.Count - 1;
            for (; i >= 0; i--)
            {
                // Using <= puts the new item after any equal items, which keeps the insertion
                // order stable. Adding 2 to [1,2,3] gives [1,2,2,3] with the new 2 second.
                if (comparer.Compare(sortedList[i], item) <= 0)
                {
                    break;
                }
            }

            // When every item is greater, i ends at -1 and the item goes to index 0. An empty list
            // also inserts at 0.
            sortedList.Insert(i + 1, item);
        }

        /// <summary>
        /// Adds range of items
        /// </summary>
        /// <typeparam name="T">Generic item type in IList</typeparam>
        /// <param name="source">Target IList</param>
        /// <param name="items">Items to be added as a new collection</param>
        public static void AddRange<T>(this IList<T> source, IEnumerable<T> items)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            
            foreach (T item in items)
            {
                source.Add(item);
            }
        }

        /// <summary>
        /// Removes a range of items from given list.
        /// </summary>
        /// <typeparam name="T">Generic item type in IList</typeparam>
        /// <param name="source">Target IList</param>
        /// <param name="items">Items to be removed as a new collection</param>
        public static void RemoveRange<T>(this IList<T> source, IEnumerable<T> items)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (T item in items)
            {
                // Each item removes at most one matching entry, so duplicates in the list need
                // duplicates in items.
                source.Remove(item);
            }
        }

        /// <summary>
        /// Executes the action specified on each items of IEnumerable.
        /// </summary>
        /// <typeparam name="T">Type of each items - assuming all are convertable to that type.</typeparam>
        /// <param name="list">Sequence of items.</param>
        /// <param name="action">Action routine to execute for each element in the list.</param>
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            // A null sequence is treated as empty. A null action throws only if there is at least
            // one element.
            foreach (T source in list ?? new List<T>())
            {
                action.Invoke(source);
            }
        }

        /// <summary>
        /// Executes the matching predicate specified on each items of A sequence 
        /// and returns the position of the matched item.
        /// </summary>
        /// <typeparam name="T">Type of each items - assuming all are convertable to that type.</typeparam>
        /// <param name="list">Sequence of items.</param>
        /// <param name="predicate">Predicate routine to execute for each element in the list.</param>
        /// <returns>Returns the first occurrence of the matching item within the entire List.</returns>
        public static int FindIndex<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            int index = 0; //// Index definition
            // A null sequence is treated as empty and gives -1.
            foreach (T match in list ?? new T[] { })
            {
                if (predicate.Invoke(match))
                {
                    return index;
                }
                else
                {
                    index++; //// increment the index only if the predicate fails
                }
            }

            return -1; ////Index is out of bounds
        }
    }
}
