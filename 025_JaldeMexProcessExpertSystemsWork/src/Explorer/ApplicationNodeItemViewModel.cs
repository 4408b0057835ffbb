/*
 * Backs one node of an explorer tree of application instances and the folders that group them,
 * with tri-state check boxes and shared sorting. A node is a folder whenever IsInstance is false:
 * folders keep a nullable check state, instances a plain bool, and IsChecked reads whichever
 * applies. Checking a folder pushes the value down through its descendants, then each level
 * recomputes true, false or indeterminate from its children and passes the result up through
 * Parent. Nodes are added to ChildrenList, whose Add notifications are copied into Children.
 * Expanding a node re-sorts its subtree using the sort descriptions held by the tree's root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.ApplicationInstanceBase;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;


namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class ApplicationNodeItemViewModel : ObservableViewModelBase, ITreeViewItemViewModel
    {
        public bool IsRoot { get; set; }

        string identifier;
        [RaisePropertyChanged]
        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                if(identifier != value)
                {
                    identifier = value;
                    RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        string templateIdentifier;
        [RaisePropertyChanged]
        public string TemplateIdentifier
        {
            get
            {
                return templateIdentifier;
            }
            set
            {
                if (templateIdentifier != value)
                {
                    templateIdentifier = value;
                    RaiseViewModelPropertyChanged("TemplateIdentifier");
                }
            }
        }

        string templateVersion;
        [RaisePropertyChanged]
        public string TemplateVersion
        {
            get
            {
                return templateVersion;
            }
            set
            {
                if (templateVersion != value)
                {
                    templateVersion = value;
                    RaiseViewModelPropertyChanged("TemplateVersion");
                }
            }
        }

        string description;
        [RaisePropertyChanged]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                    RaiseViewModelPropertyChanged("Description");
                }
            }
        }

        Guid frameId;

        [RaisePropertyChanged]
        public Guid FrameId
        {
            get
            {
                return frameId;
            }
            set
            {
                if(frameId != value)
                {
                    frameId = value;
                    RaiseViewModelPropertyChanged("FrameId");
                }
            }
        }


        bool isInstance;

        [RaisePropertyChanged]
        public bool IsInstance
        {
            get { return isInstance; }
            set
            {
                if (isInstance != value)
                {
                    isInstance = value;
                    RaiseViewModelPropertyChanged("IsInstance");
                }
            }
        }

        /// <summary>
        /// Every node that is not an instance counts as a folder, so flipping IsInstance also
        /// switches which check field IsChecked reads; IsFolder raises no change notification of
        /// its own.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                return !IsInstance;
            }
        }
        public string Location { get; set; }

        public long Key { get; set; }
        public string Area { get; set; }
        public string Alias { get; set; }

        public IList<InterfaceLink> InterfaceLinks { get; set; }

        public IList<ApplicationInstanceParameter> ModifiedParameters { get; set; }

        bool expanded;
        public bool IsExpanded
        {
            get
            {
                return expanded;
            }
            set
            {
                if (expanded == value) return;

                expanded = value;


                // Only expanding reorders; collapsing just stores the flag. Each sort description
                // runs a full recursive Sort of the subtree, in collection order; with none,
                // ResetTreeItems moves folders first and sorts with a default description.
                if (value)
                {

                    if (SortDescriptions.Any())
                    {
                        foreach (var sortDescription in SortDescriptions)
                        {
                            Sort(new JaldeMex.
                                ProcessExpert.ClientEssentials
                                .UIFramework.TreeItemCollectionComparer(
                                sortDescription));
                        }
                    }
                    else
                    {
                        this.ResetTreeItems();
                    }
                }

                this.RaiseViewModelPropertyChanged(() => IsExpanded);
            }
        }

        public ApplicationNodeItemViewModel Parent { get; set; }

        /// <summary>
        /// The check and sort logic works on ChildrenList; items added here reach Children only
        /// through OnChildrenCollectionChanged.
        /// </summary>
        public SuspendableObservableCollection<ApplicationNodeItemViewModel> ChildrenList { get; set; }

        SuspendableObservableCollection<ApplicationNodeItemViewModel> children;
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ApplicationNodeItemViewModel> Children
        {
            get
            {
                return children;
            }
            set
            {
                if (children != value)
                {
                    children = value;
                    RaiseViewModelPropertyChanged("Children");
                }
            }
        }

        /// <summary>
        /// Folder check state: true, false, or null when its children disagree; starts unchecked.
        /// </summary>
        bool? isGroupChecked = false;

        public ApplicationNodeItemViewModel()
        {
            ChildrenList = new SuspendableObservableCollection<ApplicationNodeItemViewModel>();
            Children = new SuspendableObservableCollection<ApplicationNodeItemViewModel>();
            SortDescriptions = new SuspendableObservableCollection<SortDescription>();
            ChildrenList.CollectionChanged += OnChildrenCollectionChanged;
        }


        public delegate void RootSelectionChanged(object sender, bool enable);
        public event RootSelectionChanged OnRootSelectionChanged;
        public bool IsChecking { get; set; }

        public bool? IsChecked
        {
            get
            {
                return IsGroup ? isGroupChecked : isReferenceChecked;
            }

            set
            {

                // Folders treat null from the UI as unchecked, so a click never stores
                // indeterminate directly; instances read value.Value, which throws
                // InvalidOperationException on null, so they must be given true or false.
                if (IsFolder)
                {
                    CheckByUser(value.HasValue ? value.Value : false);
                }
                else
                {
                    CheckByUser(value.Value);
                }

            }
        }

        public bool IsGroup
        {
            get
            {
                return IsFolder;
            }
        }


        /// <summary>
        /// Pushes a folder's new value to each direct child (child folders recurse through their
        /// own CheckByUser) and returns the state this folder should hold: all true gives true, all
        /// false gives false, otherwise null. IsChecking is set around the loop so each child's
        /// upward call into this node's UpdateOuterHierarchyCheck returns at once instead of
        /// recomputing from half-updated children. With no children the given value is returned
        /// unchanged.
        /// </summary>
        public bool? UpdateInnerHierarchy(bool? value)
        {

            if(ChildrenList.Count == 0)
            {
                return value;
            }

            IsChecking = true;
            foreach (var item in ChildrenList)
            {
                item.CheckByUser(value.HasValue && value.Value);
            }
            IsChecking = false;

            if(ChildrenList.All(
                c => c.GetCheckValue().HasValue && c.GetCheckValue() == true))
            {
                return true;
            }

            if(
                ChildrenList.All(c => c.GetCheckValue().HasValue
                && c.GetCheckValue() == false))
            {
                return false;
            }


            return null;


        }

        /// <summary>
        /// Has the parent recompute its state from its children; a root has nothing above it.
        /// </summary>
        public void UpdateOuterHierarchy()
        {
            if (Parent == null) return;

            Parent.UpdateOuterHierarchyCheck();

        }

        bool isReferenceChecked;

        /// <summary>
        /// Applies a check made by the user. The early return when the state already matches stops
        /// repeated clicks from walking the subtree again. A folder stores the aggregate from
        /// UpdateInnerHierarchy, not the raw value, then its ancestors are recomputed; the root
        /// event receives the value the user chose.
        /// </summary>
        public void CheckByUser(bool value, params object[] args)
        {
            if (IsFolder)
            {
                if (isGroupChecked == value) return;
                isGroupChecked = UpdateInnerHierarchy(value);
                UpdateOuterHierarchy();
                RaiseViewModelPropertyChanged("IsChecked");

                if(IsRoot && OnRootSelectionChanged != null)
                {
                    OnRootSelectionChanged(this, value);
                }

            }
            else
            {
                if (isReferenceChecked == value) return;
                isReferenceChecked = value;
                UpdateOuterHierarchy();
                RaiseViewModelPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Stores a state derived from the children without pushing it down to them, then lets
        /// ancestors recompute. A root folder reports selection as enabled for both true and null
        /// (some children checked), and as disabled only for false.
        /// </summary>
        public void CheckByLogic(bool? value)
        {

            if (IsFolder)
            {
                if (isGroupChecked == value) return;
                isGroupChecked = value;
                UpdateOuterHierarchy();
                RaiseViewModelPropertyChanged("IsChecked");

                if (IsRoot && OnRootSelectionChanged != null)
                {
                    if (!value.HasValue || (value == true))
                    {
                        OnRootSelectionChanged(this, true);
                    }
                    else if (value == false)
                    {
                        OnRootSelectionChanged(this, false);
                    }
                }
            }
            else
            {
                isReferenceChecked = value.Value;
                UpdateOuterHierarchy();
                RaiseViewModelPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Recomputes this folder's state from its direct children and, only if it changed, stores
        /// it and continues upward, so propagation stops at the first ancestor whose state is
        /// unaffected.
        /// </summary>
        public void UpdateOuterHierarchyCheck()
        {
            if (IsChecking) return;
            // Children filtered by value checked

            var checkedValues = ChildrenList.Where(i => i.GetCheckValue() == true)
                .ToList();
            // Example: with three children, two true and one false, checkedValues has 2 and
            // valuesWithNull 0, so the result is not false, and 2 ≠ 3 makes it null; an empty
            // child list gives false.
            var valuesWithNull = ChildrenList.Where(i => !i.GetCheckValue().HasValue)
                .ToList();

            // Select if all child checked
            var value =

                // If all items are false.
                (!checkedValues.Any() && !valuesWithNull.Any()) ? false :

                // If all items are checked
                (checkedValues.Count == ChildrenList.Count) ? true
                : new bool?(); // Default, the result is undetermined.

            // Only apply when value changed
            if (IsChecked != value)
            {
                CheckByLogic(value);
                if (Parent != null)
                {
                    Parent.UpdateOuterHierarchyCheck();
                }
            }
        }


        public bool? GetCheckValue()
        {
            return IsChecked;
        }

        /// <summary>
        /// Only Add actions are copied, appended to the end of Children; removals, moves and resets
        /// on ChildrenList are not mirrored here.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                this.Children.AddRange(e.NewItems.Cast<ApplicationNodeItemViewModel>());
            }
        }


        SuspendableObservableCollection<SortDescription> sortDescriptions;

        /// <summary>
        /// Reads walk up Parent to the root, so the whole tree shares the root's descriptions; the
        /// collection each constructor assigns is read only while that node has no parent.
        /// </summary>
        public SuspendableObservableCollection<SortDescription> SortDescriptions
        {
            get
            {
                if (Parent == null)
                    return sortDescriptions;
                else
                    return Parent.SortDescriptions;
            }
            private set
            {
                if (sortDescriptions == null)
                {
                    sortDescriptions = new SuspendableObservableCollection<SortDescription>();

                }
                sortDescriptions = value;
            }
        }

        /// <summary>
        /// Sorts depth-first: each child's subtree is ordered before this node's own ChildrenList,
        /// all with one comparer that receives the items themselves as keys.
        /// </summary>
        public void Sort(JaldeMex.
           ProcessExpert.ClientEssentials.
           UIFramework.TreeItemCollectionComparer comparer)
        {
            foreach (var childItem in ChildrenList)
            {
                childItem.Sort(comparer);
            }

            ChildrenList.Sort(item => item, comparer);

        }

    }
}
