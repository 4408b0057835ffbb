/*
 * Folder node of the catalog tree that holds child nodes and a three-state check value: true when
 * every child is fully checked, false when no child is checked or partly checked, and null in
 * between. A user check pushes the value down to every child, takes the folder's own state from
 * what the children then report, and asks the parent to recompute its state from its children,
 * which repeats toward the root. IsChecking keeps children from triggering that recomputation
 * while values are still being pushed down. Root folders report selection changes through
 * OnRootSelectionChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class CatalogFolderViewModel : CatalogHierarchyViewModel
    {
        /// <summary>
        /// True only while UpdateInnerHierarchy sets the children; their calls back into
        /// UpdateOuterHierarchyCheck return early then, so the folder is not recomputed from a
        /// half-updated set of children.
        /// </summary>
        protected bool IsChecking { get; set; }
        /// <summary>
        /// Null marks a partly checked folder; the IsChecked setter turns null into false, so null
        /// only comes from CheckByLogic or UpdateInnerHierarchy.
        /// </summary>
        bool? isGroupChecked = false;
        public bool? IsChecked { get => isGroupChecked; set => CheckByUser(value ?? false); }

        /// <summary>
        /// Raised only for a root folder; after a user check the flag is the requested value, not
        /// the state derived from the children.
        /// </summary>
        public delegate void RootSelectionChanged(object sender, bool enable);
        public event RootSelectionChanged OnRootSelectionChanged;

        /// <summary>
        /// Reads of these stay empty whatever is assigned, and IsGroup marks the node as a folder.
        /// </summary>
        public override string Type => string.Empty;
        public override string Version => string.Empty;
        public override string Description => string.Empty;
        public override bool IsGroup => true;

        private readonly ObservableCollection<CatalogHierarchyViewModel> items = new ObservableCollection<CatalogHierarchyViewModel>();
        public ObservableCollection<CatalogHierarchyViewModel> Items => items;

        public override GraphicDesign GraphicDesign => FolderDesign;
        private static readonly GraphicDesign FolderDesign =
            new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");

        public CatalogFolderViewModel(CatalogViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// The child's path is built from this folder's current FullPath, e.g. "Root" and "Pumps"
        /// give "Root/Pumps", and it is not rebuilt later, so this folder's own path must be set
        /// before children are added.
        /// </summary>
        public void AddItem(CatalogHierarchyViewModel sender)
        {
            sender.Parent = this;
            sender.FullPath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", FullPath, sender.NameToShow);
            Items.Add(sender);
        }

        public override void CheckByUser(bool value, params object[] args)
        {
            // A partly checked (null) folder never equals a bool, so clicking it always goes on
            // and applies the clicked value to all children.
            if (value == isGroupChecked) return;

            // The stored state is what the children end up reporting, not simply the requested
            // value.
            isGroupChecked = UpdateInnerHierarchy(value);
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged(nameof(IsChecked));

            if (IsRoot && OnRootSelectionChanged != null)
            {
                OnRootSelectionChanged.Invoke(this, value);
            }
        }

        /// <summary>
        /// Accepts null and leaves the children alone, so a state computed from the children is
        /// only carried upward.
        /// </summary>
        public void CheckByLogic(bool? value)
        {
            if (isGroupChecked == value) return;

            isGroupChecked = value;
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged(nameof(IsChecked));

            if (IsRoot && OnRootSelectionChanged != null)
            {
                // A partly checked root counts as selected.
                if (value != false)
                {
                    OnRootSelectionChanged.Invoke(this, true);
                }
                else if (value == false)
                {
                    OnRootSelectionChanged.Invoke(this, false);
                }
            }
        }

        public void UpdateOuterHierarchyCheck()
        {
            if(IsChecking)
            {
                return;
            }
            // Folder children report null here when they are partly checked.
            var fullCheckedItems = Items.Where(i => i.GetCheckValue() == true)?.ToList() ?? new System.Collections.Generic.List<CatalogHierarchyViewModel>();
            var undefinedCheckedItems = Items.Where(i => i.GetCheckValue() is null)?.ToList() ?? new System.Collections.Generic.List<CatalogHierarchyViewModel>();

            bool? parentNextCheckStatus;
            // Example with three children: all true gives true; one true and two false gives null;
            // one null and two false gives null; none true and none null gives false, which also
            // covers an empty folder.
            if (fullCheckedItems.Count == 0 && undefinedCheckedItems.Count == 0)
            {
                parentNextCheckStatus = false;
            }
            else
            {
                if (fullCheckedItems.Count == items.Count)
                {
                    parentNextCheckStatus = true;
                }
                else
                {
                    parentNextCheckStatus = null;
                }
            }

            // Only a real change is applied and carried upward, so the climb ends at the first
            // ancestor whose state stays the same.
            if (IsChecked != parentNextCheckStatus)
            {
                CheckByLogic(parentNextCheckStatus);
                if (Parent != null)
                {
                    Parent.UpdateOuterHierarchyCheck();
                }
            }
        }

        public virtual bool? UpdateInnerHierarchy(bool? value)
        {
            // An empty folder simply takes the requested value.
            if (Items.Count == 0) return value;



            var projectHierarchyViewModels = items.ToList();
            // Each child's CheckByUser calls back into this folder, which must not recompute until
            // every child holds the new value.
            IsChecking = true;

            foreach (var projectHierarchyViewModel in items)
            {
                // A null request is treated as unchecked.
                projectHierarchyViewModel.CheckByUser(value == true);
            }

            IsChecking = false;

            // All children true gives true, all false gives false, and any mix gives null.
            if(projectHierarchyViewModels.TrueForAll(c=> c.GetCheckValue() == true))
            {
                return true;
            }

            if (projectHierarchyViewModels.TrueForAll(c => c.GetCheckValue() == false))
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Gives the parent's counting the three-state value; the base GetCheckValue would only see
        /// a bool.
        /// </summary>
        public override bool? GetCheckValue()
        {
            return IsChecked;
        }
    }
}
