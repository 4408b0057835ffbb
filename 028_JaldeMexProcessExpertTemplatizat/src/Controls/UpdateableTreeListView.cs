/*
 * A tree list view that keeps a set of managed filter descriptors. It adds them to its live
 * FilterDescriptors when DisableFilterDescriptors becomes true and removes them when it becomes
 * false, and it records in HasUserFilterDescriptors whether any other filters are present. It also
 * scrolls a given object into view and watches an ObsoleteItems collection. When that collection
 * signals Reset, each listed item goes through EditItem and one CommitEdit on Items, and then the
 * list is emptied. Assigning null to FilterDescriptorsManaged or ObsoleteItems clears the local
 * value instead of storing null.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class UpdateableTreeListView : BaseTreeListView
    {
        public static readonly DependencyProperty BringIntoViewObjectProperty =
            DependencyProperty.Register("BringIntoViewObject", typeof(object), typeof(UpdateableTreeListView),
                                        new FrameworkPropertyMetadata(null, OnBringIntoViewObjectChanged));

        /// <summary>
        /// The default is true, but change callbacks run only on an actual change, so nothing is
        /// added at construction; managed descriptors reach FilterDescriptors only when the value
        /// goes from false to true.
        /// </summary>
        public static readonly DependencyProperty DisableFilterDescriptorsProperty =
            DependencyProperty.Register("DisableFilterDescriptors", typeof(bool), typeof(UpdateableTreeListView),
                                        new FrameworkPropertyMetadata(true, OnDisableFilterDescriptorsChanged));

        public static readonly DependencyProperty HasUserFilterDescriptorsProperty =
            DependencyProperty.Register("HasUserFilterDescriptors", typeof (bool), typeof (UpdateableTreeListView),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty FilterDescriptorsManagedProperty =
            DependencyProperty.Register("FilterDescriptorsManaged", typeof(CompositeFilterDescriptorCollection), typeof(UpdateableTreeListView),
                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ObsoleteItemsProperty =
            DependencyProperty.Register("ObsoleteItems", typeof (INotifyCollectionChanged), typeof (UpdateableTreeListView),
                                        new FrameworkPropertyMetadata(null, OnObsoleteItemsChanged));

        public object BringIntoViewObject
        {
            get { return GetValue(BringIntoViewObjectProperty); }
            set { SetValue(BringIntoViewObjectProperty, value); }
        }

        public bool DisableFilterDescriptors
        {
            get { return (bool) GetValue(DisableFilterDescriptorsProperty); }
            set { SetValue(DisableFilterDescriptorsProperty, value); }
        }

        public bool HasUserFilterDescriptors
        {
            get {return (bool)GetValue(HasUserFilterDescriptorsProperty); }
            set { SetValue(HasUserFilterDescriptorsProperty, value); }
        }

        public CompositeFilterDescriptorCollection FilterDescriptorsManaged
        {
            get { return (CompositeFilterDescriptorCollection)GetValue(FilterDescriptorsManagedProperty); }
            set
            {
                if (value == null)
                {
                    ClearValue(FilterDescriptorsManagedProperty);
                    return;
                }
                SetValue(FilterDescriptorsManagedProperty, value);
            }
        }

        public INotifyCollectionChanged ObsoleteItems
        {
            get { return (INotifyCollectionChanged)GetValue(ObsoleteItemsProperty); }
            set
            {
                if (value == null)
                {
                    ClearValue(ObsoleteItemsProperty);
                    return;
                }
                SetValue(ObsoleteItemsProperty, value);
            }
        }

        public UpdateableTreeListView()
        {
            // Set before the handler below is hooked, because that handler reads the managed
            // collection's Count.
            FilterDescriptorsManaged = new CompositeFilterDescriptorCollection();
            FilterDescriptors.CollectionChanged += FilterDescriptorsCollectionChanged;
            RowLoaded += TreeListViewRowMouseKeyboardEventHandler;
        }

        private static void OnObsoleteItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (UpdateableTreeListView) d;
            var old = (INotifyCollectionChanged) e.OldValue;
            var value = (INotifyCollectionChanged) e.NewValue;
            if (old != null)
                old.CollectionChanged -= control.ObsoleteCollectionChanged;

            // The handler moves from the old collection to the new one, so a replaced collection
            // no longer drives this control.
            if (value != null)
                value.CollectionChanged += control.ObsoleteCollectionChanged;

        }

        private void ObsoleteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and remove notifications are ignored; only Reset triggers processing.
            if (e.Action != NotifyCollectionChangedAction.Reset) return;
            // The bound collection must also implement IList for this cast and for the Clear
            // below.
            var tasks = ((IList) ObsoleteItems);
            if (tasks.Count == 0) return;
            foreach (var task in tasks)
                Items.EditItem(task);
            Items.CommitEdit();
            // Clearing raises another notification on an observable list; if it is a Reset, the
            // empty-count check above ends the second call at once.
            tasks.Clear();
        }

        /// <summary>
        /// This handler also runs for each add and remove made by
        /// OnDisableFilterDescriptorsChanged, after the new flag value is stored; for example, with
        /// 2 managed and 1 user filter, switching to false leaves 1 filter and 1 &gt; 0 gives true.
        /// </summary>
        void FilterDescriptorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When managed filters are applied (true), only those beyond the managed count are
            // user filters, e.g. 5 filters with 3 managed counts as user filters; otherwise every
            // filter counts as a user filter.
            HasUserFilterDescriptors = DisableFilterDescriptors
                                           ? FilterDescriptors.Count > FilterDescriptorsManaged.Count
                                           : FilterDescriptors.Count > 0;
        }

        private static void OnDisableFilterDescriptorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var table = (UpdateableTreeListView) d;
            // The managed collection is read only at the moment of the switch, so descriptors
            // added to it while the flag is already true are not applied until the flag goes false
            // and back to true.
            if ((bool) e.NewValue)
            {
                foreach (var descriptor in table.FilterDescriptorsManaged)
                    table.FilterDescriptors.Add(descriptor);
                return;
            }
            foreach (var descriptor in table.FilterDescriptorsManaged)
                table.FilterDescriptors.Remove(descriptor);

        }

        private static void OnBringIntoViewObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var table = (UpdateableTreeListView) d;
            if (e.NewValue == null) return;
            // Unlike the data grid, this only scrolls; no row is selected or edited.
            int index = table.Items.IndexOf(e.NewValue);
            table.BringIndexIntoView(index);
        }
    }
}
