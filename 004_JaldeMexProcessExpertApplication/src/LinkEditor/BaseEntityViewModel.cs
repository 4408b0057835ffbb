/*
 * Wraps a BaseEntity as a link-editor tree node, exposing its identifier and description and
 * holding the selection, expansion and visibility flags the view reads. Nodes are chained upward
 * through ImmediateParent, which ExpandParentHierarchy walks to open each ancestor. Selecting a
 * node reports it to the InstanceViewModel set as its parent. Visibility starts true in the
 * constructor, while the parent instance, tree level and connector groups are assigned from
 * outside.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials;
using System.ComponentModel;
using System.Linq.Expressions;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    #region USING STATEMENTS
    using Instantiation;
    #endregion

    public class BaseEntityViewModel : InteractiveViewModelBase
    {
        private bool isSelected;
        private readonly BaseEntity baseEntity;
        private InstanceViewModel parentInstanceViewModel;
        private bool isNodeExpanded;
        private bool visibility;

        public BaseEntityViewModel(IViewFrame frame, BaseEntity entity)
            : base(entity, frame)
        {
            baseEntity = entity;
            Visibility = true;
        }

        public virtual string Identifier
        {
            get
            {
                return baseEntity.Identifier;
            }
        }

        public InstanceViewModel ParentInstanceViewModel
        {
            get
            {
                return parentInstanceViewModel;
            }
            set
            {
                parentInstanceViewModel = value;
                // The setter reads IsCenterNode from the new value, so it must not be set to null.
                // IsMainParentNode copies that flag at this moment and is not refreshed if the
                // parent's center status changes later.
                IsMainParentNode = parentInstanceViewModel.IsCenterNode;
                RaiseViewModelPropertyChanged(() => ParentInstanceViewModel);
            }
        }

        public bool IsInterface { get; set; }

        public LinksEditorGraphConnectorGroupViewModel RightConnectorGroup { get; set; }

        public LinksEditorGraphConnectorGroupViewModel LeftConnectorGroup { get; set; }

        public virtual bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                // Notification and the selection callback happen only on a real change, so setting
                // true twice reports to the parent instance once. Setting false calls nothing
                // beyond the notification.
                if (isSelected != value)
                {
                    isSelected = value;
                    RaiseViewModelPropertyChanged(() => IsSelected);
                    if (isSelected)
                    {
                        UpdatedTreeItemSelection();
                    }
                }
            }
        }

        public void UpdatedTreeItemSelection()
        {
            // With no frame the selection is not forwarded. With a frame, ParentInstanceViewModel
            // must already be assigned, because it is dereferenced without a check.
            if (Frame == null)
            {
                return;
            }
            ParentInstanceViewModel.UpdatedSelectedObject(this);
        }

        public string Description
        {
            get
            {
                return baseEntity.Description;
            }
        }

        /// <summary>
        /// Set from outside. NodeViewModel sets it to the number of '|'-separated segments in the
        /// entity's parent path, or 0 when that path is null or empty.
        /// </summary>
        public int NodeLevel { get; set; }

        public bool IsMainParentNode { get; set; }

        [RaisePropertyChanged]
        public virtual bool IsNodeExpanded
        {
            get
            {
                return isNodeExpanded;
            }
            set
            {
                if (isNodeExpanded != value)
                {
                    isNodeExpanded = value;
                    RaiseViewModelPropertyChanged("IsNodeExpanded");
                }
            }
        }

        [RaisePropertyChanged]
        public virtual bool Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    RaiseViewModelPropertyChanged("Visibility");
                }
            }
        }

        public BaseEntityViewModel ImmediateParent { get; set; }

        /// <summary>
        /// Sets the flag on the given node, then on each ancestor up the ImmediateParent chain,
        /// stopping at a node with no parent; for a chain C to B to A, all three end with
        /// IsNodeExpanded equal to expand. The chain must not loop back on itself, or the walk
        /// never ends.
        /// </summary>
        public static void ExpandParentHierarchy(BaseEntityViewModel viewModel, bool expand)
        {
            while (true)
            {
                viewModel.IsNodeExpanded = expand;
                if (viewModel.ImmediateParent == null)
                {
                    break;
                }

                viewModel.ImmediateParent.IsNodeExpanded = expand;
                viewModel = viewModel.ImmediateParent;
            }
        }
        
    }
}
