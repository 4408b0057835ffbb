/*
 * Tri-state check tree for the catalog. A user check on a node pushes the value down to all
 * descendants, and then each ancestor recomputes its state from its children. All true gives true,
 * no true and no null child gives false, and any other mix gives null. IsChecking suppresses
 * ancestor recomputation while a parent is still pushing to its children. OnRootSelectionChanged
 * reports each change as enable or disable.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    public abstract class CatalogHierarchyViewModel : CatalogItemViewModel
    {
        #region Fields
        /// <summary>
        /// Children; those added through AddItem get Parent set, which upward propagation depends
        /// on.
        /// </summary>
        private readonly ObservableCollection<CatalogHierarchyViewModel> items = new ObservableCollection<CatalogHierarchyViewModel>();
        private bool? isChecked = false;

        private bool isExpanded;
        #endregion

        #region Delegates

        /// <summary>
        /// RootSelection changed delegate.
        /// </summary>
        /// <param name="sender">CatalogHirarchyViewModel that called it</param>
        /// <param name="enable">Enable / Disable the button</param>
        public delegate void RootSelectionChanged(object sender, bool enable);

        /// <summary>
        /// Event to inform when a selection event occurs that the button needs to be enable/disable.
        /// </summary>
        public event RootSelectionChanged OnRootSelectionChanged;
        #endregion

        #region Properties

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        public ObservableCollection<CatalogHierarchyViewModel> Items
        {
            get
            {
                return items;
            }
        }

        public CatalogHierarchyViewModel Parent { get; internal set; }

        public bool IsChecking { get; set; }

        public override bool? IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                // A null from the view is treated as unchecked, so the indeterminate state is
                // reached only through CheckByLogic.
                CheckByUser(value ?? false);
            }
        }
        #endregion

        #region Constructors

        public CatalogHierarchyViewModel(CatalogViewModel catalogViewModel)
            : base(catalogViewModel)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares the bool with the nullable field, so an indeterminate node always proceeds. The
        /// node's own state becomes the aggregate returned by UpdateInnerHierarchy, while listeners
        /// are told the requested value.
        /// </summary>
        public override void CheckByUser(bool value, params object[] args)
        {
            if (isChecked == value)
            {
                return;
            }

            isChecked = UpdateInnerHierarchy(value);
            UpdateOuterHierarchy();

            RaiseViewModelPropertyChanged("IsChecked");

            if (OnRootSelectionChanged != null)
            {
                OnRootSelectionChanged(this, value);
            }
        }

        /// <summary>
        /// Sets the state without touching children, for values derived from them. Null and true
        /// both notify listeners with true; only false notifies false.
        /// </summary>
        public void CheckByLogic(bool? value)
        {
            if (this.isChecked == value)
            {
                return;
            }

            this.isChecked = value;
            this.UpdateOuterHierarchy();

            this.RaiseViewModelPropertyChanged("IsChecked");

            if (OnRootSelectionChanged != null)
            {
                if (!value.HasValue || value == true)
                {
                    OnRootSelectionChanged(this, true);
                }
                else if (value == false)
                {
                    OnRootSelectionChanged(this, false);
                }
            }
        }

        /// <summary>
        /// A leaf returns the value unchanged. Otherwise null is pushed down as false to each
        /// child, and each child's upward update finds IsChecking set on this node and returns. The
        /// children are then aggregated here: [true,true] gives true, [false,false] gives false and
        /// [true,null] gives null.
        /// </summary>
        public bool? UpdateInnerHierarchy(bool? value)
        {
            if (this.Items.Count == 0)
            {
                return value;
            }

            this.IsChecking = true;

            foreach (var item in this.Items)
            {
                item.CheckByUser(value.HasValue && value.Value);
            }

            this.IsChecking = false;

            if (this.Items.All(c => c.GetCheckValue() == true))
            {
                return true;
            }
            else if (this.Items.All(c => c.GetCheckValue() == false))
            {
                return false;
            }
            else
            {
                return null;
            }
        }

        public void UpdateOuterHierarchyCheck()
        {
            if (IsChecking)
            {
                return;
            }

            // Collects the children whose state is null (indeterminate).
            var checkedElements = this.Items.Where(i => i.GetCheckValue() == true).ToList();
            var uncheckedElements = this.Items.Where(i => i.GetCheckValue() == null).ToList();

            bool? checkValue;
            // No true and no null child means all false, which also covers an empty Items list.
            // For example, [false,false] or [] give false, [true,true] gives true and [true,false]
            // gives null.
            if (!checkedElements.Any() && !uncheckedElements.Any())
            {
                checkValue = false;
            }
            else if (checkedElements.Count == this.Items.Count)
            {
                checkValue = true;
            }
            else
            {
                checkValue = null;
            }

            // Only an actual change climbs further, so the recursion stops at the first ancestor
            // whose state is unaffected.
            if (this.IsChecked != checkValue)
            {
                this.CheckByLogic(checkValue);

                if (this.Parent != null)
                {
                    this.Parent.UpdateOuterHierarchyCheck();
                }
            }
        }

        public void UpdateOuterHierarchy()
        {
            if (Parent == null)
            {
                return;
            }

            Parent.UpdateOuterHierarchyCheck();
        }

        public virtual bool? GetCheckValue()
        {
            return this.IsChecked;
        }

        /// <summary>
        /// Parent is set before the add, so handlers of the collection change already see it.
        /// </summary>
        public void AddItem(CatalogHierarchyViewModel sender)
        {
            sender.Parent = this;
            Items.Add(sender);
        }
        #endregion
    }
}
