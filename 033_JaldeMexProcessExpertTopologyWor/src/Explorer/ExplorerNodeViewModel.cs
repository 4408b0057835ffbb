/*
 * Explorer tree item for a topology node that can host an inner grid workspace, route
 * template-selection feedback, build delete prompts and check drag-drop moves. Expanding the node,
 * or calling ChangeInnerContentToGridEntitiesWorkspace, first runs InitializeGridEntitiesWorkspace
 * to open a frame in the inner workspace's work area and then swaps that workspace in as inner
 * content. Collapsing swaps in null instead. When ChildGridEntities is subscribed to
 * OnChildGridEntitiesCollectionChanged, each change refreshes HasInnerContentToExpand from the
 * child count. Cleanup closes the inner workspace, unhooks and disposes the child collection and
 * disables drag-drop before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.InstantiationWorkArea;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class ExplorerNodeViewModel : InnerContentContainerTreeItemViewModel, IDropHandler, IDropTarget
    {
        /// <summary>
        /// Backing field for CommunicationMessageFormatter; it stays null until the getter is first
        /// read.
        /// </summary>
        private IMessageFormatter communicationMessageFormatter;

        /// <summary>
        /// Gets the system entity.
        /// </summary>
        protected Entity EntityModel { get; private set; }

        /// <summary>
        /// Gets the communication Message Formatter
        /// </summary>
        public IMessageFormatter CommunicationMessageFormatter
        {
            get
            {
                // Lazy creation: the first read builds a MessageFormatter and every later read
                // returns that same instance.
                if (this.communicationMessageFormatter == null)
                {
                    this.communicationMessageFormatter = new MessageFormatter();
                }
                return this.communicationMessageFormatter;
            }
        }

        /// <summary>
        /// Hides the base Description with a separate auto-property, so code that reads Description
        /// through the base type gets the base member, not this one.
        /// </summary>
        public new virtual string Description { get; set; }

        /// <summary>
        /// Gets the grid entities.
        /// </summary>
        /// <value>The grid entities.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set only in derived classes")]
        protected FilteredReferences<NodeEntity> ChildGridEntities { get; set; }

        /// <summary>
        /// Gets the controller.
        /// </summary>
        /// <value>The controller.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set only in derived classes")]
        protected FilteredReferences<NodeEntity> ChildController { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerNodeViewModel"/> class.
        /// </summary>
        /// <param name="model">The entity model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">Current View Frame</param>
        public ExplorerNodeViewModel(Entity model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            this.InnerContentSharingGroup = "Topology";
            // EntityModel holds the system entity found from the view frame, not the model passed
            // to this constructor.
            this.EntityModel = CommonHelper.FindSystem(viewFrame);
        }

        /// <summary>
        /// Gets the available commands.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            // Commands come from the frame's content, which must be a FrameViewModel; any other
            // content type makes this cast throw InvalidCastException.
            get { return ((FrameViewModel)Frame.Content).GetCommands(this); }
        }

        #region Context Switch
        public override void OnInnerContentExpanded(ExpandedEventArgs args)
        {
            // On expand, the grid frame is opened first so that InnerWorkspace already holds it
            // when it is passed as inner content.
            if (args.IsExpanded)
            {
                this.InitializeGridEntitiesWorkspace();
                this.TryChangeInnerContent(this.InnerWorkspace, true);
            }
            else
            {
                // On collapse, the inner content is cleared and the second argument comes from
                // HasInnerContentItemsToExpand, whereas expanding always passes true.
                this.TryChangeInnerContent(null, this.HasInnerContentItemsToExpand());
            }
        }

        public void ChangeInnerContentToGridEntitiesWorkspace()
        {
            // Clears the current inner content first; a null result reopens the grid workspace at
            // once, otherwise the reopen is handed to ExecuteOnSuccess as a callback.
            ClosureResult result = this.TryChangeInnerContent(null, false);
            if (result == null)
            {
                this.InitializeGridEntitiesWorkspace();
                this.TryChangeInnerContent(this.InnerWorkspace, true);
            }
            else
            {
                result.ExecuteOnSuccess(() =>
                {
                    this.InitializeGridEntitiesWorkspace();
                    this.TryChangeInnerContent(this.InnerWorkspace, true);
                });
            }
        }

        private void InitializeGridEntitiesWorkspace()
        {
            IWorkArea workArea = this.InnerWorkspace.FirstOrDefaultWorkArea;
            this.InnerWorkspace.InitialHeight = 263;

            var key = ((Entity)this.Model).Key.ToString(CultureInfo.InvariantCulture);

            // StationNode models open the "StationNode" frame type and every other model opens
            // "TopologyGridEntityEditor"; the invariant-culture entity key is passed along with
            // system and domain, and the factory lambda builds an InnerContentViewModel bound to
            // this node.
            var fc = new FrameCreationParameters(Frame.System, Frame.Domain, (Model is StationNode) ? "StationNode" : "TopologyGridEntityEditor", typeof(InnerContentViewModel), key, () => new InnerContentViewModel(this));
            var result = workArea.OpenFrame(fc);

            // The opened frame is set up afterwards: its title is this node's identifier, its root
            // id is the same key, it is made non-closable, and its data is loaded before the icon
            // is assigned.
            result.Content.Title = this.Identifier;
            result.RootObjectId = ((Entity)this.Model).Key.ToString(CultureInfo.InvariantCulture);
            result.IsClosable = false;
            result.LoadData();
            result.IconResourceKey = this.IconResourceKey;
        }
        #endregion

        #region Command Processing
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            TemplateSelectionFeedback templateSelectionFeedback = feedback as TemplateSelectionFeedback;
            // Feedback of any type other than TemplateSelectionFeedback is ignored.
            if (templateSelectionFeedback != null)
            {
                TemplateSelection templateSelection = templateSelectionFeedback.SelectionItems.FirstOrDefault();
                // Only the first selection item decides the branch: "Modbus TCP Device" and
                // "Ethernet IP Device" take the browser-select path, "Ethernet" resolves conflicts
                // under "Network Type", and any other part number, or an empty selection, falls
                // through to the "Devices" conflict path.
                if ((templateSelection != null) && (templateSelection.PartNo == "Modbus TCP Device" || templateSelection.PartNo == "Ethernet IP Device"))
                {
                    CommandProcessing.BrowserSelectTemplateProcessing(this, templateSelectionFeedback, templateSelection.PartNo);
                }
                else if ((templateSelection != null) && (templateSelection.PartNo == "Ethernet"))
                {
                    CommandProcessing.ConflictTemplateProcessing(this, templateSelectionFeedback, "Network Type", "Templates");

                }
                else
                {
                    CommandProcessing.ConflictTemplateProcessing(this, templateSelectionFeedback, "Devices", "Templates");
                }
            }
        }
        #endregion

        #region Delete
        public override string ConfirmationMessage()
        {
            // The message uses invariant culture, while ConfirmationTitle uses the current UI
            // culture.
            return string.Format(CultureInfo.InvariantCulture, TextResources.DeleteConfirmationMessage, this.DisplayTypeName);
        }
        public override string ConfirmationTitle()
        {
            // For example, identifier "N1" gives "N1: " followed by the delete action text.
            return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", this.Identifier, TextResources.ActionDelete);
        }
        #endregion

        /// <summary>
        /// Event handler for child entites collection changed
        /// </summary>
        protected void OnChildGridEntitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on every add, remove or reset, so the expander shows only while
            // ChildGridEntities holds at least one item.
            this.HasInnerContentToExpand = this.HasInnerContentItemsToExpand();
        }

        /// <summary>
        /// Virtual function to check if expndable
        /// </summary>
        public virtual bool HasInnerContentItemsToExpand()
        {
            // Returns false when ChildGridEntities was never assigned; overrides may count other
            // children.
            return this.ChildGridEntities != null && this.ChildGridEntities.Count > 0;
        }

        /// <summary>
        /// Virtual function to return node collection of child items
        /// </summary>
        public virtual INotifyCollectionChanged GridItems()
        {
            // Base nodes have no grid items; overrides can return their own collection.
            return null;
        }

        protected override void CleanUpmanagedResources()
        {
            // Only a workspace that is still open is asked to close.
            if (!this.IsInnerWorkspaceClosed)
                this.InnerWorkspace.TryClose();
            if (this.ChildGridEntities != null)
            {
                // The handler is removed before Dispose so that the collection no longer holds a
                // reference back to this view model.
                this.ChildGridEntities.CollectionChanged -= this.OnChildGridEntitiesCollectionChanged;
                this.ChildGridEntities.Dispose();
            }

            this.AllowDragDrop = false;

            // Base cleanup runs last, after this class has released its own resources.
            base.CleanUpmanagedResources();
        }

        #region IDropHandler Members

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Applying the drop is passed to TopologyHelper with only the dropped data; whether
            // the drop is allowed is decided in CanDrop.
            TopologyHelper.SetValueOnDrop(this, dragDropInformation.Data);
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // dragStatus stays null when no branch assigns it, for example a
            // TopologyFolderViewModel target whose source is neither a node nor inner content.
            DragStatus dragStatus = null;
            ExplorerNodeViewModel dragSource = dragDropInformation.DragSource as ExplorerNodeViewModel;
            InnerContentViewModel gridEntityInnerContentViewModel = dragDropInformation.DragSource as InnerContentViewModel;
            // This is a direct cast, so a DropTarget that is not an ExplorerNodeViewModel throws
            // InvalidCastException; a null target passes the cast but fails on
            // dropTarget.Identifier in the last branch.
            ExplorerNodeViewModel dropTarget = (ExplorerNodeViewModel)dragDropInformation.DropTarget;

            // Folder onto folder: a move into the source's own hierarchy is refused, with a
            // same-level message when both folders share a HierarchyLevel and a parent-into-child
            // message otherwise.
            if (dragSource is FolderViewModel && dropTarget is FolderViewModel)
            {
                if (TopologyHelper.IsHierarchicalParentSelected(dragSource, dropTarget))
                {
                    dragStatus = DragDropHelper.ObtainDragStatusForInvalidDragDrop(dragSource.HierarchyLevel == dropTarget.HierarchyLevel ? string.Format(CultureInfo.CurrentCulture, TextResources.MoveToSameHierarchy, dragSource.Identifier, dropTarget.Identifier) : TextResources.ErrorMsgMoveParentToChild);
                }
                else
                {
                    dragStatus = DragDropHelper.GetDragStatusForMoveNode(dragSource, dropTarget);
                }
            }
            else if (dropTarget is TopologyFolderViewModel)
            {
                // A topology folder target accepts either a tree node or a grid entity dragged
                // from an inner content view, and the grid entity is checked through its owning
                // NodeViewModel.
                if (dragSource != null)
                {
                    dragStatus = DragDropHelper.GetDragStatusForMoveNode(dragSource, dropTarget);
                }
                else if (gridEntityInnerContentViewModel != null)
                {
                    dragStatus = DragDropHelper.GetDragStatusForMoveGridEntity(dragDropInformation, gridEntityInnerContentViewModel.NodeViewModel, dropTarget);
                }
            }
            else
            {
                // Every other kind of target is refused with a message that names the source and
                // the target.
                string sourceIdentifier = DragDropHelper.GetSourceIdentifier(dragSource, gridEntityInnerContentViewModel);
                dragStatus = DragDropHelper.ObtainDragStatusForInvalidDragDrop(
                    string.Format(CultureInfo.CurrentCulture, TextResources.MoveNotPossible, sourceIdentifier, dropTarget.Identifier));
            }

            return dragStatus;
        }

        public virtual bool CanDragDropInstancesFromThisNode()
        {
            // Base nodes return false; overrides can allow drag-drop of instances from their node.
            return false;
        }
        #endregion

        public int GetFrameSelectedNodeCount()
        {
            int selectedNodeCount = 0;
            FrameViewModel fv = this.Frame.Content as FrameViewModel;
            // The count is zero when the frame content is not a FrameViewModel.
            if (fv != null)
            {
                selectedNodeCount = fv.SelectedItems.Count;
            }
            return selectedNodeCount;
        }
    }
}
