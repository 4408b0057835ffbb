namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using FoundationUtils;
    using Project;

    /// <summary>
    /// The node item's view model
    /// </summary>
    public class NodeItemViewModel : ObservableViewModelBase, IDesignedObject
    {
        /// <summary>
        /// Event raised when the item's checkbox is checked
        /// </summary>
        public event EventHandler CheckBoxSelected;

        /// <summary>
        /// IsSelected's backing field 
        /// </summary>
        private bool? isSelected;

        /// <summary>
        /// GraphicDesign's backing field
        /// </summary>
        private GraphicDesign graphicDesign;

        /// <summary>
        /// IsExpanded's backing field
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// plays a role when a check box is checked/unchecked
        /// </summary>
        private bool ComputationCheck { get; set; }

        /// <summary>
        /// Gets or sets the NodeItem
        /// </summary>
        public NodeItem NodeItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this item is an export.
        /// </summary>
        /// <value><c>true</c> if this item is an export; otherwise, <c>false</c>.</value>
        public bool IsExport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this item is a safety controller.
        /// </summary>
        /// <value><c>true</c> if this item is a safety controller; otherwise, <c>false</c>.</value>
        public bool IsSafetyController { get; set; }

        /// <summary>
        /// Gets this item's direct children list
        /// </summary>
        public List<NodeItemViewModel> ChildrenList { get; private set; }

        /// <summary>
        /// Gets the object's dependent items list
        /// </summary>
        public List<NodeItemViewModel> DependentItemsList { get; private set; }

        /// <summary>
        /// Gets the objects that rely on this one
        /// </summary>
        public List<NodeItemViewModel> DependentOnList { get; private set; }

        /// <summary>
        /// Hack here, the graphic design of assemblies (SysEquipment) fails,
        /// and takes the graphic design of the VJC Executable instead. Instead, we bind to our own property
        /// </summary>
        [RaisePropertyChanged]
        public GraphicDesign GraphicDesign
        {
            get
            {
                return this.graphicDesign;
            }

            set
            {
                if (this.graphicDesign != value)
                {
                    this.graphicDesign = value;
                    this.RaiseViewModelPropertyChanged("GraphicDesign");
                }
            }
        }

        /// <summary>
        /// Gets project frame.
        /// </summary>
        public IViewFrame Frame { get; private set; }

        /// <summary> Gets or sets NumberOfContainersThatExists in FunctionDeveloper architecture.</summary>
        /// <value>Value of NumberOfContainersThatExists to get or set. </value>
        public long NumberOfContainersThatExists { get; set; }
        
        /// <summary>
        /// Gets a value indicating whether this instance is communication item.
        /// </summary>
        public bool IsCommunicationItem { get; private set; }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeItemViewModel"/> class.
        /// </summary>
        /// <param name="nodeItem">The node item.</param>
        /// <param name="frame">project Frame.</param>
        public NodeItemViewModel(NodeItem nodeItem, IViewFrame frame)
        {
            // Only items with a non-zero type id get a frame and a graphic design; for zero, Frame
            // and GraphicDesign stay null.
            if (nodeItem.TypeId != 0)
            {
                this.Frame = frame;
                this.GraphicDesign = frame.Content.Graphics.GetGraphicDesign(TypeCache.Current.GetEntityType(nodeItem.TypeId));
            }

            this.NodeItem = nodeItem;
            this.ChildrenList = new List<NodeItemViewModel>();
            this.Identifier = nodeItem.Identifier;
            this.Description = nodeItem.Description;
            this.DependentItemsList = new List<NodeItemViewModel>();
            this.DependentOnList = new List<NodeItemViewModel>();

            // Setting IsSelected here runs the full setter, so the ticks can already spread to the
            // parent once Parent is set.
            this.IsSelected = nodeItem.IsSelected;
            this.IsSelectionEnable = nodeItem.IsSelectionEnable;
            this.IsSelectionVisible = nodeItem.IsSelectionVisible;

            if (!string.IsNullOrEmpty(nodeItem.Comment))
            {
                this.Comment = nodeItem.Comment;
            }

            this.Validity = nodeItem.Validity;

            this.NumberOfContainersThatExists = this.NodeItem.NumberOfContainersThatExists;
            
            this.IsCommunicationItem = nodeItem.IsCommunicationItem;
        }

        /// <summary>
        /// Adds the dependent items.
        /// </summary>
        /// <param name="nodeItem">The node item.</param>
        /// <param name="allItems">all items.</param>
        public void AddDependentItems(NodeItem nodeItem, IList<NodeItemViewModel> allItems)
        {
            foreach (Guid node in nodeItem.DependencyItems)
            {
                // Dependency ids with no matching view model in allItems are skipped without
                // error.
                var nodeItemViewModel = allItems.FirstOrDefault(s => s.NodeItem.UniqueId == node);
                if (nodeItemViewModel != null)
                {
                    // Both lists are filled together, so ticking this item ticks its dependencies
                    // and unticking a dependency unticks this item.
                    this.DependentItemsList.Add(nodeItemViewModel);
                    nodeItemViewModel.DependentOnList.Add(this);
                }
            }
        }

        /// <summary>
        /// Adds a child to this item
        /// </summary>
        /// <param name="child">The child added</param>
        public void AddChild(NodeItemViewModel child)
        {
            this.ChildrenList.Add(child);
            child.Parent = this;

            // The child's own children are not overwritten while it is attached; only the parent's
            // state is recomputed from the child's current tick.
            child.updateChildrenState = false;
            child.UpdateCheckState(child.IsSelected, false);
            child.updateChildrenState = true;
            // An "Executables" node takes the icon of its first child.
            if (this.Identifier == "Executables" && this.ChildrenList.Count == 1)
            {
                this.GraphicDesign = child.GraphicDesign;
            }
        }

        /// <summary>
        /// Gets or sets the Comment
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the object validity property
        /// </summary>
        public Validity Validity { get; set; }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the CheckBox for this item is visible
        /// </summary>
        public bool IsSelectionVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the CheckBox of this item is enabled
        /// </summary>
        public bool IsSelectionEnable { get; set; }
        
        private bool updateChildrenState = true;

        /// <summary>
        /// Gets or sets a value indicating whether the tree item is expanded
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
        /// Gets or sets Parent
        /// </summary>
        public NodeItemViewModel Parent { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the CheckBox is checked
        /// </summary>
        public bool? IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    // While ComputationCheck is set, the change is refused and only a refresh is
                    // raised, so the binding shows the old value again.
                    if (this.ComputationCheck)
                    {
                        this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                        return;
                    }

                    this.isSelected = value;
                    // The model stores a two-state flag: an indeterminate (null) tick is stored as
                    // selected.
                    this.NodeItem.IsSelected = value != false;
                    this.UpdateCheckState(value, false);

                    // The container count is kept on the nearest ancestor whose type derives from
                    // Project, one up or down per tick change of a needed constituent file.
                    if (this.NodeItem.Identifier.Equals("Constituent File") && this.NodeItem.ContainerExistsForPartialImport && this.Parent != null)
                    {
                        // FindProjectParent can return null when no ancestor is a Project.
                        NodeItemViewModel nodeViewModel = this.FindProjectParent();

                        if (nodeViewModel != null && this.NodeItem.IsSelected)
                        {
                            nodeViewModel.NumberOfContainersThatExists++;
                        }
                        else if (nodeViewModel != null)
                        {
                            nodeViewModel.NumberOfContainersThatExists--;
                        }
                    }

                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                    this.ComputationCheck = false;
                    if (this.CheckBoxSelected != null)
                    {
                        this.CheckBoxSelected(this, null);
                    }

                    // The spread to dependencies runs after the event, and each spread goes
                    // through this setter again. The check against the current value ends the
                    // recursion once every item already holds the value.
                    if (this.IsSelected == true)
                    {
                        this.DependentItemsList.ForEach(node => node.IsSelected = true);
                    }

                    if (this.IsSelected == false)
                    {
                        this.DependentOnList.ForEach(node => node.IsSelected = false);
                    }
                }
            }
        }

        /// <summary>
        /// Update check state
        /// </summary>
        /// <param name="checkState">check box state</param>
        /// <param name="isLoading">whether it is loading or not</param>
        private void UpdateCheckState(bool? checkState, bool isLoading)
        {
            /* Update any children */
            if (this.ChildrenList.Count != 0 && this.updateChildrenState)
            {
                // A tristate (null) value pushes false to the children, because only true ticks
                // them.
                this.UpdateChildrenCheckState(checkState == true);
                // After the children are pushed, this item's own tick is recomputed from them and
                // may become null.
                this.IsSelected = this.DetermineCheckState();
            }

            /* Update any parent  */
            NodeItemViewModel elementToUpdate = this.Parent;
            if (elementToUpdate != null)
            {
                var isSelectionValue = elementToUpdate.DetermineCheckState();

                // For Partial Import, Needed constituent file should be Checked only at the time of loading.  
                if (this.NodeItem.Identifier.Equals("Constituent File") && checkState == false && isLoading == false)
                {
                    // When a needed constituent file is unticked after loading, a parent with
                    // validity Valid shows unticked and any other parent shows indeterminate, whatever
                    // its other children show.
                    isSelectionValue = elementToUpdate.Validity == Validity.Valid ? false : (bool?)null;
                }

                // The children flag is turned off so that setting the parent does not push its
                // value back down to its children.
                elementToUpdate.updateChildrenState = false;
                elementToUpdate.IsSelected = isSelectionValue;
                elementToUpdate.updateChildrenState = true;
            }
        }

        /// <summary>
        /// Find project parent view model.
        /// </summary>
        /// <returns>the project parent.</returns>
        private NodeItemViewModel FindProjectParent()
        {
            NodeItemViewModel nodeViewModel = this.Parent;
            while (nodeViewModel != null && TypeCache.Current.GetEntityType(nodeViewModel.NodeItem.TypeId)?.IsSubclassOf(typeof(Project)) != true)
            {
                nodeViewModel = nodeViewModel.Parent;
            }

            return nodeViewModel;
        }

        /// <summary>
        /// Find and return parent to update check state based on children check state
        /// </summary>
        /// <returns>Node Item View Model</returns>
        private NodeItemViewModel FindParentToUpdate()
        {
            var parent = this.Parent;
            // Walks up past parents whose checkbox is disabled or hidden; returns null if none
            // qualifies.
            while (parent != null && (parent.IsSelectionEnable == false || parent.IsSelectionVisible == false))
            {
                parent = parent.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Updates the children check state
        /// </summary>
        /// <param name="checkState">check state</param>
        private void UpdateChildrenCheckState(bool checkState)
        {
            foreach (NodeItemViewModel node in this.ChildrenList)
            {
                // Disabled but valid children are not ticked directly. The event is raised for
                // them only when their model is already selected, with the parent's new state in
                // the arguments.
                if (node.IsSelectionEnable == false && node.Validity == Validity.Valid)
                {
                    var parentSelectionChanged = new SelectionChangedEventArgs { IsParentSelected = checkState };

                    if (this.CheckBoxSelected != null && node.NodeItem.IsSelected == true)
                    {
                        this.CheckBoxSelected(node, parentSelectionChanged);
                    }
                }

                // The type can be null. Each use of it in the condition below is guarded by a
                // null check.
                Type entityType = TypeCache.Current.GetEntityType(node.NodeItem.TypeId);
                // Only invalid, export, Project-derived or executable children follow the parent
                // here. An executable's "Built Participant Project" node does not match unless it
                // is invalid, export or Project-derived.
                if (node.Validity != Validity.Valid || node.IsExport
                    || (entityType != null && entityType.IsSubclassOf(typeof(Project)))
                    || (entityType != null && (string.Equals(entityType.Name, "VjcExecutable", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(entityType.Name, "UnityExecutable", StringComparison.OrdinalIgnoreCase)) && node.Identifier != "Built Participant Project"))
                {
                    if (!node.IsExport && node.Validity == Validity.Valid && entityType != null
                      && (string.Equals(entityType.Name, "VjcExecutable", StringComparison.OrdinalIgnoreCase) || string.Equals(entityType.Name, "UnityExecutable", StringComparison.OrdinalIgnoreCase)))
                    {
                        // Valid executables that are not exports only pass the tick down to their
                        // "Built Participant Project" children.
                        ExecutableSelction(node, checkState);
                        continue;
                    }

                    node.IsSelected = checkState;
                    node.UpdateChildrenCheckState(checkState);
                }
            }
        }

        /// <summary>
        /// Executable selction.
        /// </summary>
        /// <param name="nodeItemViewModel">The node item view model.</param>
        /// <param name="checkState">If set to <c>true</c> check state.</param>
        private static void ExecutableSelction(NodeItemViewModel nodeItemViewModel, bool checkState)
        {
            // An executable with no children still runs the child update on itself, which then
            // does nothing.
            if (nodeItemViewModel.ChildrenList.Any())
            {
                foreach (NodeItemViewModel node in nodeItemViewModel.ChildrenList)
                {
                    Type entityType = TypeCache.Current.GetEntityType(node.NodeItem.TypeId);
                    if (entityType != null && (string.Equals(entityType.Name, "VjcExecutable", StringComparison.OrdinalIgnoreCase) || string.Equals(entityType.Name, "UnityExecutable", StringComparison.OrdinalIgnoreCase)))
                    {
                        if (node.Identifier == "Built Participant Project")
                        {
                            node.IsSelected = checkState;
                            node.UpdateChildrenCheckState(checkState);
                        }
                    }
                }
            }
            else
            {
                nodeItemViewModel.UpdateChildrenCheckState(checkState);
            }
        }

        /// <summary>
        /// Determines the check state
        /// </summary>
        /// <returns>boolean that indicates whether item is checked</returns>
        private bool? DetermineCheckState()
        {
            int totalInstances = 0;
            int checkedInstances = 0;
            int unCheckedorEmptyInstances = 0;

            foreach (var node in this.ChildrenList)
            {
                totalInstances++;

                // Any indeterminate child makes the parent indeterminate at once.
                if (node.IsSelected == null)
                {
                    return null;
                }

                if (node.IsSelected == true)
                {
                    checkedInstances++;
                }
                if (node.IsSelected == false)
                {
                    unCheckedorEmptyInstances++;
                }
            }

            // With no children both counts equal the total of zero, so an empty list gives false.
            // Example: 3 children with 1 ticked and 2 unticked give null.
            if (unCheckedorEmptyInstances == totalInstances)
            {
                return false;
            }

            if (checkedInstances == totalInstances)
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Check whether any child is selected
        /// </summary>
        /// <returns>boolean that indicates if any child is selected </returns>
        private bool CheckAnyChildSelected()
        {
            foreach (var node in this.ChildrenList)
            {
                if (node.IsSelectionEnable)
                {
                    if (node.NodeItem.IsSelected)
                    {
                        return true;
                    }
                }
                else
                {
                    if (node.CheckAnyChildSelected())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether all children are with same state
        /// </summary>
        /// <param name="checkState">check box state</param>
        /// <returns>boolean that indicates whether checkstate is same for all children</returns>
        private bool CheckChildrenState(bool checkState)
        {
            foreach (var node in this.ChildrenList)
            {
                if (node.IsSelectionEnable)
                {
                    // An enabled child whose tick differs, including null, ends the scan with the
                    // opposite of checkState.
                    if (node.IsSelected != checkState)
                    {
                        return !checkState;
                    }
                }
                else
                {
                    // Disabled children are looked through, so their own descendants decide the
                    // result.
                    if (node.CheckChildrenState(checkState) != checkState)
                    {
                        return !checkState;
                    }
                }
            }

            return checkState;
        }
    }
}
