/*
 * Wraps a StationNode model for the topology explorer tree and grid. It exposes the node's TCP
 * port and computer name as editable properties that are written back through UpdateProperty
 * commands. It fills the grid with the node's network interface cards and the physical resources
 * of its computer hardware entry, and it reports controller sync state through a tooltip. Many
 * overrides branch on whether more than one service handler is mapped: with several, each
 * online-refine container is kept in a list keyed by a frame title of the form "Identifier
 * [handler]", and closing, context lookup, title bar text and the edition flag all consult that
 * list. The constructor subscribes to the Equipments collection and CleanUpmanagedResources
 * unsubscribes, so the two must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Operators;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Instantiation;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Queries;
using JaldeMex.ProcessExpert.Topology.Source.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.DeploymentExecution;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Views;
using JaldeMex.ProcessExpert.Utilities;
using Telerik.Windows.Controls.Data.PropertyGrid;
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer {
    using Application = System.Windows.Application;
    ////// View model wrapper over the station node model.
    public class StationNodeViewModel : EngineViewModel, IUpdateTemplateTarget, IMultiExport, IContextualHelpProvider, IUiPropertyDisplayer {
        /// <summary>
        /// Typed view of Model, cast once in the constructor and used wherever StationNode members
        /// are needed.
        /// </summary>
        private readonly StationNode          stationNode;
        private string updateProjectRequiredTooltip;
        /// <summary>
        /// Filtered view of the node's Equipments holding only NetworkInterfaceCard entries; it is
        /// the first source of the grid items.
        /// </summary>
        private readonly FilteredReferences<Equipment> nicGridEntities;        
        /// <summary>
        /// Backing field for ControllerSync, written from the sync query callback in
        /// LoadUpdateControlProjectRequiredTooltip.
        /// </summary>
        private ControllerSync controllerSync;
        /// <summary>
        /// Containers used only when several service handlers are mapped, found by their Title.
        /// CreateWrapContainerViewModel adds entries and the OnTerminate action removes and
        /// disposes them.
        /// </summary>
        private List<RefineOnlineWrapContainerViewModel> refineOnlineViewModelsList;
        /// <summary>
        /// Titles of closing refine-online windows, queued by OnWrapWindowClosing and drained by
        /// the OnTerminate action once a matching container is found.
        /// </summary>
        public List<string> refineOnlineWindowFramesClosingViewTitle;
        /// <summary>
        /// Backing flag for EditionInProgress; with several handlers the getter rewrites it from
        /// the open frames.
        /// </summary>
        private bool refineOnlineEditionInProgress;   

        #region properties

		/// <summary>
		/// Set once in the constructor from the first ComputerHardware entry in Equipments. The
		/// constructor indexes that filter at position 0, so a node must hold at least one hardware
		/// entry.
		/// </summary>
		[SuppressMessage("Microsoft.MSInternal", "CA905:SystemAndMicrosoftNamespacesRequireApproval", Justification = "Method called from VM constructor.")]
		public ComputerHardware ComputerHardwareModelObj{get; private set;}

        ////// Indicates if the station node is mapped or not.
        public bool IsMapped { get { return stationNode.UsageCount > 0; } }

        /// //// Gets the number of service mappings.
        ////// The usage count.
        public int UsageCount { get { return stationNode.UsageCount; } }

        /// <summary>
        /// Raises a change notification only when the value differs, so repeated sync queries
        /// reporting the same state stay silent.
        /// </summary>
        public override ControllerSync ControllerSync
        {
            get { return( controllerSync ); }
            set
            {
                if( controllerSync != value )
                {
                    controllerSync = value;
                    RaiseViewModelPropertyChanged( () => ControllerSync );
                }
            }
        } 

        ////// Gets or sets the TCP listening port.
        public string TcpListeningPort
        {
            // Reading the port also clears any stored TcpListeningPort validation error whenever
            // the view model has errors. The setter passes this getter as the old value, so that
            // clearing also happens on every write.
            get
            {
                if (HasErrors)
                {
                    RemoveValidationErrors("TcpListeningPort");
                }
                // The model value is returned as text for grid binding; the setter compares new
                // input against this same conversion.
                return stationNode.TcpListeningPort.ToString(); 
            }
            set
            {
                // The comparison is on text, so "8080" and "08080" differ and still issue an
                // update command even though they name the same number.
                if (stationNode.TcpListeningPort.ToString() != value)
                {
                    // IsBusy stays set for the whole round trip and is cleared only inside the
                    // completion callback.
                    IsBusy = true;
                    // Arguments are the property expression, the invoking environment, the new
                    // value and the current value read through the getter.
                    var commandInvocation = UpdateProperty(() => TcpListeningPort, CommandInvokingEnvironments.RadGridView, value, TcpListeningPort);
                    // The callback runs when the command completes. Reading Result there can raise
                    // ServerInternalFaultException, which is handled below.
                    commandInvocation.OnInvocationCompleted(() =>
                        {
                            IsBusy = false;
                            try
                            {
                                // Only a success clears the error. A failed result that raises no
                                // exception leaves any earlier validation errors in place.
                                if (commandInvocation.Result.IsSuccess) // Verify validation succeded
                                {
                                    RemoveValidationErrors("TcpListeningPort");
                                }
                            }
                            catch (ClientEssentials.Exceptions.ServerInternalFaultException ex)
                            {
                                // The server fault is turned into a failed Result so that
                                // ValidateObject attaches its message to this property. IsEditing
                                // is then set so the cell stays in edit mode.
                                var result = new Result { IsSuccess = false, ReasonForFailure = ex.Message };
                                ValidateObject(result, "TcpListeningPort");
                                IsEditing = true;
                            }
                            
                        });
                    // Raised as soon as the command is issued, without waiting for the completion
                    // callback.
                    RaiseViewModelPropertyChanged("TcpListeningPort");
                }
            }
        }

        ////// Gets or sets the IP address or station name.
        public string ComputerName
        {
            get { return stationNode.ComputerName; }
            set
            {
                // Compared without regard to case, so changing "HOST1" to "host1" sends no
                // command. The port, by contrast, is compared by exact text.
                if(!stationNode.ComputerName.Equals( value, StringComparison.OrdinalIgnoreCase ))
                {
                    IsBusy = true;
                    // Same command, busy and validation pattern as TcpListeningPort, applied to
                    // ComputerName.
                    var commandInvocation = UpdateProperty( () => ComputerName, CommandInvokingEnvironments.RadGridView, value, ComputerName );
                    commandInvocation.OnInvocationCompleted( () =>
                        {
                            IsBusy = false;
                            try
                            {
                                if( commandInvocation.Result.IsSuccess ) // Verify validation succeded
                                {
                                    RemoveValidationErrors("ComputerName");
                                }
                            }
                            catch( ClientEssentials.Exceptions.ServerInternalFaultException ex )
                            {
                                // A server fault becomes a failed Result bound to ComputerName,
                                // and the row is kept in edit mode.
                                var result = new Result { IsSuccess = false, ReasonForFailure = ex.Message };
                                ValidateObject( result, "ComputerName" );
                                IsEditing = true;
                            }
                        } );
                    RaiseViewModelPropertyChanged( "ComputerName" );
                }
            }
        }

        #endregion
        #region constructors

        ////// Initializes a new instance of the StationNodeViewModel class.
        /// The association station node.
        public StationNodeViewModel(StationNode model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            // Starts with the singular text; the sync query started at the end of the constructor
            // may replace it.
            updateProjectRequiredTooltip = TextResources.ToUpdateControlProject;
            ShowParticipantName = true;
            // The base constructor stores the model; it is cast back here to keep typed access to
            // StationNode members.
            stationNode = (StationNode)Model;
            BackgroundBrushKey = "FolderSpecial"; // send a parameter to switch between different possible brushes
            // Filters to include the instance of the HARDWARE in the NODE GRID
            var typeFilterCollectionNIC = new TypeFilterCollection { typeof(NetworkInterfaceCard) };
            // Second filter, for ComputerHardware; its position in the list below sets its index
            // in the result.
            var typeFilterCollectionHardware = new TypeFilterCollection { typeof(ComputerHardware) };
            // One filtered list is returned per filter collection, in the order passed. Index 0 is
            // the network interface card list and index 1 is the hardware list, so the order here
            // must match the indexes used below.
            var filteredReferences = stationNode.Equipments.CreateListOfFilteredReferences(new List<ITypeFilterCollection>{typeFilterCollectionNIC,typeFilterCollectionHardware});
            nicGridEntities = filteredReferences[0];
            var hardwareFilter = filteredReferences[1];
            // Takes the first hardware entry only; an empty hardware filter fails at this index.
            ComputerHardwareModelObj = (ComputerHardware)hardwareFilter[ 0 ];

            // Keeps grid entities in step with equipment changes; CleanUpmanagedResources removes
            // this handler.
            stationNode.Equipments.CollectionChanged += OnChildGridEntitiesCollectionChanged;

            // When the frame content is not a FrameViewModel, UpdateTemplateHandler stays null.
            var frameViewModel = Frame.Content as FrameViewModel;
            if(frameViewModel != null){
                UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
            }

            // Computed once at construction; HasInnerContentItemsToExpand recomputes the same test
            // against the current model.
            HasInnerContentToExpand = nicGridEntities.Count > 0 
                                      || ComputerHardwareModelObj.PhysicalResources.Count > 0 ;
            InnerContentCollapsedToolTip = InstantiationTextResources.ShowInstances;
            InnerContentExpandedToolTip = InstantiationTextResources.HideInstances;
            IconResourceKey = "StationNode";

            // Starts an asynchronous sync query; ControllerSync and the tooltip are set later,
            // when it completes.
            LoadUpdateControlProjectRequiredTooltip();
            // Both lists start empty and fill only along the several-service-handler paths.
            refineOnlineViewModelsList = new List<RefineOnlineWrapContainerViewModel>();
            refineOnlineWindowFramesClosingViewTitle = new List<string>();
        } 
        #endregion

        #region overrides

        ////// ////// Returns an observable collection of items representing calculated
        /// data from the underlying model that must be shown in the grid.
        /// An observable collection of items modeling the grid items.
        public override INotifyCollectionChanged GridItems()
        {
            // Network interface card entities become GridEntityViewModel items, and the hardware's
            // physical resources are added to the same collection as a second source.
            var gridItems = nicGridEntities.AsViewModelCollection<Equipment,  GridEntityViewModel>(this);
            gridItems.AddViewModelSource<PhysicalResource, GridEntityViewModel>(ComputerHardwareModelObj.PhysicalResources, this, null, "Grid");
            return gridItems;
        }

        /// //// Indicates whether the node can be deleted.
        ////// True if deletion is possible, false otherwise.
        [SuppressMessage("Microsoft.MSInternal", "CA905:SystemAndMicrosoftNamespacesRequireApproval", Justification = "Method not called from ctor.")]
        public override DeleteConfirmationData CanDelete()
        {
            // Deletion is always permitted and the confirmation is always shown; its text comes
            // from ConfirmationMessage.
            return new DeleteConfirmationData() {CanDelete = true, IsVisible = true};            
        } 

        /// //// Indicates whether or not the implementer has InnerContent
        /// items to expand.
        ////// True if grid items should be expanded otherwise false.
        public override bool HasInnerContentItemsToExpand()
        {
            // Queries Equipments directly with OfType rather than the constructor's cached count,
            // so cards added later are counted.
            return stationNode.Equipments.OfType<NetworkInterfaceCard>().Any() || ComputerHardwareModelObj.PhysicalResources.Count > 0;
        }

        /// //// Allows the command handler to add custom processing of the
        /// command feedback.
        ////// The FeedbackRequest
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // check if the feedback is something we want to intercept
            var selectionFeedback = feedback as NetworkSelectionFeedback;

            // if not, allow the base class to process the feedback
            if (selectionFeedback != null)
            {
                // process the network selection feedback
                CommandProcessing.ProcessNetworkSelection(this, selectionFeedback);
            }
            else
            {
                // Only NetworkInterfaceCard selection feedback is handled here; every other
                // feedback type keeps the base behavior.
                base.ProcessCommandFeedback(feedback);
            }
        }

        /// <summary>
        /// Bound tooltip text for the controller-project update indicator. The setter raises a
        /// notification on every write, even when the value is unchanged.
        /// </summary>
        public string UpdateProjectTooltip
        {
            get { return updateProjectRequiredTooltip; }
            set
            {
                updateProjectRequiredTooltip = value;
                RaiseViewModelPropertyChanged(() => UpdateProjectTooltip);
            }
        }

        /// <summary>
        /// Asks the domain service for the engine's controller sync state. When the engine is not
        /// in sync, the tooltip uses the singular text for one service handler. With more, it uses
        /// the plural text followed by one line per project. Example: two handlers and projects P1
        /// and P2 give the plural text, a newline, P1, a newline, P2.
        /// </summary>
        private void LoadUpdateControlProjectRequiredTooltip()
        {
            var query = Frame.DomainObjectService.ExecuteQuery(new GetControllerSyncState { Engine = engine });
            query.OnInvocationCompleted( () =>
            {
                // The result is cast straight to ResultObject<GetControllerSyncResult>; any other
                // result type would throw inside the callback.
                var querySyncResult = ((ResultObject<GetControllerSyncResult>)query.Result).Result;
                ControllerSync = querySyncResult.IsControllerSync ? ControllerSync.Sync : ControllerSync.NotSync;

                if (!querySyncResult.IsControllerSync)
                {
                    var updateProjectTooltip = TextResources.ToUpdateControlProject;
                    // The choice depends on the number of service handlers, not on how many
                    // projects the query listed.
                    if (ServiceHandlersData.Count > 1)
                    {
                        updateProjectTooltip = TextResources.ToUpdateControlProjects;
                        foreach (var projectIdentifier in querySyncResult.ProjectsRequireUpdate)
                        {
                            updateProjectTooltip = updateProjectTooltip + Environment.NewLine + projectIdentifier;
                        }
                    }
                    // Assigned only when out of sync. When sync returns, ControllerSync switches
                    // to Sync but the tooltip keeps its previous text.
                    UpdateProjectTooltip = updateProjectTooltip;
                }
            });
        }

        /// <summary>
        /// Lets the base handle the change first, then raises IsMapped whenever the UsageCount it
        /// derives from changes.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Show management of station node if mapping number change
            base.OnModelPropertyChanged(sender, e);
            // The expression yields the name "UsageCount", which keeps the comparison in step with
            // a rename of the property.
            if(e.PropertyName == ViewModelHelpers.GetPropertyName(() => UsageCount))
            {
                RaiseViewModelPropertyChanged(() => IsMapped);
            }
        }

        /// <summary>
        /// A change to ControlProjectRequireUpdate on any handler re-runs the sync query before the
        /// base sees the event.
        /// </summary>
        protected override void ServiceHandlerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if( e.PropertyName == "ControlProjectRequireUpdate" )
            {
                // to refresh and show or hide the sync icon in the fame title bar
                LoadUpdateControlProjectRequiredTooltip();
            }
            base.ServiceHandlerPropertyChanged(sender, e);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the blocking message box on the UI thread and waits for it, so
        /// the caller resumes only after the box closes.
        /// </summary>
        protected override void HandleFault(Result commandResult)
        {
            // Display message box
            Application.Current.Dispatcher.Invoke(
                () => ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll( Frame, commandResult.ReasonForFailure,  this.ErrorMessageCaption(), "Topology" ) );
        } 

        /// <summary>
        /// Starts from the base confirmation text. It adds the mapped-service lines only while
        /// UsageCount is above zero, then appends the formatter's usages text when that text is not
        /// blank.
        /// </summary>
        public override string ConfirmationMessage()
        {
            var deleteConfirmationMessage = new StringBuilder();
            deleteConfirmationMessage.Append(base.ConfirmationMessage());

            // Add string if station is mapped
            if(stationNode.UsageCount > 0)
            {
                deleteConfirmationMessage.Append(Environment.NewLine);
                // Uses the invariant culture and inserts the node identifier into the
                // mapped-service message.
                deleteConfirmationMessage.AppendLine(string.Format(CultureInfo.InvariantCulture, TopologyTextResources.ServiceMappedMessage, stationNode.Identifier));
                deleteConfirmationMessage.AppendLine(string.Format(CultureInfo.InvariantCulture, "- {0}", TopologyTextResources.ServiceMappingsUsage));
            }
            // Appended whether or not the node is mapped; a blank result adds nothing.
            var mappingMessage = CommunicationMessageFormatter.GetUsagesMessage(this);
            if(!string.IsNullOrWhiteSpace(mappingMessage))
                deleteConfirmationMessage.Append(mappingMessage);

            return deleteConfirmationMessage.ToString();
        }

        /// <summary>
        /// Handles only safety-password requests here; every other password request goes to the
        /// base implementation.
        /// </summary>
        public override void ShowDialogForUserPassword(GetUserPasswordFeedback serverFeedback, ViewFrameSession frameSession)
        {
            if (serverFeedback.IsForSafetyPassword)
            {
                // The view model is disposed when the using block ends. Dispatcher.Invoke is
                // synchronous and the dialog blocks, so disposal happens only after the dialog
                // closes.
                using (var viewmodel = CreateVerifyPasswordViewModel(serverFeedback, frameSession))
                {
                    // Show ApplicationPassword modal dialog.
                    if (!serverFeedback.IsPasswordWrong && !serverFeedback.IsSafetyPasswordWrong)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                                                                  {
                                                                      // The title is formatted from the engine identifier,
                                                                      // the verify-password text and an empty third
                                                                      // argument. The icon geometry is looked up from the
                                                                      // frame's resources under IconResourceKey.
                                                                      var dialog = new VerifyApplicationAndSafetyPassword
                                                                                       {
                                                                                           Title =
                                                                                               string.Format(
                                                                                                   CultureInfo.CurrentCulture,
                                                                                                   TopologyTextResources.
                                                                                                      ConfirmationTitleFormat,
                                                                                                   ((IEngine)Model).Identifier,
                                                                                                   TextResources.
                                                                                                       VerifyPassword,string.Empty),
                                                                                           DataContext = viewmodel,
                                                                                           IconPath =
                                                                                               new Path
                                                                                                   {
                                                                                                       Data =
                                                                                                           Frame.GetNamedResource(
                                                                                                               IconResourceKey) as
                                                                                                           Geometry
                                                                                                   }
                                                                                       };

                                                                      ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, dialog);
                                                                  });
                    }
                    else
                    {
                        // After a wrong application or safety password, no dialog is opened;
                        // WrongPassword is called on the newly built view model, which is then
                        // disposed.
                        viewmodel.WrongPassword();
                    }
                }
            }
            else
            {
                base.ShowDialogForUserPassword(serverFeedback, frameSession);
            }
        }

        /// <summary>
        /// Takes the first mapped service handler, or null when there is none, and asks for its
        /// participant name only when ShowParticipantName is set, which the constructor does. The
        /// feedback's request GUID ties the dialog's answer back to the server request.
        /// </summary>
        private VerifyApplicationAndSafetyPasswordViewModel CreateVerifyPasswordViewModel(GetUserPasswordFeedback serverFeedback, ViewFrameSession frameSession)
        {
            var currentServiceHanler = ServiceHandlersData.FirstOrDefault()?.ServiceHandler;
            var participantName = ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(currentServiceHanler) : string.Empty;
            // Create view model
            return new VerifyApplicationAndSafetyPasswordViewModel(Model,new FeedbackRequestContext(Frame, serverFeedback.RequestGuid), participantName)
            {
                FrameSession = frameSession,
                ServerFeedback = serverFeedback,
                IsApplicationPasswordRequired = serverFeedback.IsForApplicationPassword
            };
        }

        [SuppressMessage("Microsoft.MSInternal", "CA905:SystemAndMicrosoftNamespacesRequireApproval", Justification = "Call single method to UpdateReplaceTemplateHelper.")]
        public void UpdateTemplate(List<object> allTarget)
        {
            // Forwards this node and the full target list to the shared update-template helper.
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget);
        }

        /// <summary>
        /// Assigned only in the constructor, and only when the frame content is a FrameViewModel.
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// Detaches the Equipments handler added in the constructor before base cleanup runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            stationNode.Equipments.CollectionChanged -= OnChildGridEntitiesCollectionChanged;
            base.CleanUpmanagedResources();
        }
        #endregion

        #region IUiPropertyDisplayer Implementation
        ////// The type name to display.
        public override string DisplayTypeName
        {
            // Localized type name shown for the node in the property UI.
            get { return TopologyTextResources.StationNode; }
        }

        ////// Gets the default general properties for the station node.
        ////// A property definitions collection.
        public virtual PropertyDefinitionCollection StationNodeProperties
        {
            // Builds a new collection on each read with four General-group entries: identifier,
            // description, area and computer name. Binding paths come from text resources, and the
            // computer name uses a separate binding resource from its display name.
            get
            {
                var propertiesCollection = new PropertyDefinitionCollection();

                var identifierProperty = new BasePropertyDefinition
                {
                    Binding = new Binding(TextResources.SWIdentifier),
                    GroupName = TextResources.SWGeneral,
                    DisplayName = TextResources.SWIdentifier
                };
                
                propertiesCollection.Add( identifierProperty );

                var descriptionProperty = new BasePropertyDefinition
                {
                    Binding = new Binding(TextResources.SWDescription),
                    GroupName = TextResources.SWGeneral,
                    DisplayName = TextResources.SWDescription
                };

                propertiesCollection.Add( descriptionProperty );

                var areaProperty = new BasePropertyDefinition
                {
                    Binding = new Binding(TextResources.SWArea),
                    GroupName = TextResources.SWGeneral,
                    DisplayName = TextResources.SWArea
                };

                propertiesCollection.Add( areaProperty );

                var computerNameProperty = new BasePropertyDefinition
                {
                    Binding = new Binding( TextResources.StationNodeComputerNameForBinding ),
                    GroupName = TextResources.SWGeneral,
                    DisplayName =  TextResources.StationNodeComputerName
                };

                propertiesCollection.Add( computerNameProperty );        
                
                return propertiesCollection;
            }
        }
        #endregion
        /// <summary>
        /// With one service handler, returns true and shows no dialog. With several and clear set,
        /// each handler's protection status is copied into ServiceHandlersData and the first
        /// protected one becomes TargetServiceHandler. More than one protected handler with
        /// canUpdateSecurity opens the multiple-clear dialog and returns false. One protected
        /// handler or none skips the selection dialog. Otherwise the selection dialog decides, and
        /// Cancel returns false.
        /// </summary>
        public override bool ShowManagePasswordMultipleServicesSelectionDialog(
            Dictionary<ServiceHandler, bool> dictServiceHandlersProtectionStatus, bool clear, string participantName, Path iconPath, bool canUpdateSecurity = false)
        {
            var continueManagePassword = true;
            var needManageSelectionDialog = true;
            if (ServiceHandlersData.Count > 1)
            {
                if (clear) // clear the Password (no passwords ar setting in Nodes except when they are protected)
                {
                    // save the last protected serverhandler
                    var protectedServiceHandlerCount = 0;
                    foreach (var serviceHandlerProtectionStatus in dictServiceHandlersProtectionStatus)
                    {
                        // Handlers are matched on Key; statuses for handlers not in
                        // ServiceHandlersData are ignored.
                        var serviceHandlerData = ServiceHandlersData.FirstOrDefault(x => x.ServiceHandler.Key == serviceHandlerProtectionStatus.Key.Key);
                        if (serviceHandlerData!=null)
                        {
                            serviceHandlerData.IsProtected = serviceHandlerProtectionStatus.Value;
                            if (serviceHandlerData.IsProtected)
                            {
                                protectedServiceHandlerCount++;
                                // Only the first protected handler found becomes the target; later
                                // protected ones only raise the count.
                                if(protectedServiceHandlerCount==1)
                                    TargetServiceHandler = serviceHandlerData.ServiceHandler;
                            }
                        }
                    }
                    // Example: clear set, three protected handlers and canUpdateSecurity false.
                    // Neither this branch nor the one below is taken, so the selection dialog
                    // still opens.
                    if (protectedServiceHandlerCount > 1 & canUpdateSecurity)
                        //the Node is protected in more the one Sim we need the Old password to clear the protected simulators. Next an rename dialog will appear
                    {
                        // The dialog view model is disposed after the blocking dialog returns.
                        using (var dialog = new MultipleSimulatorClearPasswordViewModel(Frame, this, participantName))
                        {
                            needManageSelectionDialog = false;
                            continueManagePassword = false;
                            var verifyPassword = new VerifyMultipleSafetyPassword
                            {
                                DataContext = dialog,                                
                                Title =
                                    string.Format(
                                        CultureInfo.CurrentCulture,
                                        TopologyTextResources.
                                            ConfirmationTitleFormat,
                                        engine.Identifier,
                                        string.Format(CultureInfo.CurrentCulture,
                                        clear ? TextResources.ClearPassword : TextResources.ManagePassword)
                                        ,
                                        participantName),
                                IconPath = iconPath

                            };

                            ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, verifyPassword);
                            IsBusy = false; // To ReEnable Frame visibility because we used the IConfirmInputDialogService
                        }
                    }
                    // With one protected handler or none, the target chosen above stands and the
                    // method returns true without any dialog.
                    if (protectedServiceHandlerCount <= 1)
                        //no service handler is  protected or just one. Old password need not to be used
                    {
                        needManageSelectionDialog = false;
                    }
                }                
                if (needManageSelectionDialog)
                {
                    // Opened when clear is false, or when several handlers are protected but
                    // canUpdateSecurity is false.
                    using (var dialog = new ManagePasswordSelectionViewModel(Frame, this, clear))
                    {
                        var messageBoxWindow = new ManagePasswordServiceSelection
                        {
                            DataContext = dialog,                            
                            Title =
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    TopologyTextResources.
                                        ConfirmationTitleFormat,
                                    engine.Identifier,
                                    string.Format(CultureInfo.CurrentCulture,
                                    clear ? TextResources.ClearPassword : TextResources.ManagePassword ),
                                    participantName),
                            IconPath = iconPath
						};
                        
                        // The dialog result is kept in ManagePasswordResult as well as deciding
                        // the return value here.
                        ManagePasswordResult = ViewModelMessageServiceHelper.ShowDialogBlockingAll(this,messageBoxWindow);
                        if (ManagePasswordResult == MessageBoxResult.Cancel)
                        {
                            continueManagePassword = false;
                        }
                        // Assigned from the dialog selection even after Cancel.
                        TargetServiceHandler = dialog.SelectedServiceHandler;
                    }
                }
            }
            return continueManagePassword;
        }
        /// <summary>
        /// Returns an empty list for any deployable that is not ISafetyDeployable. For safety
        /// deployables it runs the protection-status command synchronously: a protected engine gets
        /// an unlock command and an unprotected one gets a switch-to-maintenance command.
        /// </summary>
        public override IList<UserCommand> GetCustomRefineOnlineCommands(IDeployable deployable)
        {
            var commandList = new List<UserCommand>();
            if (deployable is ISafetyDeployable)
            {
                var serviceHandlers = ServiceHandlersData.Select(x => x.ServiceHandler).ToList();

                var getEngineProtectionStatus = new GetEngineProtectionStatus { Target = serviceHandlers, Engine = Model as IEngine, IsSafetyContainerStatus = true, Deployable = deployable };
                // Blocks on the command result and casts it to ResultValue<bool>.
                var result = ((ResultValue<bool>)Frame.DomainObjectService.ExecuteCommand(getEngineProtectionStatus).Result).Result;
                if (result)
                {
                    // IsLockOperation false makes this the unlock entry, enabled because the
                    // status read true.
                    commandList.Add(new LockOrUnlockSafety { Target = Model, IsEnabled = result, IconResourceKey = "IxLockOffIcon", AdditionalInfo = "Unlock Safety Protection", IsLockOperation = false });
                }
                else
                {
                    commandList.Add(new SwitchToSafetyOrMaintenance { Target = Model, IsEnabled = true, IconResourceKey = "IxMaintenanceMode" , AdditionalInfo = "Switch to Maintenance Mode",IsSwitchToSafety = false});
                }
            }
            return commandList;
        }

        /////// Get EditionInProgress state.
        ////// True if we are in edition mode, otherwise, false.
        public override bool EditionInProgress
        {
            // With several service handlers, the flag is recomputed on each read. It is true while
            // any frame whose title is this identifier, alone or followed by a " [service]" suffix,
            // holds an online-editing container
            // or image frame. With one handler it returns the last stored value.
            get
            {
                if (ServiceHandlersData.Count > 1)
                {
                    // Example with Identifier "ST1": frames titled "ST1" or "ST1 [H2]" match, but
                    // "ST10" does not, because a longer title must start with "ST1 [".
                    if (InnerWorkspace.FirstOrDefaultWorkArea.Frames.Where(
                        x => (x.ViewTitle == Identifier || x.ViewTitle.StartsWith(Identifier + " [", StringComparison.Ordinal)) && 
                            (x.Content is RefineOnlineWrapContainerViewModel || x.Content is ImageFrame)).Any())
                    {
                        refineOnlineEditionInProgress = true;
                    }
                    else if (refineOnlineEditionInProgress == true)
                    {
                        refineOnlineEditionInProgress = false;
                    }
                }
                
                return refineOnlineEditionInProgress;
            }

            set { refineOnlineEditionInProgress = value; }
        }

        /// <summary>
        /// With a deployment context, an execution service and several handlers, returns the
        /// identifier plus the mapped handler in brackets, e.g. "ST1 [H2]". This is the title form
        /// that EditionInProgress and OnWrapWindowClosing look for.
        /// </summary>
        protected override string GetIdentifier()
        {
            if (deploymentcontext != null && deploymentcontext.ExecutionService != null &&
                ServiceHandlersData.Count > 1)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                    Identifier,
                    " [",
                    deploymentcontext.ExecutionService.MappedServiceHandler.Identifier,
                    "]");
            }
            return Identifier;
        }

        public override void OnWrapWindowClosing(string viewTitle)
        {
            // Only titles containing "[", the several-handler form, are queued, and each title is
            // queued at most once.
            if (!refineOnlineWindowFramesClosingViewTitle.Contains(viewTitle) && viewTitle.Contains("["))
            {
                refineOnlineWindowFramesClosingViewTitle.Add(viewTitle);
            }
        }

        /// <summary>
        /// Finds the container whose Title exactly equals the frame title and returns its context.
        /// An empty title or no match falls back to the shared deploymentcontext field.
        /// </summary>
        protected override ExecutionContext GetDeploymentContext(string frameViewTitle)
        {
            if (!String.IsNullOrEmpty(frameViewTitle))
            {
                var refineOnlineViewModelTemp = refineOnlineViewModelsList.FirstOrDefault(x => x.Title.Equals(frameViewTitle));
                if(refineOnlineViewModelTemp != null)
                {
                    return refineOnlineViewModelTemp.Deploymentcontext;
                }
            }
            return this.deploymentcontext;
        }

        /// <summary>
        /// Unlike GetDeploymentContext, a non-empty title with no matching container returns null
        /// rather than the shared field.
        /// </summary>
        protected override RefineOnlineWrapContainerViewModel GetRefineOnlineViewModel(string frameViewTitle = "")
        {
            if (!String.IsNullOrEmpty(frameViewTitle))
            {
                var refineOnlineViewModelTemp = refineOnlineViewModelsList.FirstOrDefault(x => x.Title.Equals(frameViewTitle));

                return refineOnlineViewModelTemp;
            }
            return this.refineOnlineViewModel;
        }

        /// <summary>
        /// After the base builds the parameters, the several-handler case replaces their Model with
        /// the handler mapped to the current deployment context.
        /// </summary>
        protected override void CreateWrapParameters(string ipAddress, ExecutionContext context)
        {
            base.CreateWrapParameters(ipAddress, context);

            if (engine is StationNode && ServiceHandlersData.Count > 1)
            {
                refineOnlineParameters.Model = this.deploymentcontext.ExecutionService.MappedServiceHandler;
            }
        }

        /// <summary>
        /// With several handlers, each queued closing title whose container is found has its
        /// context, parameters and project identifier copied into the shared fields. That container
        /// is then removed, unhooked and disposed. With one handler, the project identifier is
        /// refreshed and the single container is disposed.
        /// </summary>
        protected override void SetWrapParametersOnTerminateAction()
        {
            refineOnlineParameters.OnTerminate = () =>
                                         {
                                             if (ServiceHandlersData.Count > 1)
                                             {
                                                 var deleteFrameTitles = new List<string>();
                                                 foreach (var frameClosingTitle in refineOnlineWindowFramesClosingViewTitle)
                                                 {
                                                     // Writes the shared refineOnlineViewModel field;
                                                     // after any pass through this loop it ends up null,
                                                     // whether or not the last lookup matched.
                                                     refineOnlineViewModel = refineOnlineViewModelsList.FirstOrDefault(x => x.Title.Equals(frameClosingTitle));
                                                     if (refineOnlineViewModel != null)
                                                     {
                                                         this.deploymentcontext = refineOnlineViewModel.Deploymentcontext;
                                                         this.refineOnlineParameters = refineOnlineViewModel.WrapParameters;
                                                         this.projectIdentifier = refineOnlineViewModel.ControlProjectIdentifier;
                                                         refineOnlineViewModelsList.Remove(refineOnlineViewModel);
                                                         deleteFrameTitles.Add(frameClosingTitle);
                                                         refineOnlineViewModel.EntityModelPropertyChanged -= UpdateTitleBartext;
                                                         refineOnlineViewModel.Dispose();
                                                         refineOnlineViewModel = null;
                                                     }
                                                 }
                                                 // Titles are removed after the loop because changing
                                                 // a List while a foreach enumerates it throws.
                                                 // Unmatched titles stay queued for a later run.
                                                 deleteFrameTitles.ForEach(x => this.refineOnlineWindowFramesClosingViewTitle.Remove(x));
                                             }
                                             else
                                             {
                                                 projectIdentifier = GetProjectIdentifier();
                                                 if (refineOnlineViewModel != null)
                                                 {
                                                     refineOnlineViewModel.EntityModelPropertyChanged -= UpdateTitleBartext;
                                                     refineOnlineViewModel.Dispose();
                                                     refineOnlineViewModel = null;
                                                 }
                                             }
                                         };
        }

        /// <summary>
        /// With several handlers, a new container is given the current deployment context and the
        /// project identifier, and edition is marked as started. Any listed container whose Title
        /// contains the new title is replaced, so reopening "ST1 [H2]" leaves one entry for it.
        /// </summary>
        protected override RefineOnlineWrapContainerViewModel CreateWrapContainerViewModel()
        {
            RefineOnlineWrapContainerViewModel refineOnlineWrapContainerViewModel = null;
            if (engine is StationNode && ServiceHandlersData.Count > 1)
            {
                refineOnlineWrapContainerViewModel = base.CreateWrapContainerViewModel();
                if (refineOnlineWrapContainerViewModel != null)
                {
                    refineOnlineWrapContainerViewModel.Deploymentcontext = this.deploymentcontext;
                    // IsBusy is cleared only when neither the editor opening nor a container
                    // operation is still in progress.
                    if (!IsWrapEditorOpenInProgress && !refineOnlineWrapContainerViewModel.IsOperationInProgress)
                    {
                        IsBusy = false;
                    }
                    // With several handlers, the EditionInProgress getter recomputes from open
                    // frames, so this stored value only matters for a one-handler read.
                    EditionInProgress = true;
                    refineOnlineWrapContainerViewModel.ControlProjectIdentifier = GetProjectIdentifier();
                    var prevwrapcontainer = refineOnlineViewModelsList.FirstOrDefault(x => x.Title.Contains(refineOnlineWrapContainerViewModel.Title));
                    if (prevwrapcontainer != null)
                    {
                        refineOnlineViewModelsList.Remove(prevwrapcontainer);
                    }
                    refineOnlineViewModelsList.Add(refineOnlineWrapContainerViewModel);
                }
            }
            else
            {
                refineOnlineWrapContainerViewModel = base.CreateWrapContainerViewModel();
            }
            return refineOnlineWrapContainerViewModel;
        }

        /// <summary>
        /// Does nothing while the shared container field is null, even with several handlers.
        /// Otherwise each listed container gets text of the form "EntityIdentifier : Topology 'ST1
        /// [H2]' &lt;refine-online text&gt; participant", built from its own Title.
        /// </summary>
        protected override void UpdateTitleBartext()
        {
            if (this.refineOnlineViewModel == null)
            {
                return;
            }
            var entityIdentifier = (Model as IIdentifiable).Identifier;
            if (this.ServiceHandlersData.Count() > 1)
            {
                foreach (RefineOnlineWrapContainerViewModel value in this.refineOnlineViewModelsList)
                {
                    if (value != null)
                    {
                        entityIdentifier = value.Title;
                        var refineOnlineTitle = string.Format(CultureInfo.CurrentUICulture, "{0} '{1}' {2}", new object[]
                        {
                            "Topology", 
                            entityIdentifier, 
                            TopologyTextResources.RefineOnline
                        });
                        value.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} {2}", new object[]
                        {
                            value.EntityIdentifier, 
                            refineOnlineTitle, 
                            value.ParticipantName
                        });
                    }
                }
            }
            else
            {
                base.UpdateTitleBartext();
            }
        }

        /// <summary>
        /// From the help menu with more than one node selected, returns the multi-selection topic
        /// with Major severity; every other case returns the fixed station-node topic.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.HelpMenu && GetFrameSelectedNodeCount()>1)
                return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Major);

            return new HelpContext("TE.StationNodeEntity");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Handles help only for elements bound directly to this view model. A source that is
            // not a FrameworkElement is not handled.
            return item.OriginalSource is FrameworkElement && ((FrameworkElement)item.OriginalSource).DataContext == this;
        }

        /// <summary>
        /// Sets IsPropertiesVisible on every call, even when it then returns false. It returns
        /// false while an online edit is in progress or properties are already showing.
        /// </summary>
        public override bool CanShowProperties()
        {
            IsPropertiesVisible = true;
            // base version can't be used because the selected is
            // being first processed
            return !EditionInProgress && !IsShowingProperties;
        }
    } 

}
