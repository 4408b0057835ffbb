namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.ViewModels.Reporting.Project
{
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using System.Linq;
    using JaldeMex.ProcessExpert.Systems.ReportGeneration;

    /// <summary>
    /// Project tree item.
    /// </summary>
    public class ProjectNodeItemViewModel : ObservableViewModelBase, ITreeViewItemViewModel
    {
        /// <summary>
        /// is group checked
        /// </summary>
        private bool?  isGroupChecked = false;

        /// <summary>
        /// the identifier of the node
        /// </summary>
        private string projectName;

        /// <summary>
        /// the expand property
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// the children list property
        /// </summary>
        private SuspendableObservableCollection<ProjectNodeItemViewModel> childrenList;

        /// <summary>
        /// The checked state of a non-root node.
        /// </summary>
        private bool isReferenceChecked;

        /// <summary>
        /// Initializes a new instance of the ProjectNodeItemViewModel class.
        /// </summary>
        public ProjectNodeItemViewModel()
        {
            this.ChildrenList = new SuspendableObservableCollection<ProjectNodeItemViewModel>();
        }

        /// <summary>
        /// The delegate for handling project tree item change.
        /// </summary> 
        /// <param name="sender">The instance that raise the event</param>
        /// <param name="enable">enable unable value</param>
        public delegate void RootSelectionChanged(object sender, bool enable);

        /// <summary>
        /// The event what project tree item selection ha been changed.
        /// </summary>
        public event RootSelectionChanged OnRootSelectionChanged;

        /// <summary>
        /// Gets or sets Identifier name of project view model
        /// </summary>
        [RaisePropertyChanged]
        public string Identifier
        {
            get
            {
                return this.projectName;
            }

            set
            {
                if (this.projectName != value)
                {
                    this.projectName = value;
                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is item expanded or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets or sets the key value of the Control or Supervision project
        /// </summary>
        public long Key
        {
            get;
            set; 
        }

        /// <summary>
        /// Gets or sets a value indicating whether is the root flag for groups several control or supervision projects.
        /// </summary>
        public bool IsRoot
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether is item folder or not.
        /// </summary>
        public bool IsFolder
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the equipment list node belongs to the project node.
        /// </summary>
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ProjectNodeItemViewModel> ChildrenList
        {
            get
            {
                return this.childrenList;
            }

            set
            {
                if (this.childrenList != value)
                {
                    this.childrenList = value;
                    this.RaiseViewModelPropertyChanged("ChildrenList");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent project node.
        /// </summary>
        public ProjectNodeItemViewModel Parent
        {
            get;
            set;
        }
               
        /// <summary>
        /// Gets a value indicating whether is the group flag content list of project nodes.
        /// </summary>
        public bool IsGroup
        {
            get
            {
                return this.IsRoot;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the status is checking now.
        /// </summary>
        public bool IsChecking
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is checked or not.
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                // Non-root nodes are two-state; only a root can report null, meaning some but not
                // all of its children are checked.
                if (!this.IsRoot)
                {
                    return this.isReferenceChecked;
                }
                else
                {
                    return this.isGroupChecked;
                }
            }

            set
            {                
                if (this.IsRoot)
                {
                    // A null from the binding (an indeterminate click) is treated as unchecked for
                    // a root.
                    this.CheckByUser(value.GetValueOrDefault());
                }
                else
                {
                    // Casting null to bool throws, so a binding must never push an indeterminate
                    // value into a non-root node.
                    this.CheckByUser((bool)value);
                }
            }
        }

        /// <summary>
        /// Update inner hierarchy.
        /// </summary>
        /// <param name="value">The checked or unchecked flag.</param>
        /// <returns>The result of checked or unchecked flag.</returns>
        public bool? UpdateInnerHierarchy(bool? value)
        {
            // A root with no children keeps exactly the value asked for, since there is nothing to
            // aggregate.
            if (this.ChildrenList.Count == 0)
            {
                return value;
            }
            else
            {
                // IsChecking blocks UpdateOuterHierarchyCheck while each child reports back, so
                // the parent is not recomputed once per child while the loop is still changing
                // them.
                this.IsChecking = true;

                foreach (ProjectNodeItemViewModel item in this.ChildrenList)
                {
                    // Children are all forced to the same value; a null request becomes false for
                    // every child.
                    item.CheckByUser(value == true);
                }               

                this.IsChecking = false;

                // Recomputed from the children instead of returning value, so a child that kept
                // its state is still reflected, for example 2 of 3 checked gives null.
                if (this.ChildrenList.All(c => c.GetCheckValue() == true))
                {
                    return true;
                }
                else if (this.ChildrenList.All(c => c.GetCheckValue() == false))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Update outer hierarchy.
        /// </summary>
        public void UpdateOuterHierarchy()
        {
            if (this.Parent != null)
            {
                this.Parent.UpdateOuterHierarchyCheck();
            }
        }

        /// <summary>
        /// The user check the node.
        /// </summary>
        /// <param name="value">The bool value it was checked.</param>
        /// <param name="args">Params list</param>
        public void CheckByUser(bool value, params object[] args)
        {            
            if (this.IsRoot)
            {
                // Returning early on an unchanged value stops repeated events and loops between
                // parent and child updates.
                if (this.isGroupChecked == value)
                {
                    return;
                }

                // Order matters: children are set first, then the parent is recomputed from this
                // node's new value, then the view is notified.
                this.isGroupChecked = this.UpdateInnerHierarchy(value);
                this.UpdateOuterHierarchy();
                this.RaiseViewModelPropertyChanged("IsChecked");
                if (this.OnRootSelectionChanged != null)
                {
                    // Raised with the requested value, not the stored aggregate, so listeners see
                    // true even if the aggregate ends up null.
                    this.OnRootSelectionChanged(this, value);
                }
            }
            else
            {
                if (this.isReferenceChecked == value)
                {
                    return;
                }
                // No guard on IsChecking here, so a child change always reaches the parent, where
                // IsChecking decides whether to recompute.
                this.isReferenceChecked = value;
                this.UpdateOuterHierarchy();
                this.RaiseViewModelPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// The logic check the node.
        /// </summary>
        /// <param name="value">The bool value it was checked.</param>
        public void CheckByLogic(bool? value)
        {
            if (this.IsRoot)
            {
                // Unlike CheckByUser, this does not touch the children; it only records an
                // aggregate already derived from them.
                if (this.isGroupChecked == value)
                {
                    return;
                }

                this.isGroupChecked = value;
                this.UpdateOuterHierarchy();
                this.RaiseViewModelPropertyChanged("IsChecked");

                // Any non-false value, including null for a partial selection, is reported as
                // enabled, so a partly checked root still counts as selected.
                if (this.OnRootSelectionChanged != null && value != false)
                {
                    this.OnRootSelectionChanged(this, true);
                }

                if (this.OnRootSelectionChanged != null && value == false)
                {
                    this.OnRootSelectionChanged(this, false);
                }
            }
            else
            {
                // Throws if null reaches a non-root node; the shown callers only pass null for
                // roots that have children.
                this.isReferenceChecked = (bool)value;
                this.UpdateOuterHierarchy();
                this.RaiseViewModelPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Update Outer hierarchy Check.
        /// </summary>
        public void UpdateOuterHierarchyCheck()
        {            
            // Skipped while a parent is pushing values down to its children; the parent recomputes
            // its own state once the loop ends.
            if (this.IsChecking)
            {
                return;
            }

            var all = from i in this.ChildrenList
                      where i.GetCheckValue() == true
                      select i;

            var part = from i in this.ChildrenList
                       where i.GetCheckValue() == null
                       select i;

            bool? result;

            // No checked and no partial children gives false; an empty child list also lands here.
            if (!all.Any() && !part.Any())
            {
                result = false;
            }
            else if (all.Count() == this.ChildrenList.Count)
            {
                result = true;
            }
            else
            {
                result = null;
            }
            // Recursion stops as soon as a level's state is unchanged, so a change travels only as
            // far up as it has an effect.
            if (this.IsChecked != result)
            {
                this.CheckByLogic(result);
                if (this.Parent != null)
                {
                    // CheckByLogic already calls UpdateOuterHierarchy on the same parent, so the
                    // parent may be recomputed twice; the equality check above makes the second
                    // call a no-op.
                    this.Parent.UpdateOuterHierarchyCheck();
                }
            }
        }

        /// <summary>
        /// Get the check value of this node.
        /// </summary>
        /// <returns>The check value.</returns>
        public bool? GetCheckValue()
        {
            return this.IsChecked;
        }        
    }
}
