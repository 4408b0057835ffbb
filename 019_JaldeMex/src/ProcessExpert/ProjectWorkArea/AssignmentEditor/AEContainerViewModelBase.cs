/*
 * Serves as the shared base for container view models in the assignment editor. Construction
 * starts paging at one load size, marks column index 1 as the editable column, and resolves the
 * frame's system entity once through a cached query. Path and ordering properties raise change
 * notifications only when their value actually changes. Contextual help is chosen from the grid
 * selection for context-menu requests and from the hovered item otherwise. Frame closing is vetoed
 * while the base reports busy or IsWrapEditorOpenInProgress is true, so the close stays blocked
 * for as long as that flag stays set.
 */
using System;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Systems.Queries;
using SK = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ContextualHelpInvokeContext;
using static JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    public abstract class AEContainerViewModelBase : BaseContainerViewModel, IContextualHelpProvider, IWrapEditable
    {
        private string fullPath;
        private int internalOrder;
        private bool isInternalOrderVisible;
        public bool IsWrapEditorOpenInProgress { get; set; }

        public bool IsWrapWindowExtracted { get; set; }

        protected Entity EntityModel { get; private set; }

        protected AEContainerViewModelBase(IViewModel parent, ProjectItem projectItem, IViewFrame viewFrame) : base(parent, projectItem, viewFrame)
        {
            // Before any data arrives, the item count is assumed to equal one load.
            ProjectFacets.AssumedVirtualItemCount = ProjectFacets.LoadSize;
            this.EditableColumnIndex = 1;
            // This assignment runs after the base constructor, so EntityModel is still null during
            // base construction and only derived code can rely on it.
            EntityModel = viewFrame.Content.GetCachedResult<Systems.PeSystem>(
                    viewFrame.System, 
                    new GetSystemFromNamespace { Target = viewFrame.System });
        }

        public string FullPath
        {
            get { return fullPath; }
            set
        {
                // An equal assignment does nothing, so bindings get no redundant notification.
                if (value != fullPath)
                {
                    fullPath = value;
                    this.RaiseViewModelPropertyChanged(() => this.FullPath);
        }
            }
        }

        public int InternalOrder
        {
            get
            {
                return internalOrder;
            }

            set
            {
                if (internalOrder != value)
                {
                    internalOrder = value;
                    RaiseViewModelPropertyChanged(() => InternalOrder);
                }
            }
        }

        public bool IsInternalOrderVisible
        {
            get
            {
                return isInternalOrderVisible;
            }

            set
            {
                if (isInternalOrderVisible != value)
                {
                    isInternalOrderVisible = value;
                    RaiseViewModelPropertyChanged(() => IsInternalOrderVisible);
                }
            }
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Context-menu help follows the grid selection rather than the clicked item. One
            // selected row gives that facet's template help, and several rows give a generic
            // multi-selection notice.
            if (invokeContext == SK.ContextMenu)
            {
                var collection = GridDataViewModel.SelectedInstances;

                if (collection != null)
                {
                    if (collection.Count == 1)
                    {
                        // The cast expects every selected instance in this grid to be a
                        // ProjectFacetViewModel. Any other type throws InvalidCastException.
                        var selectedFirst = (ProjectFacetViewModel)collection[0];
                        return new HelpContext(selectedFirst.InstanceTemplateIdentifier, 
                            true, selectedFirst.ProjectFacet.InstanceFacet.Instance.Template.Version.ToString());
                    }
                    else if (collection.Count > 1)
                    {
                        return new HelpContext(ContextualHelpMultiSelection, 
                            TrailSeverity.InformationOnlyHighlight);
                    }
                }
                }
            else
            {
                // For other invocations the help item decides. Anything that is not a facet row
                // falls through to the pane default below.
                var projectFacetViewModel = item.HelpItem as ProjectFacetViewModel;
                if (projectFacetViewModel != null)
                {
                    return new HelpContext(projectFacetViewModel.InstanceTemplateIdentifier, 
                        true, projectFacetViewModel.ProjectFacet.InstanceFacet.Instance.Template.Version.ToString());
                }
            }
            // This default is reached for a null or empty context-menu selection, or for a
            // non-facet item on any other invocation.
            return new HelpContext("PE.AssignmentPane", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider accepts every item and invocation, so it is always asked for help.
            return true;
        }

        /// <summary>
        /// The method is virtual so derived containers can refuse facet drops, while the base
        /// allows them.
        /// </summary>
        public virtual bool CanDropFacetItems()
        {
            return true;
        }

        /// <summary>
        /// While either condition holds, every close request on the frame is cancelled.
        /// </summary>
        public void OnFrameClosing(object sender, Utilities.CancellableEventArgs cancellableEventArgs)
        {
            if (base.IsBusy || this.IsWrapEditorOpenInProgress)
            {
                cancellableEventArgs.Cancel = true;
            }
        }
    }
}
