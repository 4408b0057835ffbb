/*
 * Presents a topology folder in the explorer tree and edits it. The property getters read the
 * wrapped folder, and the setters send changes through UpdateProperty with the ProcessPanel
 * environment only when the value really differs. The constructor splits the folder's children
 * into two filtered views. Network, Modbus and EtherNet/IP root entities feed the folder's
 * inner-content grid, while controller-type entities and nested folders become tree children.
 * Deleting the folder can trigger a query that lists the safety engines mapped to it, so they
 * appear in the confirmation text.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.QueryHelpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.InstantiatedNotification;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SnapshotHelpers;
using SysML = JaldeMex.ProcessExpert.BaseLib.SysML;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Globalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer;
using JaldeMex.ProcessExpert.InstantiationWorkArea;
using JaldeMex.ProcessExpert.Controls.Excel;
using JaldeMex.ProcessExpert.InstantiationWorkArea.ToolBox;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
using JaldeMex.ProcessExpert.CommandJournal;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications.SessionEvents;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Controls.AttributeGrid;
using JaldeMex.ProcessExpert.Controls.ProcessExpertGraphicDiagrammer;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.DataTypeClientUtils;
using JaldeMex.ProcessExpert.Design;
using JaldeMex.ProcessExpert.Design.Bindings;
using JaldeMex.ProcessExpert.Design.Bindings.DataStructures;
using JaldeMex.ProcessExpert.Design.Bindings.Exceptions;
using JaldeMex.ProcessExpert.Design.Bindings.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ObjectBuilding;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Tooltips;
using JaldeMex.ProcessExpert.TopologyWorkArea;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TopologyQueries = JaldeMex.ProcessExpert.Topology.Queries;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Queries;
using JaldeMex.ProcessExpert.Instantiation.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.LayoutManagement;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SchedulingExtension;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    /// <summary>
    /// ViewModel for the FolderEntity
    /// </summary>
    public class FolderViewModel : TopologyFolderViewModel
    {
        #region Fields

        /// <summary>
        /// Folder associated with the viewmodel
        /// </summary>
        private readonly TopologyFolder folder;
        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the description of the folder.
        /// </summary>
        /// <value>The folder description.</value>
        public override string Description
        {
            get
            {
                return folder.Description;
            }

            set
            {
                // Equal values return early, so assigning the current description issues no update
                // command.
                if (folder.Description != value)
                {
                    UpdateProperty(() => Description, CommandInvokingEnvironments.ProcessPanel, value, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the area of the folder.
        /// </summary>
        /// <value>The area.</value>
        public string Area
        {
            get
            {
                // A null area is shown as an empty string, but the setter compares against the raw
                // folder value, so assigning "" while the area is null still calls UpdateProperty.
                return folder.Area ?? string.Empty;
            }

            set
            {
                if (folder.Area != value)
                {
                    // Area is read here before the update runs, so the value passed last is the
                    // current one, not the new one.
                    UpdateProperty(() => Area, CommandInvokingEnvironments.ProcessPanel, value, Area);
                }
            }
        }

        /// <summary>
        /// Gets or sets the alias of the folder.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            get
            {
                return folder.Alias ?? string.Empty;
            }

            set
            {
                if (folder.Alias != value)
                {
                    // Like the other setters, this runs only when the new alias differs from the
                    // stored one.
                    UpdateProperty(() => Alias, CommandInvokingEnvironments.ProcessPanel, value, null);
                }
            }
        }

        /// <summary>
        /// Gets the parameters of the folder.
        /// </summary>
        /// <value>The parameters.</value>
        public IObservableCollection<FolderParameterViewModel> Parameters
        {
            get;
            private set;
        }

        /// <summary>
        /// Identifier change error long desription.
        /// </summary>
        /// <value>The message describes error happened by invalid identifer.</value>
        public string IdentifierChangeError
        {
            get;
            set;
        }

        public ICommand AddParameterCommand
        {
            get;
            set;
        }
        #endregion

        #region Constructor

        public FolderViewModel(TopologyFolder model, IExplorerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // Model is set by the base constructor from the argument, and is cast here so later
            // members can use folder-specific properties directly.
            folder = (TopologyFolder)this.Model;

            IconResourceKey = "Folder";
            // Wraps the model's parameter collection as view models owned by this node; it is
            // disposed in CleanUpmanagedResources.
            Parameters = model.Parameters.AsViewModelCollection<FolderParameter, FolderParameterViewModel>(this);

            // Child types that are listed in the folder's inner-content grid rather than as tree
            // nodes.
            var childGridEntityTypes = new TypeFilterCollection()
                {
                    typeof(LogicalEthernetNetwork),
                    typeof(ModbusRootEntity),
                    typeof(EthernetIpDeviceRootEntity)
                };
            var childConrollerEntityTypes = TypeFilterEntityFactory.SupportedEntities;
            // To fix the problem of copy created folders
            childConrollerEntityTypes.Add(typeof(TopologyFolder));

            // One filtered reference list comes back for each filter collection, in the order
            // given, so filters[0] holds the grid types and filters[1] holds the controller and
            // folder types.
            var filters = model.Children.CreateListOfFilteredReferences(new List<ITypeFilterCollection>
            {
                    childGridEntityTypes,
                    childConrollerEntityTypes
            });

            ChildGridEntities = filters[0];
            // Subscribed so that grid-type children added or removed later are tracked after
            // construction.
            ChildGridEntities.CollectionChanged += OnChildGridEntitiesCollectionChanged;
            ChildController = filters[1];

            // Only the controller-type list, including nested folders, becomes the tree children
            // of this node.
            this.Children = ChildController.AsViewModelCollection<NodeEntity, InteractiveViewModelBase>(this);
            // For example, a folder whose only child is one LogicalEthernetNetwork gets true here,
            // so it offers to expand its inner content. A folder holding only nested folders gets
            // false.
            HasInnerContentToExpand = ChildGridEntities.Count > 0;

            InnerContentCollapsedToolTip = InstantiationTextResources.ShowInstances;
            InnerContentExpandedToolTip = InstantiationTextResources.HideInstances;

            IconResourceKey = "Folder";
   
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Performs the cleanup of event handlers in the ViewModel.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The filtered child list and the parameter wrappers are disposed before the base
            // cleanup.
            ChildController.Dispose();
          
            Parameters.Dispose();

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Method called when the model notifies the viewmodel that one or more properties have changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
          
            // The property name is taken from an expression rather than a literal, so it follows
            // the Identifier property itself.
            if (e.PropertyName == Utilities.ViewModelHelpers.GetPropertyName(() => this.Identifier))
            {
                var modelAbstration = Model as TopologyFolder;
                if (modelAbstration != null)
                {
                    // The identifier is copied back from the model so that the view model raises
                    // its own change for bindings.
                    this.Identifier = modelAbstration.Identifier;
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Starts the edition of the folder identifier.
        /// </summary>
        public void RenameFolderIdentifier()
        {
            // IsEditing is raised explicitly so the view switches the node label into edit mode.
            IsEditing = true;
            RaiseViewModelPropertyChanged(() => IsEditing);
        }

        public override bool CanShowProperties()
        {
            // Returns false while the properties are already showing, so the command is disabled
            // then.
            return !IsShowingProperties;
        }

        /// <summary>
        /// Gets a value indicating whether the folder can be deleted.
        /// </summary>
        /// <value><c>true</c> if the folder can be deleted; otherwise, <c>false</c>.</value>
        public override DeleteConfirmationData CanDelete()
        {
            // Folders can always be deleted, and the confirmation dialog is always shown.
            return new DeleteConfirmationData()
                {
                    CanDelete = true,
                    IsVisible = true
                };
        }

        public override bool CanDragDropInstancesFromThisNode()
        {
            // Always true. InnerContentViewModel reads this to allow dragging out of and dropping
            // into this folder's grid.
            return true;
        }

        /// <summary>
        /// Gets a friendly name for the EntityViewModel.
        /// </summary>
        /// <value>A string containing the display type name.</value>
        public override string DisplayTypeName
        {
            get { return TextResources.Folder; }
        }

        /// <summary>
        /// Builds a message that confirms a user action
        /// </summary>
        /// <returns>A message that confirms a user action.</returns>
        public override string ConfirmationMessage()
        {
            // Invariant culture is used to insert the display type name, which is "Folder" from
            // TextResources, into the generic delete prompt.
            var message = string.Format(
                                           CultureInfo.InvariantCulture,
                                           TextResources.DeleteConfirmationMessage,
                                           DisplayTypeName);
            // The server query runs only when at least one direct child implements ISafeEngine.
            if (folder.Children.OfType<ISafeEngine>().Any())
            {
                var query = new TopologyQueries.GetMappedSafeEnginesBasedOnFolder { TopologyFolder = folder };
                var mappedSafeEngnies = ((ResultObjectList<string>)Frame.DomainObjectService.ExecuteQuery(query).Result);
                if (mappedSafeEngnies.Result.Any())
                {
                    var strMappedSafeEnginies = mappedSafeEngnies.Result;
                    // With mapped engines E1 and E2, the message becomes the safety-engine
                    // warning, then E1 and E2 on separate lines, then a blank line, then the
                    // delete prompt.
                    message = TextResources.SafetyEngineConfirmation + Environment.NewLine +
                              String.Join(Environment.NewLine, strMappedSafeEnginies) +
                              Environment.NewLine + Environment.NewLine + message;
                }
            }

            return message;
        }

        #endregion
    }
}
