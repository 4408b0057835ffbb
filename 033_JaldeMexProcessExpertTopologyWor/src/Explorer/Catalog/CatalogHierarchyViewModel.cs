/*
 * Keeps a tree of catalog rows consistent with tri-state check boxes, where null means some but
 * not all children are checked. A user check goes down through UpdateInnerHierarchy, which checks
 * each child and then folds their states back into this row. It then goes up through
 * UpdateOuterHierarchy, which makes each ancestor recompute its check state and its optional flag
 * from its children. The parent's IsChecking flag mutes that upward pass while the parent is
 * itself pushing a value down.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public abstract class CatalogHierarchyViewModel : CatalogItemViewModel
    {
        /// <summary>
        /// Children should be added through AddItem, which also sets the Parent link that upward
        /// propagation relies on.
        /// </summary>
        readonly ObservableCollection<CatalogHierarchyViewModel> items = new ObservableCollection<CatalogHierarchyViewModel>();
        /// <summary>
        /// Starts unchecked; null is the mixed state computed from children.
        /// </summary>
        bool? isChecked = false;
        /// <summary>
        /// Starts enabled and is only written through IsEnabled in import catalogs.
        /// </summary>
        bool isEnable = true;
        private CatalogItemConflict conflict;

        /// <summary>
        /// Set on a parent while it checks its children, so each child's call back into
        /// UpdateOuterHierarchyCheck returns at once instead of recomputing the parent once per
        /// child.
        /// </summary>
        protected bool IsChecking { get; set; }

        public override bool? IsChecked
        {
            get => isChecked;
            set
            {
                // A null from the binding counts as unchecked; the conflict-related catalog
                // summaries below are refreshed only for Exist, Resolve or Type rows.
                CheckByUser(value.GetValueOrDefault());
                CatalogViewModel.RaiseViewModelPropertyChanged("SelectedEquipments");
                CatalogViewModel.RaiseViewModelPropertyChanged("SelectedDependenciesEquipments");
                RaiseViewModelPropertyChanged("HasDependenciesUnchecked");
                if (Status == CatalogItemStatus.Exist || Status == CatalogItemStatus.Resolve || Status == CatalogItemStatus.Type)
                {
                    CatalogViewModel.RaiseViewModelPropertyChanged("PlainConflictEquipments");
                    CatalogViewModel.RaiseViewModelPropertyChanged("IsDisabledCreateAll");
                }

                CatalogViewModel.RaiseViewModelPropertyChanged("HasIpConflicts");
            }
        }

        private void CheckConflicts(bool value)
        {
            if (Items != null && Items.Count > 0)
            {
                foreach (var item in Items)
                {
                    item.CheckConflicts(value);
                }
            }

            if (isChecked == value)
            {
                return;
            }

            if (Status.Equals(CatalogItemStatus.Ok))
            {
                return;
            }

            if (Status == CatalogItemStatus.Type || Status.Equals(CatalogItemStatus.Exist) ||
                (HasIpConflicts && Status == CatalogItemStatus.Resolve))
            {
                Conflict = value ? CatalogItemConflict.Skip : CatalogItemConflict.None;
            }
            else
            {
                Conflict = value ? CatalogItemConflict.Override : CatalogItemConflict.None;
            }
        }

        public override CatalogItemConflict Conflict
        {
            get => conflict;

            set
            {
                // The value is stored before the catalog-wide update, which compares it across all
                // equipments.
                conflict = value;
                RaiseViewModelPropertyChanged("Conflict");
                SetGlobalConflict(conflict);
            }
        }

        /// <summary>
        /// Skip defers to the catalog's own status check. Rename or Override shared by every
        /// equipment turns that all-flag on; mixed choices set both all-flags to null, and a shared
        /// None leaves them as they were.
        /// </summary>
        private void SetGlobalConflict(CatalogItemConflict catalogItemConflict)
        {

            if (catalogItemConflict.Equals(CatalogItemConflict.Skip))
            {
                CatalogViewModel.CheckStatusRenameAndOverride();
            }
            else
            {
                if (CatalogViewModel.AllEquipmentsSameConflict(catalogItemConflict))
                {
                    if (catalogItemConflict.Equals(CatalogItemConflict.Rename))
                        CatalogViewModel.SetRenameAll(true);

                    if (catalogItemConflict.Equals(CatalogItemConflict.Override))
                        CatalogViewModel.SetOverrideAll(true);
                }
                else
                {
                    CatalogViewModel.SetOverrideAll(null);
                    CatalogViewModel.SetRenameAll(null);
                }
            }
        }

        public override bool IsEnabled
        {
            get => isEnable;
            set
            {
                // Outside import catalogs the setter does nothing, so the row keeps its initial
                // enabled state.
                if (!CatalogViewModel.IsImport)
                    return;

                isEnable = value;
                UpdateOuterHierarchyIsEnabled(value);
                RaiseViewModelPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Pushes the value up the parent chain but stops at the first parent that has a disabled
        /// linked item; that parent and its ancestors keep their state.
        /// </summary>
        private void UpdateOuterHierarchyIsEnabled(bool enable)
        {
            if (Parent != null)
            {
                var enableSomeItemFromParent = CatalogViewModel.GetLinkedItems(Parent).FirstOrDefault(i => !i.isEnable);

                if (enableSomeItemFromParent == null)
                {
                    Parent.UpdateOuterHierarchyIsEnabled(enable);
                    Parent.IsEnabled = enable;
                }
            }
        }

        internal override void CheckByUser(bool value, params object[] args)
        {
            // Rows with template conflicts, invalid actions or invalid names can't be changed this
            // way, and repeating the current value does nothing.
            if (isChecked == value || HasTemplateConflicts || HasInvalidActions || HasInvalidNames)
            {
                return;
            }

            // A parent stores what its children ended up with: if one of three children has an
            // invalid name and stays false while two become true, this row becomes null.
            isChecked = UpdateInnerHierarchy(value);
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Checking this row disables and checks each dependency that no other checked linked item
        /// (compared by Id) already needs; unchecking re-enables such a dependency but leaves its
        /// check. If A and B both depend on D and B is checked, changing A leaves D alone.
        /// </summary>
        protected void CheckDependencies(bool value)
        {
            if (Dependencies == null)
            {
                return;
            }

            foreach (var dependency in Dependencies)
            {
                var linkedItems = CatalogViewModel.GetLinkedItems(dependency);

                if (linkedItems == null)
                {
                    continue;
                }

                if (!linkedItems.Any(d => d.Id != Id && d.isChecked == true))
                {
                    dependency.IsEnabled = !value;

                    if (value)
                    {
                        dependency.IsChecked = true;
                    }
                }

                dependency.RaiseViewModelPropertyChanged("LinkedItems");
            }
        }

        /// <summary>
        /// Stores a value aggregated from the children without pushing it back down, so a computed
        /// null doesn't overwrite them; only ancestors are asked to recompute.
        /// </summary>
        internal void CheckByLogic(bool? value)
        {
            if (isChecked == value)
            {
                return;
            }

            isChecked = value;
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged("IsChecked");
        }

        /// <summary>
        /// A leaf returns the requested value. A parent passes null down as false, then reports
        /// true if every child's GetCheckValue is true, false if every one is false, and null
        /// otherwise.
        /// </summary>
        protected bool? UpdateInnerHierarchy(bool? value)
        {
            if (Items.Count == 0)
            {
                return value;
            }

            IsChecking = true;
            foreach (var item in Items)
            {
                item.CheckByUser(value.HasValue && value.Value);
            }

            IsChecking = false;

            if (Items.All(c => c.GetCheckValue() != null && c.GetCheckValue() == true))
            {
                return true;
            }

            return Items.All(c => c.GetCheckValue() != null && c.GetCheckValue() == false) ? false : (bool?)null;
        }

        public ObservableCollection<CatalogHierarchyViewModel> Items => items;

        /// <summary>
        /// Null for a root, where upward propagation ends.
        /// </summary>
        public CatalogHierarchyViewModel Parent { get; internal set; }

        protected CatalogHierarchyViewModel(CatalogViewModel catalogViewModel) : base(catalogViewModel)
        {
        }

        public void AddItem(CatalogHierarchyViewModel sender)
        {
            sender.Parent = this;
            Items.Add(sender);
        }

        /// <summary>
        /// A parent is mandatory once any child is mandatory and optional otherwise; when its flag
        /// changes, the grandparent is re-evaluated, so a newly mandatory leaf makes optional
        /// ancestors mandatory until one already matches.
        /// </summary>
        public void UpdateOptionalState()
        {
            var isOptionalWithMandatoryChildren = Items.Any(i => !i.IsOptional);

            if ((IsOptional && !isOptionalWithMandatoryChildren) || (!IsOptional & isOptionalWithMandatoryChildren))
                return;

            IsOptional = !isOptionalWithMandatoryChildren;
            if (Parent != null) Parent.UpdateOptionalState();
        }

        /// <summary>
        /// False when no child is true or null, true when all are true, else null: two true and one
        /// false gives null. Applying only a change ends the recursion at the first unchanged
        /// ancestor.
        /// </summary>
        public void UpdateOuterHierarchyCheck()
        {
            if (IsChecking)
            {
                return;
            }

            var trues = Items.Where(i => i.GetCheckValue() == true).ToList();
            var opts = Items.Where(i => !i.GetCheckValue().HasValue).ToList();

            bool? result;
            if (!trues.Any() && !opts.Any())
            {
                result = false;
            }
            else if (trues.Count == Items.Count)
            {
                result = true;
            }
            else
            {
                result = null;
            }

            if (IsChecked != result)
            {
                CheckByLogic(result);
                if (Parent != null)
                    Parent.UpdateOuterHierarchyCheck();
            }
        }

        protected void UpdateOuterHierarchy()
        {
            if (Parent == null)
            {
                return;
            }

            Parent.UpdateOuterHierarchyCheck();
            Parent.UpdateOptionalState();
        }

        /// <summary>
        /// The value parents aggregate; defaults to IsChecked.
        /// </summary>
        public virtual bool? GetCheckValue()
        {
            return IsChecked;
        }
    }
}
