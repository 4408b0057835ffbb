/*
 * Represents a link-editor node that owns a collection of interface view models and a collection
 * of element view models. On first access these are merged into one Children list for the tree.
 * Building that list sets each child's ImmediateParent to this node and computes each descendant's
 * NodeLevel from its parent path. When a direct child sits at level 0, it also expands the first
 * element at each depth. Two filter flags feed a single IsFiltered property that raises change
 * notification, and cleanup drops both source collections.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    #region USING STATEMENTS
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CanvasFoundation.Core.Port;
    using ClientEssentials.UIFramework;
    using FoundationEssentials;
    using Instantiation;
    #endregion

    public class NodeViewModel : BaseEntityViewModel, Source.Editors.LinkEditor.Contracts.IGraphicalBlock
    {
        private ObservableCollection<BaseEntityViewModel> children;
        private InterfaceViewModel nullInterfaceA;
        private InterfaceViewModel nullInterfaceB;
        private bool disabledFiltered;
        private bool unlinkedFiltered;
        private bool isFiltered;

        public NodeViewModel(IViewFrame frame, BaseEntity entity)
            : base(frame, entity)
        {
        }

        public ObservableCollection<BaseEntityViewModel> Children
        {
            get
            {
                // Built once and cached, with interfaces first and then elements. Items later
                // added to or removed from Interfaces or Elements are not copied into this list.
                if (children == null)
                {
                    children = new ObservableCollection<BaseEntityViewModel>();
                    
                    foreach (var interfaceV in Interfaces)
                    {
                        interfaceV.ImmediateParent = this;
                        children.Add(interfaceV);
                    }

                    foreach (var elementV in Elements)
                    {
                        elementV.ImmediateParent = this;
                        children.Add(elementV);
                    }


                    AssignLevel(children.ToList());
                    // Expansion runs only when some direct child has level 0, meaning its parent
                    // path is null or empty.
                    if (children != null && children.Any(item => item.NodeLevel == 0))
                    {
                         SetExpandedProperty(children.ToList());
                    }
                }
                return children;
            }
        }

        public InterfaceViewModel NullInterfaceA
        {
            get
            {
                return nullInterfaceA;
            }
            set
            {
                nullInterfaceA = value;
                RaiseViewModelPropertyChanged(() => NullInterfaceA);
            }
        }

        public InterfaceViewModel NullInterfaceB
        {
            get
            {
                return nullInterfaceB;
            }
            set
            {
                nullInterfaceB = value;
                RaiseViewModelPropertyChanged(() => NullInterfaceB);
            }
        }

        private ObservableCollection<ElementViewModel> elements = new ObservableCollection<ElementViewModel>();
        public ObservableCollection<ElementViewModel> Elements
        {
            get { return elements; }
            private set
            {
                elements = value; RaiseViewModelPropertyChanged(() => Elements);
            }
        }

        private ObservableCollection<InterfaceViewModel> interfaces = new ObservableCollection<InterfaceViewModel>();
        public ObservableCollection<InterfaceViewModel> Interfaces
        {
            get { return interfaces; }
            private set { interfaces = value; RaiseViewModelPropertyChanged(() => Interfaces); }
        }

        /// <summary>
        /// Expands the first ElementViewModel in the list and recurses into its children, so only
        /// the chain of first elements at each depth is opened and interfaces are skipped. With a
        /// non-null list the loop body runs once, found element or not.
        /// </summary>
        private void SetExpandedProperty(List<BaseEntityViewModel> nodeChildren)
        {
            bool expandedProperty = false;
            while (!expandedProperty)
            {
                if (nodeChildren != null)
                {
                    var element = nodeChildren.FirstOrDefault(x => x is ElementViewModel) as ElementViewModel;
                    if (element != null)
                    {
                        element.IsNodeExpanded = true;
                        if (element.Children.Count > 0)
                        {
                            SetExpandedProperty(element.Children.ToList());
                        }

                        expandedProperty = true;
                    }
                    else
                    {
                        expandedProperty = true;
                    }

                }
            }
        }

        /// <summary>
        /// Gives each view model a level equal to the number of segments in its parent path split
        /// on '|': "Root|Group" gives 2, and a null or empty path gives 0. View models that are
        /// neither elements nor interfaces also get 0. Elements recurse into their own children, so
        /// the whole subtree is numbered.
        /// </summary>
        private void AssignLevel(IEnumerable<BaseEntityViewModel> nodeChildren)
        {
            if (nodeChildren != null)
            {
                foreach (BaseEntityViewModel viewModel in nodeChildren)
                {
                    string parentPath;
                    ElementViewModel element = viewModel as ElementViewModel;
                    if (element != null)
                    {
                        parentPath = element.InstanceStructModel.ParentPath;                        
                    }
                    else
                    {
                        InterfaceViewModel interfaceViewModel = viewModel as InterfaceViewModel;
                        parentPath = interfaceViewModel != null ? interfaceViewModel.InterfaceModel.ParentPath : string.Empty;
                    }

                    if (!string.IsNullOrEmpty(parentPath))
                    {
                        List<string> levels = new List<string>(parentPath.Split('|'));
                        viewModel.NodeLevel = levels.Count;
                    }
                    else
                    {
                        viewModel.NodeLevel = 0;
                    }

                    if (element != null)
                    {
                        this.AssignLevel(element.Children.ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Replaces Elements with a new collection sorted by ascending Order and raises a change
        /// for Elements. Items with equal Order keep their relative order, since OrderBy is stable.
        /// </summary>
        protected void AddElements()
        {
            Elements = new ObservableCollection<ElementViewModel>(Elements.OrderBy(x => x.Order));
        }

        /// <summary>
        /// After cleanup both source collections are null; a Children list already built keeps its
        /// items.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            Interfaces = null;
            Elements = null;
        }

        public bool IsDisabledFiltered
        {
            get
            {
                return disabledFiltered;
            }
            set
            {
                disabledFiltered = value;
                // IsFiltered is the OR of both flags: disabled true and unlinked false give true,
                // and then clearing disabled gives false. These two setters raise no notification
                // of their own.
                IsFiltered = disabledFiltered || unlinkedFiltered;
            }
        }

        public bool IsUnlinkedFiltered
        {
            get
            {
                return unlinkedFiltered;
            }
            set
            {
                unlinkedFiltered = value;
                IsFiltered = disabledFiltered || unlinkedFiltered;
            }
        }

        [RaisePropertyChanged]
        public bool IsFiltered
        {
            get
            {
                return isFiltered;
            }
            set
            {
                if (isFiltered != value)
                {
                    isFiltered = value;
                    RaiseViewModelPropertyChanged("IsFiltered");
                }
            }
        }
    }
}
