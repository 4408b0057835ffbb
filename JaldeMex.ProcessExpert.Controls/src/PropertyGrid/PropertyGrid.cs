using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The project's property grid.
    /// </summary>
    public class BasePropertyGrid : RadPropertyGrid
    {
    }

    /// <summary>
    /// A property grid row bound to a property of the grid's item.
    /// </summary>
    public class BasePropertyDefinition : PropertyDefinition
    {
        public BasePropertyDefinition()
        {
        }

        /// <summary>
        /// A row bound to <paramref name="propertyPath"/>, labelled with it.
        /// </summary>
        public BasePropertyDefinition(string propertyPath)
        {
            this.Binding = new Binding(propertyPath);
            this.DisplayName = propertyPath;
        }
    }

    /// <summary>
    /// A property grid row whose value is a collection the user picks items from; the picked
    /// items are <see cref="SelectedItems"/>.
    /// </summary>
    public class CollectionPropertyDefinition : BasePropertyDefinition
    {
        public CollectionPropertyDefinition()
        {
            this.AllowMultiSelection = true;
            this.SelectedItems = new ObservableCollection<object>();
            this.SelectedItems.CollectionChanged += this.OnSelectedItemsCollectionChanged;
        }

        /// <summary>
        /// Raised each time the picked items change.
        /// </summary>
        public event EventHandler<CollectionChangedEventArgs> SelectedItemsChangedEvent;

        public ObservableCollection<object> SelectedItems { get; private set; }

        public string DisplayMemberPath { get; set; }

        public bool AllowMultiSelection { get; set; }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.AllowMultiSelection && e.Action == NotifyCollectionChangedAction.Add && this.SelectedItems.Count > 1)
            {
                // One pick at a time: the newest replaces the others.
                var latest = e.NewItems[e.NewItems.Count - 1];
                this.SelectedItems.CollectionChanged -= this.OnSelectedItemsCollectionChanged;
                this.SelectedItems.Clear();
                this.SelectedItems.Add(latest);
                this.SelectedItems.CollectionChanged += this.OnSelectedItemsCollectionChanged;
            }

            this.SelectedItemsChangedEvent?.Invoke(this, new CollectionChangedEventArgs(this.SelectedItems));
        }
    }

    /// <summary>
    /// The items picked in a collection property.
    /// </summary>
    public class CollectionChangedEventArgs : EventArgs
    {
        public CollectionChangedEventArgs(IList selectedItems)
        {
            this.SelectedItems = selectedItems;
        }

        public IList SelectedItems { get; private set; }
    }
}
