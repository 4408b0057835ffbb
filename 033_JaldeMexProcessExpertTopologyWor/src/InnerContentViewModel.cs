/*
 * Provides the grid pane of an explorer folder-like node, wrapping that node view model. Grid rows
 * come from the node's GridItems, and the pane title follows the node identifier through a
 * PropertyChanged subscription that is removed again during cleanup. The pane is a drag source
 * that packs the selected grid entities into an EntityMoveDragDropContext. It is also a drop
 * target: validation goes through DragDropHelper and the drop itself through TopologyHelper.
 * Contextual help keys are chosen from the runtime type names of the node, its parent and its
 * grandparent.
 */
using JaldeMex.ProcessExpert.ClientEssentials.CommonDragDropServices;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Hardware;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.Converters;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Inner content associated with explorer nodes representing folders.
    /// </summary>
    public class InnerContentViewModel : ExplorerGridFrameContentViewModelBase, IDropHandler, IDragHandler, IContextualHelpProvider
    {
        #region Private Attributes

        /// <summary>
        /// This is the node whose grid this pane shows. Its PropertyChanged event is subscribed in
        /// the constructor and unsubscribed in CleanUpmanagedResources.
        /// </summary>
        private readonly ExplorerNodeViewModel folderViewModel;

        #endregion

        #region Public Properties

        /// <summary>
        /// Wrapped view model.
        /// </summary>
        internal ExplorerNodeViewModel NodeViewModel
        {
            get { return folderViewModel; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="InnerContentViewModel" /> class.
        /// </summary>
        /// <param name="folderViewModel">Folder node associated with this inner content.</param>
        public InnerContentViewModel(ExplorerNodeViewModel folderViewModel) :
            base(folderViewModel)
        {
            // The pane starts in the busy state.
            IsBusy = true;
            this.folderViewModel = folderViewModel;
            // This handler holds a reference from the node to this pane until cleanup removes it.
            folderViewModel.PropertyChanged += OnFolderPropertyChanged;
            AllowMultiselection = true;
        }

        /// <summary>
        /// Provides the collection of items for the grid. This collection must implement INotifyCollectionChanged.
        /// </summary>
        /// <returns>
        /// Collection of grid items.
        /// </returns>
        protected override INotifyCollectionChanged GridItemsProvider()
        {
            // The grid rows are whatever the wrapped node reports as its grid items, which must
            // raise collection-change notifications.
            return folderViewModel.GridItems();
        }

        /// <summary>
        /// Notification method for tracking changes on the viewmodel's associated folder
        /// </summary>
        /// <param name="sender">Folder view model sender</param>
        /// <param name="e">Event arguments <see cref="PropertyChangedEventArgs" /></param>
        private void OnFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is compared with the SWIdentifier text resource value, and only
            // that change updates the title.
            if (string.Equals(e.PropertyName, TextResources.SWIdentifier))
            {
                Title = folderViewModel.Identifier;
            }
        }

        public override IEnumerable<IClientExtension> Extensions()
        {
            var extensions = new List<IClientExtension>();
            extensions.AddRange(base.Extensions());
            // Adds application extensions registered for the Templatization or Instantiation stage
            // that target GraphicDesign frame content, after the base extensions.
            IEnumerable<IClientExtension> enumerable =
                ClientContext.Instance.Host.AppExtension.GetExtensions(e => (e.Stage == "Templatization" || e.Stage == "Instantiation")
                        && e.FrameContentType == typeof(JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign));

            extensions.AddRange(enumerable);

            return extensions;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Eliminates the notification event handlers in the ViewModel.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // Runs after the base cleanup and detaches from the node, so the node no longer keeps
            // this pane reachable.
            folderViewModel.PropertyChanged -= OnFolderPropertyChanged;
        }

        #endregion


        #region IDragDropHandler Implementation

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Cast throws if any selected instance is not a GridEntityViewModel.
            var dragDropData = new EntityMoveDragDropContext(GridDataViewModel.SelectedInstances.Cast<GridEntityViewModel>());

            return new DataObject(typeof(EntityMoveDragDropContext), dragDropData);
        }

        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Trailing whitespace is trimmed so the tooltip can be embedded in the message of an
            // invalid drag.
            var tooltip = DragDropHelper.GetTooltipForGridEntities(dragDropInformation).TrimEnd();
            DragStatus dragStatus;

            // The node decides whether dragging is allowed. FolderViewModel always allows it.
            if (folderViewModel.CanDragDropInstancesFromThisNode())
            {
                dragStatus = DragDropHelper.ObtainDragStatusForValidDragDrop(tooltip);
            }
            else
            {
                // The invalid-drag message has two lines: the general "drag not possible" text,
                // then the device-specific text naming this node.
                dragStatus = DragDropHelper.ObtainDragStatusForInvalidDragDrop(
                    string.Format(CultureInfo.CurrentCulture, TextResources.DragNotPossible, tooltip) + "\n" +
                    string.Format(CultureInfo.CurrentCulture, TopologyTextResources.CannotDragDevices,
                    NodeViewModel.Identifier));
            }

            return dragStatus;
        }

        public bool CanHandle(IDragSource dragSource)
        {
            // Accepts every drag source; whether the drop is valid is decided in CanDrop.
            return true;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Applying the dropped data to the target node is handed entirely to TopologyHelper.
            TopologyHelper.SetValueOnDrop(folderViewModel, dragDropInformation.Data);
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var dragSourceInnerContent = dragDropInformation.DragSource as InnerContentViewModel;
            var dragSourceMain = dragDropInformation.DragSource as ExplorerNodeViewModel;
            // Direct cast, so the drop target must be an InnerContentViewModel.
            var dropTargetInnerContent = (InnerContentViewModel)dragDropInformation.DropTarget;
            DragStatus dragStatus = null;

            // Dragging grid entities onto the grid of the same node first gets a "move to same
            // folder" status.
            if (dragSourceInnerContent != null && dragSourceInnerContent.NodeViewModel == dropTargetInnerContent.NodeViewModel)
            {
                dragStatus = DragDropHelper.ObtainDragStatusForInvalidDragDrop(
                    string.Format(CultureInfo.CurrentCulture, TextResources.MoveToSameFolder,
                    dropTargetInnerContent.NodeViewModel.Identifier));
            }

            if (dropTargetInnerContent.NodeViewModel.CanDragDropInstancesFromThisNode())
            {
                // A tree node being dragged and grid entities being dragged are validated by
                // different helpers.
                if (dragSourceMain != null)
                {
                    dragStatus = DragDropHelper.GetDragStatusForMoveNode(dragSourceMain, dropTargetInnerContent.NodeViewModel);
                }
                else if (dragSourceInnerContent != null)
                {
                    dragStatus = DragDropHelper.GetDragStatusForMoveGridEntity(dragDropInformation,
                        dragSourceInnerContent.NodeViewModel, dropTargetInnerContent.NodeViewModel);
                }
            }
            else
            {
                // When the target does not accept drops, the message names both the source and the
                // target identifiers.
                var sourceIdentifier = DragDropHelper.GetSourceIdentifier(dragSourceMain, dragSourceInnerContent);
                dragStatus = DragDropHelper.ObtainDragStatusForInvalidDragDrop(string.Format(CultureInfo.CurrentCulture,
                                                                                                TextResources.MoveNotPossible,
                                                                                                sourceIdentifier,
                                                                                                dropTargetInnerContent.NodeViewModel.Identifier));
            }

            // This stays null when the target accepts drops but the source is neither a tree node
            // nor a grid pane.
            return dragStatus;
        }

        #endregion
        #region IContextualHelpProvider members

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help keys are chosen by comparing runtime type names as strings.
            var itemType = this.folderViewModel.GetType().Name;
            // Station nodes are checked first and take priority over every other rule.
            if (this.folderViewModel is StationNodeViewModel)
                return new HelpContext("TE.StationNodeEntity");


            if (folderViewModel.Parent != null)
            {
                
                var parentType = folderViewModel.Parent.GetType().Name;
                // For example, a BusViewModel whose parent is a ControllerViewModel passes every
                // test here and gets the controller help. The same bus under an StbIslandViewModel
                // fails the parent test and falls through.
                if (parentType != "StbIslandViewModel" && parentType != "PrmViewModel" && itemType != "DropViewModel" && (itemType == "BusViewModel" || itemType == "RackViewModel"))
                {
                    //bus and rack
                    return new HelpContext("TE.ControllerEntity");
                }
                  
                // An EquipmentViewModel node, or any node under an STB island, maps to the island
                // help.
                if(itemType == "EquipmentViewModel" || parentType == "StbIslandViewModel")
                {
                    //STB island
                    return new HelpContext("TE.STBIslandEntity");              
                }
               

                if(folderViewModel.Parent.Parent != null)
                {
                    // A node whose grandparent is a controller gets the controller help before the
                    // PRM rule is tried.
                    if(folderViewModel.Parent.Parent.GetType().Name == "ControllerViewModel")
                        return new HelpContext("TE.ControllerEntity");

                    // The PRM help is reached only when a grandparent exists.
                    if (( parentType == "PrmViewModel" || itemType == "DropViewModel"))
                        return new HelpContext("TE.PRMEntity");
                }    
            }
            // This is the fallback for root nodes and for every combination not matched above.
            return new HelpContext("TE.TopologyExplorer");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every help request is accepted, and GetHelpContext always returns some help key.
            return true;
        }
        #endregion
    }
}
