/*
 * Forms the topology root node of the explorer. It splits the domain root's children into grid
 * entities (logical Ethernet networks, Modbus and EtherNet/IP device roots), shown as inner
 * content, and tree children (folders and supported entity types). The node's identifier is the
 * System name, and setting System renames the inner workspace frame bound to this root. The root
 * cannot be renamed or deleted, accepts drops only, and gives its own contextual help.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.Communication.Modbus;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.ModelConverters;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.SystemsWorkArea;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Exceptions;
using Command = System.Windows.Input.ICommand;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class RootViewModel : TopologyFolderViewModel, ISystemsDomainRootViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Backing field for System; it is also the node's Identifier.
        /// </summary>
        private string system;
        private long key;

        public RootViewModel(DomainRoot root, IViewFrame view)
            : base(root, null, view)
        {
            IconResourceKey = "Topology";

            // Filter order matters: the first result list holds the grid entities and the second
            // the tree children, matching the indexes read below.
            var entityFilters = new TypeFilterCollection() { typeof(LogicalEthernetNetwork),
                typeof(ModbusRootEntity), typeof(EthernetIpDeviceRootEntity) };
            // TopologyFolder is added so folders appear as tree children next to the factory's
            // supported entity types.
            var folderFilters = TypeFilterEntityFactory.SupportedEntities;
            folderFilters.Add(typeof(TopologyFolder));
            var children = root.Children.CreateListOfFilteredReferences(new List<ITypeFilterCollection>{ entityFilters, folderFilters });
            ChildGridEntities = children[0];
            // The handler stays attached until CleanUpmanagedResources disposes the collection.
            ChildGridEntities.CollectionChanged += OnChildGridEntitiesCollectionChanged;
            ChildController = children[1];
            // Tree children are wrapped as view models with this node as parent.
            Children = ChildController.AsViewModelCollection<NodeEntity, InteractiveViewModelBase>(this);

            InnerContentExpandedToolTip = InstantiationWorkArea.Resources.InstantiationTextResources.HideInstances;
            InnerContentCollapsedToolTip = InstantiationWorkArea.Resources.InstantiationTextResources.ShowInstances;
            // Decided once from the grid entity count at construction.
            HasInnerContentToExpand = ChildGridEntities.Count > 0;
            // Must run after HasInnerContentToExpand is set, because ExpandFirstLevel reads it.
            ExpandFirstLevel();
            AllowOnlyDrop = true;
        }

        /// <summary>
        /// Can Rename is overridden to evaluate if the entity can be renamed or not from explorer.
        /// </summary>
        /// <returns>Tuple(isAllowed, canShowPrompt) - isAllowed : is the item included in the criteria, CanShowPrompt :should allow an inline edit.</returns>
        public override Tuple<bool, bool> CanRename()
        {
            // Neither renaming nor an inline edit prompt is allowed for the root.
            return new Tuple<bool, bool>(false, false);
        }

        protected override void CleanUpmanagedResources()
        {
            // The two filtered collections built in the constructor are disposed before base
            // cleanup.
            ChildGridEntities.Dispose();
            ChildController.Dispose();
            base.CleanUpmanagedResources();
        }

        public override bool CanDragDropInstancesFromThisNode()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets the sys.
        /// </summary>
        public PeSystem Sys { get; set; }

        public string System 
        { 
            get
            {
                return system;
            }
            set
            {
                // Setting System raises the change and also retitles the matching inner workspace
                // frame.
                system = value;
                RaiseViewModelPropertyChanged(() => System);
                UpdateInnerContentTitle();
            }
        }

        public long Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
                RaiseViewModelPropertyChanged(() => Key);
            }
        }

        /// <summary>
        /// Looks for the first inner workspace frame whose RootObjectId equals the root key as an
        /// invariant string, for example key 42 matches "42". It sets that frame's title to System
        /// and stops; with no match nothing changes.
        /// </summary>
        private void UpdateInnerContentTitle()
        {
            foreach(IViewFrame frame in InnerWorkspace.AllFrames)
            {
                if (frame.RootObjectId == ((Entity)Model).Key.ToString(CultureInfo.InvariantCulture))
                {
                    frame.ViewTitle = System;
                    break;
                }
            }
        }
        
        public override string Identifier
        {
            get
            {
                // Null until System is set.
                return System;
            }
        }
        
        private void ExpandFirstLevel()
        {
            // With no tree children but some grid entities, the inner content is opened instead of
            // expanding an empty tree. Otherwise the node is expanded, even when both lists are
            // empty.
            if (Children.Count<IExplorerTreeItemViewModel>() <= 0 && HasInnerContentToExpand)
            {
                ExpandInnerContent();
                return;
            }

            IsExpanded = true;
        }

        public override DeleteConfirmationData CanDelete()
        {
            // The root is never deletable and the delete option is hidden.
            return new DeleteConfirmationData
            {
                CannotDeleteReason = string.Empty,
                CanDelete = false,
                IsVisible = false
            };
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Multi-selection is judged by the count of nodes selected in the frame; more than one
            // on a click gives the shared multi-selection topic, otherwise the root folder topic.
            if ((invokeContext == ContextualHelpInvokeContext.Click) && (GetFrameSelectedNodeCount() > 1))
            {
                return new HelpContext(TextResources.ContextualHelpMultiSelection);
            }

            return new HelpContext("TE.RootFolder");
        }

        /// <summary>
        /// Determines whether this instance can handle the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item..</param>
        /// <param name="invokeContext"> The invocation context.</param>
        /// <returns>
        /// True, if this instance can handle the specified contextual help item;
        /// otherwise false.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A source that is not a FrameworkElement is not handled. Clicks on a VirtualizingTabPanel
            // are also taken by the root.
            return item.OriginalSource is FrameworkElement && ((FrameworkElement)item.OriginalSource).DataContext == this ||
                item.OriginalSource is VirtualizingTabPanel;
        }
    }
}
