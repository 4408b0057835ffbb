/*
 * Extends a Telerik-based tree list with dependency properties that let bindings drive it.
 * ItemsType sets the item type of Items, BringIntoViewObject scrolls to a given item, and
 * ObsoleteItems, on a Reset notification, edits and commits each listed item before emptying the
 * list. A managed set of filter descriptors is added to or removed from FilterDescriptors as
 * DisableFilterDescriptors flips. HasUserFilterDescriptors is recomputed on every
 * FilterDescriptors change and counts only descriptors beyond the managed ones while those are
 * applied.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Controls
{
    public class UpdateableTreeListView : BaseTreeListView
    {
        public object ItemsType
        {
            get => GetValue(ItemsTypeProperty);
            set => SetValue(ItemsTypeProperty, value);
        }

        public object BringIntoViewObject
        {
            get => GetValue(BringIntoViewObjectProperty);
            set => SetValue(BringIntoViewObjectProperty, value);
        }

        public bool DisableFilterDescriptors
        {
            get => (bool)GetValue(DisableFilterDescriptorsProperty);
            set => SetValue(DisableFilterDescriptorsProperty, value);
        }

        public bool HasUserFilterDescriptors
        {
            get => (bool)GetValue(HasUserFilterDescriptorsProperty);
            set => SetValue(HasUserFilterDescriptorsProperty, value);
        }

        public CompositeFilterDescriptorCollection FilterDescriptorsManaged
        {
            get => (CompositeFilterDescriptorCollection)GetValue(FilterDescriptorsManagedProperty);
            set
            {
                // Null clears the local value instead of storing null, so the registered default,
                // which is also null, applies.
                if (value == null)
                    ClearValue(FilterDescriptorsManagedProperty);
                else
                    SetValue(FilterDescriptorsManagedProperty, value);
            }
        }

        /// <summary>Collection consisting of predefined objects, that should be made obsolete, and removed from the values
        /// of an attached property. This is a workaround to force the Telerik TreeListView to scroll to a just added item.
        /// </summary>
        public INotifyCollectionChanged ObsoleteItems
        {
            get => (INotifyCollectionChanged)GetValue(ObsoleteItemsProperty);
            set
            {
                if (value == null)
                    ClearValue(ObsoleteItemsProperty);
                else
                    SetValue(ObsoleteItemsProperty, value);
            }
        }

        public UpdateableTreeListView()
        {
            // Each instance gets its own collection, because the registered default is null and a
            // shared default instance would be common to every control.
            FilterDescriptorsManaged = new CompositeFilterDescriptorCollection();
            FilterDescriptors.CollectionChanged += FilterDescriptorsCollectionChanged;
            RowLoaded += TreeListViewRowMouseKeyboardEventHandler;
        }

        /// <summary>
        /// The handler is moved from the old collection to the new one, so only the currently bound
        /// collection can trigger the edit pass.
        /// </summary>
        private static void OnObsoleteItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lv = (UpdateableTreeListView) d;
            var oldValue = (INotifyCollectionChanged) e.OldValue;
            var newValue = (INotifyCollectionChanged) e.NewValue;

            if (oldValue != null)
                oldValue.CollectionChanged -= lv.ObsoleteCollectionChanged;

            if (newValue != null)
                newValue.CollectionChanged += lv.ObsoleteCollectionChanged;
        }

        private void ObsoleteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Reset matters, and Add or Remove notifications on the collection are ignored.
            if (e.Action != NotifyCollectionChangedAction.Reset)
                return;

            // The bound collection must also implement IList, or this cast throws. The empty check
            // also ends the re-entry when Clear below raises Reset again, as ObservableCollection
            // does.
            var items = (IList) ObsoleteItems;
            if (items.Count == 0)
                return;

            // Each item is put into edit mode and a single CommitEdit follows, which makes the
            // grid process those items again.
            foreach (var item in items.Cast<object>())
                Items.EditItem(item);
            Items.CommitEdit();
            items.Clear();
        }

        private void FilterDescriptorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For example, with 2 managed descriptors applied and DisableFilterDescriptors true, 3
            // descriptors give true and 2 give false. When it is false, any descriptor at all
            // counts as a user filter.
            HasUserFilterDescriptors = DisableFilterDescriptors
                ? FilterDescriptors.Count > FilterDescriptorsManaged.Count
                : FilterDescriptors.Count > 0;
        }

        private static void OnDisableFilterDescriptorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lv = (UpdateableTreeListView) d;
            // True adds every managed descriptor to the active filters, and false removes them
            // again.
            if ((bool) e.NewValue)
                foreach (var descriptor in lv.FilterDescriptorsManaged)
                    lv.FilterDescriptors.Add(descriptor);
            else
                foreach (var descriptor in lv.FilterDescriptorsManaged)
                    lv.FilterDescriptors.Remove(descriptor);
        }

        private static void OnBringIntoViewObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var treeListView = (UpdateableTreeListView) d;
            if (e.NewValue == null)
                return;
            // The object is located by its index in Items, so it must be an item of this view.
            treeListView.BringIndexIntoView(treeListView.Items.IndexOf(e.NewValue));
        }

        private static void OnItemsTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var treeListView = (UpdateableTreeListView) d;
            if (e.NewValue == null)
                return;
            // The property is declared as object, but the value must be a Type or this cast
            // throws.
            treeListView.Items.ItemType = (Type)e.NewValue;
        }


        /// <summary>A dependency property used to scroll a treeview to a newly added item. </summary>
        public static readonly DependencyProperty BringIntoViewObjectProperty =
            DependencyProperty.Register("BringIntoViewObject", typeof (object), typeof (UpdateableTreeListView),
                new FrameworkPropertyMetadata(null, OnBringIntoViewObjectChanged));

        /// <summary>
        /// The default is true, but WPF does not run the change callback for a default value.
        /// Managed descriptors are therefore only added once the property is explicitly set to true
        /// after being false.
        /// </summary>
        public static readonly DependencyProperty DisableFilterDescriptorsProperty =
            DependencyProperty.Register("DisableFilterDescriptors", typeof (bool), typeof (UpdateableTreeListView), new FrameworkPropertyMetadata(true,
                OnDisableFilterDescriptorsChanged
                ));

        /// <summary>
        /// This flag is written by the control itself whenever FilterDescriptors changes, and is
        /// meant for binding out.
        /// </summary>
        public static readonly DependencyProperty HasUserFilterDescriptorsProperty =
            DependencyProperty.Register("HasUserFilterDescriptors", typeof (bool), typeof (UpdateableTreeListView), new FrameworkPropertyMetadata(false
                ));

        public static readonly DependencyProperty FilterDescriptorsManagedProperty =
            DependencyProperty.Register("FilterDescriptorsManaged", typeof (CompositeFilterDescriptorCollection),
                typeof (UpdateableTreeListView), new FrameworkPropertyMetadata(null));

        /// <summary>Collection consisting of predefined objects, that should be made obsolete, and removed from the values
        /// of an attached property. This is a workaround to force the Telerik TreeListView to scroll to a just added item.
        /// </summary>
        public static readonly DependencyProperty ObsoleteItemsProperty =
            DependencyProperty.Register("ObsoleteItems", typeof (INotifyCollectionChanged), typeof (UpdateableTreeListView),
                new FrameworkPropertyMetadata(null, OnObsoleteItemsChanged));

        public static readonly DependencyProperty ItemsTypeProperty =
            DependencyProperty.Register("ItemsType", typeof (object), typeof (UpdateableTreeListView),
                new FrameworkPropertyMetadata(null, OnItemsTypeChanged));
    }
}
