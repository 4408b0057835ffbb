namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using JaldeMex.ProcessExpert.Topology;
    using Core;
    using Core.FaultContracts;
    using Core.Feedbacks;
    using Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Topology.Commands.Execution;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology.Source.Commands;
    using TopologyResources = TopologyWorkArea.Resources.TopologyTextResources;
    using JaldeMex.ProcessExpert.Controls.MessageBox;
    using JaldeMex.ProcessExpert.Controls.PasswordBox;
    using Explorer.Views.DeploymentExecution;
    using Explorer.DeploymentExecution;
    using FoundationEssentials.Commands;
    using FoundationEssentials;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Topology.Feedback;
    using JaldeMex.ProcessExpert.Topology.Queries;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using CommonResources.Resources;
    using FoundationUtils;
    using Utilities.MVVM;
    using ConfirmationPanel = TopologyWorkArea.Explorer.Views.ConfirmationPanel;
    using ConfirmationWindow = TopologyWorkArea.Explorer.Views.ConfirmationWindow;
    using JaldeMex.ProcessExpert.Topology.Transient;
    using DeploymentBroker = TopologyWorkArea.DeploymentBroker;
    using ModifierKeys = System.Windows.Input.ModifierKeys;
    using ImportSectionsFromLogicalProjectDialog = TopologyWorkArea.Explorer.Views.ImportSectionsFromLogicalProjectDialog;
    using SetModifyPassword = SystemsWorkArea.SetModifyPassword;
    using JaldeMex.ProcessExpert.Topology.Source.Queries;

    public partial class EngineViewModel : ExplorerNodeViewModel, IDeploymentTargetViewModel, IExecutionTargetViewModel, IEthernetRootEntityViewModel
    {
        /// <summary>
        /// Written by the refine-online OnTerminate action through GetProjectIdentifier. The
        /// OnClose handler reads it: for station nodes, the control-project update is offered only
        /// when this identifier is in ProjectsRequireUpdate.
        /// </summary>
        protected string projectIdentifier;
        /// <summary>
        /// The model cast to IEngine in the constructor. Its runtime type, StationNode or
        /// ControllerBase, selects the branch taken in most operations below.
        /// </summary>
        protected readonly IEngine engine;
        /// <summary>
        /// Execution context of the current refine-online session, set by PerformRefineOnline. For
        /// station nodes with several service handlers it is swapped for the context held by the
        /// matching container view model. The section editor, icon lookup, save messages and
        /// feedback dialogs read it, so it can be null before any refine online has started.
        /// </summary>
        protected ExecutionContext deploymentcontext;

        /// <summary>
        /// Confirmation view model from the most recent CreateConfirmationViewModel call. The
        /// execute callbacks read SelectedAddress from it and ProcessCancelResult closes and
        /// disposes it. Because there is only one field, a newer operation replaces the instance
        /// that an older callback would read.
        /// </summary>
        private ConfirmationViewModel viewModel;
        private bool canModifyEngineSecurity;
        /// <summary>
        /// The constructor model kept as EthernetBaseEntity. Its UId.System seeds every
        /// ViewFrameSession created here, and its Identifier and Description feed message titles
        /// and the Description property.
        /// </summary>
        private readonly EthernetBaseEntity rootEntity;

        /// <summary>
        /// Represent Engine Protection
        /// </summary>
        private bool fetchingEngineProtectionStatus;

        /// <summary>
        /// Parameters of the refine-online container, built by CreateWrapParameters. CloseCommand
        /// and SaveCommand are set to null when the session is discarded, or when the container
        /// must be disposed after deploy.
        /// </summary>
        protected WrapParameters refineOnlineParameters;

        /// <summary>
        /// Active refine-online container. OnTerminate disposes it and sets it to null, yet the
        /// stop-and-deploy and import-sections handlers dereference it directly, so they rely on a
        /// container being open when the feedback arrives.
        /// </summary>
        protected RefineOnlineWrapContainerViewModel refineOnlineViewModel;

        /// <summary>
        /// Refine-online frame, found by title when the session is discarded or deployed.
        /// OnSaveCompletion force-closes it once it is no longer part of the inner work area.
        /// </summary>
        private IViewFrame refineOnlineFrame;

        /// <summary>
        /// Backing list for SecurityFeatures; the getter replaces it on every read.
        /// </summary>
        private ObservableCollection<bool> securityFeatures;

        /// <summary>
        /// Represent Engine Protection
        /// </summary>
        private bool isProtected;

        private bool hideSecurityGroup;

        private bool isTcpListeningPortVisible;

        /// <summary>
        /// Created on first access to SecurityEnforceSelectionChangeCommand and reused after that.
        /// </summary>
        private RelayCommand<SelectionChangedEventArgs> securityEnforceSelectionChangedCommand;

        /// <summary>
        /// Start follows the common pattern: open a session, resolve the participant name, narrow
        /// the context for multi-service station nodes, and show the confirmation panel. OK runs
        /// the hot-standby check and then signature-mismatch resolution, whose callback starts the
        /// engine at the address chosen in the panel; Cancel disposes the session and the
        /// confirmation view model.
        /// </summary>
        public void StartEngine(ExecutionContext context, ExecuteEngine innerCommand)
        {
            // The session is stored in FrameSession because the password and synchronization
            // feedback handlers post their replies through whatever FrameSession holds when the
            // feedback arrives.
            this.FrameSession = new ViewFrameSession(this.rootEntity.UId.System);
            // Busy stays set until ShowConfirmationPanel clears it just before the dialog blocks.
            this.IsBusy = true;

            // particpantName is empty when this.ShowParticipantName is false.
            var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;

            // A true result means the user picked no deployable and the session is already
            // disposed, so the method must stop here without touching it again.
            if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(context, this.FrameSession, TopologyResources.StartEngine))
            {
                return;
            }

            // For station nodes the inner command carries the whole context, including the
            // ExecutionService that the narrowing step may have replaced.
            if (context.Engine is StationNode)
            {
                innerCommand.ExecutionContext = context;
            }

            // The OK delegate ignores its startAfterDeploy argument; start only needs the IP
            // address chosen in the panel.
            var confirmationViewModel = this.CreateConfirmationViewModel(
                                                 this.FrameSession,
                                                 EngineOperation.Start,
                                                 context,
                                                 (ipAddress, startAfterDeploy) => this.PerformStart(this.FrameSession, ipAddress, innerCommand, particpantName));

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
            {
                // True when the panel reports a hot-standby presence of true; the session is then
                // already cancelled and an error has been shown.
                if (this.CheckControllerExistMismatch(confirmationViewModel, this.FrameSession, EngineOperation.Start))
                {
                    return;
                }

                // The callback reads FrameSession again when it runs, so it uses whichever session
                // is current at that moment rather than the one created above.
                this.CompareAndResolveTargetSignatureMismatch(
                    this.viewModel,
                    EngineOperation.Start,
                    context.ExecutionService,
                    (session) => this.ExecuteStartAndDisposeFrameSession(innerCommand, session, particpantName),
                    true);
            }
            else
            {
                this.ProcessCancelResult(this.FrameSession);
            }
        }

        /// <summary>
        /// Acts only for station nodes with more than one execution service and returns false in
        /// every other case. It collects the executable GUIDs of services whose first
        /// DeploymentInfo has a LastDeployed entry and lets the broker pick a deployable from them.
        /// On success it pins ExecutionService to the service mapped to
        /// StationNodeMappedServiceHandler and stores the deployable. When no deployable is chosen
        /// it disposes the session and returns true so the caller aborts. Example: three services,
        /// two of them deployed, gives a choice of two GUIDs.
        /// </summary>
        private bool SetExecutionContextIfStationNodeWithMultipleServiceHandlers(ExecutionContext executionContext, ViewFrameSession frameSession, string deployOperationName, bool getExecutablesHavingEditOnlineTimeDiff = false)
        {
            var disposeFrame = false;

            if (this.engine is StationNode && executionContext.ExecutionServices.Count > 1)
            {
                // Deferred LINQ query; it is enumerated by the broker, not here. Index 0 of
                // DeploymentInfo holds the primary entry.
                var availableExecutables =
                    executionContext.ExecutionServices.Where(x => x.DeploymentInfo.Any() && x.DeploymentInfo[0].LastDeployed != null)
                                    .Select(x => x.DeploymentInfo[0].LastDeployed.ExecutableGuid);

                // For UpdateControlProject, when the caller asks for it, only services with a
                // non-default EditOnlineDateTime remain. Example: of three deployed services, one
                // edited online leaves a single GUID to choose from.
                if (deployOperationName.Equals(TopologyResources.UpdateControlProject) && getExecutablesHavingEditOnlineTimeDiff)
                {
                    availableExecutables = executionContext.ExecutionServices.Where(x => x.DeploymentInfo.Any() && x.DeploymentInfo[0].LastDeployed != null && !DataTimeHelper.IsDefault(x.DeploymentInfo[0].EditOnlineDateTime))
                                    .Select(x => x.DeploymentInfo[0].LastDeployed.ExecutableGuid);
                }

                var deployable = DeploymentBroker.Instance.GetDeployable(executionContext, frameSession, this, deployOperationName, availableExecutables);

                if (deployable != null)
                {
                    // Matching is by handler Key. If no service matches, the context keeps its
                    // previous ExecutionService but still receives the chosen deployable.
                    var executionService = executionContext.ExecutionServices.FirstOrDefault(x => x.MappedServiceHandler.Key == this.StationNodeMappedServiceHandler.Key);

                    if (executionService != null)
                    {
                        executionContext.ExecutionService = executionService;
                    }

                    executionContext.Deployable = deployable;
                }
                else
                {
                    // The session is disposed here, which is why every caller returns immediately
                    // on true.
                    frameSession.Dispose();
                    disposeFrame = true;
                }
            }

            return disposeFrame;
        }

        /// <summary>
        /// Backup shows no confirmation panel of its own; after the station-node narrowing, the
        /// broker handles the rest with the same session and this view model.
        /// </summary>
        public void BackupData(ExecutionContext context, BackupEngineData innerCommand)
        {
            this.FrameSession = new ViewFrameSession(this.rootEntity.UId.System);
            this.IsBusy = true;

            if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(context, this.FrameSession, TopologyResources.BackUpData))
            {
                return;
            }

            DeploymentBroker.Instance.PerformBackupData(context, this.FrameSession, this, innerCommand);
        }

        /// <summary>
        /// Mirrors BackupData, using the RestoreData operation name and the broker restore call.
        /// </summary>
        public void RestoreData(ExecutionContext context, RestoreEngineData innerCommand)
        {
            this.FrameSession = new ViewFrameSession(this.rootEntity.UId.System);
            this.IsBusy = true;

            if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(context, this.FrameSession, TopologyResources.RestoreData))
            {
                return;
            }

            DeploymentBroker.Instance.PerformRestoreData(context, this.FrameSession, this, innerCommand);
        }

        /// <summary>
        /// Callback run after signature-mismatch resolution. The address comes from the shared
        /// confirmation view model, and a Cancel result from PerformStart disposes the session it
        /// was given.
        /// </summary>
        private void ExecuteStartAndDisposeFrameSession(ExecuteEngine innerCommand, ViewFrameSession session, string participantName)
        {
            if (this.PerformStart(session, this.viewModel.SelectedAddress.Address, innerCommand, participantName) == MessageBoxResult.Cancel)
            {
                this.ProcessCancelResult(session);
            }
        }

        /// <summary>
        /// Same flow as StartEngine, except that the session is held in a local variable. The
        /// lambdas therefore capture the session made for this call, even if FrameSession is
        /// replaced before they run.
        /// </summary>
        public void StopEngine(ExecutionContext context, ExecuteEngine innerCommand)
        {
            var frameSession = new ViewFrameSession(this.rootEntity.UId.System);
            this.FrameSession = frameSession;
            this.IsBusy = true;

            var participantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;

            if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(context, frameSession, TopologyResources.StopEngine))
            {
                return;
            }

            if (context.Engine is StationNode)
            {
                innerCommand.ExecutionContext = context;
            }

            var confirmationViewModel = this.CreateConfirmationViewModel(
                                                 frameSession,
                                                 EngineOperation.Stop,
                                                 context,
                                                 (ipAddress, startAfterDeploy) => this.PerformStop(frameSession, ipAddress, innerCommand, participantName));

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
            {
                if (this.CheckControllerExistMismatch(confirmationViewModel, frameSession, EngineOperation.Stop))
                {
                    return;
                }

                this.CompareAndResolveTargetSignatureMismatch(
                    this.viewModel,
                    EngineOperation.Stop,
                    context.ExecutionService,
                    (session) => this.ExecuteStopAndDisposeFrameSession(innerCommand, session, participantName),
                    true);
            }
            else
            {
                this.ProcessCancelResult(frameSession);
            }
        }

        /// <summary>
        /// Stop counterpart of ExecuteStartAndDisposeFrameSession: the address comes from the
        /// shared confirmation view model, and a Cancel result disposes the given session.
        /// </summary>
        private void ExecuteStopAndDisposeFrameSession(ExecuteEngine innerCommand, ViewFrameSession session, string participantName)
        {
            if (this.PerformStop(session, this.viewModel.SelectedAddress.Address, innerCommand, participantName) == MessageBoxResult.Cancel)
            {
                this.ProcessCancelResult(session);
            }
        }

        /// <summary>
        /// Refine online passes no OK delegate; the work is driven from here after the panel
        /// closes. It reads the panel's second-confirmation result and signature-mismatch flag, and
        /// starts the editor either directly or through the mismatch resolver's callback.
        /// </summary>
        public void RefineOnline(ExecutionContext context)
        {
            var frameSession = new ViewFrameSession(this.rootEntity.UId.System);
            this.FrameSession = frameSession;

            if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(context, frameSession, TopologyResources.RefineOnline))
            {
                return;
            }

            // A null execute delegate, so pressing OK in the panel starts nothing by itself.
            var confirmationViewModel = this.CreateConfirmationViewModel(frameSession, EngineOperation.RefineOnline, context, null);
            // The panel asks a second question, worded for hot-standby mode or normal mode, and
            // records the answer in DoubleConfirmationMessageBoxResult.
            confirmationViewModel.DoubleConfirmationMessage = confirmationViewModel.IsHotStandbyOperationMode
                                                                  ? TopologyResources.HotStandbyRefineOnlineDoubleConfirmation
                                                                  : TopologyResources.RefineOnlineDoubleConfirmation;
            // Set after the view model is built; ShowConfirmationPanel clears it again.
            this.IsBusy = true;

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
            {
                if (this.CheckControllerExistMismatch(confirmationViewModel, frameSession, EngineOperation.RefineOnline))
                {
                    return;
                }

                // Starts directly only when the second question was accepted and no signature
                // mismatch was found; when there is a mismatch, the resolver's callback below
                // starts it.
                if (confirmationViewModel.DoubleConfirmationMessageBoxResult == MessageBoxResult.OK && !confirmationViewModel.IsTargetSignatureMismatch)
                {
                    this.StartRefineOnline(context, frameSession);
                }

                // A declined second question with no mismatch releases the session and the
                // confirmation view model.
                if (confirmationViewModel.DoubleConfirmationMessageBoxResult == MessageBoxResult.Cancel && !confirmationViewModel.IsTargetSignatureMismatch)
                {
                    this.ProcessCancelResult(frameSession);
                }

                // Called on every OK path that passes the hot-standby check, including the two
                // direct branches above.
                this.CompareAndResolveTargetSignatureMismatch(
                    this.viewModel,
                    EngineOperation.RefineOnline,
                    context.ExecutionService,
                    (session) => this.StartRefineOnline(context, session),
                    true);
            }
            else
            {
                this.ProcessCancelResult(frameSession);
            }
        }

        /// <summary>
        /// Releases the session and confirmation view model first, because the editor does not use
        /// them. The address is read afterwards from that same view model, so its Dispose must
        /// leave SelectedAddress readable.
        /// </summary>
        private void StartRefineOnline(ExecutionContext context, ViewFrameSession session)
        {
            this.ProcessCancelResult(session);
            this.PerformRefineOnline(this.viewModel.SelectedAddress.Address, context);
        }

        /// <summary>
        /// Hook for resolving the context by frame title. The base ignores the title and returns
        /// the single shared field.
        /// </summary>
        protected virtual ExecutionContext GetDeploymentContext(string frameViewTitle = "")
        {
            return this.deploymentcontext;
        }

        /// <summary>
        /// Same title-based hook for the container view model; the base returns the single shared
        /// instance.
        /// </summary>
        protected virtual RefineOnlineWrapContainerViewModel GetRefineOnlineViewModel(string frameViewTitle = "")
        {
            return this.refineOnlineViewModel;
        }

        /// <summary>
        /// Identifier used in refine-online titles; overridable so derived nodes can show another
        /// one.
        /// </summary>
        protected virtual string GetIdentifier()
        {
            return this.Identifier;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        private void PerformRefineOnline(string ipAddress, ExecutionContext context)
        {
            // Stored first because the terminate action, section editor and save handling read
            // deploymentcontext, not the argument.
            this.deploymentcontext = context;

            this.IsBusy = true;
            try
            {
                var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;
                // Order matters: the parameters must exist before OnTerminate is attached to them,
                // and both must be in place before the container is created from them.
                this.CreateWrapParameters(ipAddress, context);
                this.SetWrapParametersOnTerminateAction();
                this.refineOnlineViewModel = this.CreateWrapContainerViewModel();

                // The overridable factory may return null; then edition is not marked and no
                // handler is attached.
                if (this.refineOnlineViewModel != null)
                {
                    this.refineOnlineViewModel.ParticipantName = particpantName;
                    this.EditionInProgress = true;
                    // Removed again in the OnTerminate action before the container is disposed.
                    this.refineOnlineViewModel.EntityModelPropertyChanged += this.UpdateTitleBartext;
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                throw;
            }
        }

        /// <summary>
        /// Create the Refine Online WrapParameters with all the requires informations.
        /// </summary>
        /// <param name="ipAddress">indicate the IP Address of the engines <see cref="IEngine"></see></param>
        /// <param name="context">indicates the <see cref="ExecutionContext"></see></param>
        protected virtual void CreateWrapParameters(string ipAddress, ExecutionContext context)
        {
            // The participant name is empty when ShowParticipantName is false, so the title ends
            // with a trailing space.
            var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;
            // Example: identifier Ctrl1 and participant P1 give "Ctrl1: <RefineOnline text> P1".
            var title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", GetIdentifier(), TopologyResources.RefineOnline, particpantName);

            // Modifier sets used in FilteredKeys below; L and B are listed with both Ctrl and
            // Ctrl+Shift, the other letters with Ctrl only, and F4 with Alt.
            var alt = new[] { ModifierKeys.Alt };
            var crtl = new[] { ModifierKeys.Control };
            var ctrlshift = new[] { ModifierKeys.Control, ModifierKeys.Control | ModifierKeys.Shift };

            // Carries the chosen address and the primary engine role from the current confirmation
            // view model into the save command.
            var configurationInfo = new EngineInformation() // start of modification for supported refine Online with new StationNode framework
            {
                ConnectionIpAddress = ipAddress,
                PrimaryEngineRole = this.ConfirmationViewModel.PrimaryEngineRole // end of modification for supported refine Online with new StationNode framework
            };

            #region Crate User command to get the list of all data-containers (containers + Document)
            //// start of changes for Web-based deployment
            var importSelectInit = new ImportSectionsFromLogicalProject()
            {
                Target = this.Model,
                IsEnabled = true,
                IsVisible = true,
                IconResourceKey = "IxImportSections",
                AdditionalInfo = TopologyResources.ImportSections,
                ExecutionService = context.ExecutionService// start of modification for supported refine Online with new StationNode framework
            };
            #endregion

            // The base returns an empty list, which leaves CustomGroupedCommands null below.
            var customCommands = GetCustomRefineOnlineCommands(context.Deployable);

            //// end of changes for Web-based deployment
            object target = this.Model;

            if (context.Engine is StationNode && context.ExecutionServices.Count > 1)
            {
                target = context.ExecutionService.MappedServiceHandler;
            }

            // The lambdas below read fields when they run, not when they are built, so they see
            // whatever container and context are current at that time.
            this.refineOnlineParameters = new WrapParameters
            {
                FilteredKeys = new Dictionary<Key, ModifierKeys[]>
                {
                    { Key.N, crtl }, 
                    { Key.O, crtl }, 
                    { Key.S, crtl }, 
                    { Key.K, crtl }, 
                    { Key.L, ctrlshift }, 
                    { Key.R, crtl }, 
                    { Key.B, ctrlshift }, 
                    { Key.F4, alt }
                },
                OpenCommand = new RefineOnline()
                {
                    Target = this.Model,
                    ConnectionIpAddress = ipAddress,
                    ExecutionService = context.ExecutionService
                },
                SaveCommand = new BuildAndDeployChanges()
                {
                    Target = this.Model,
                    IsEnabled = true,
                    IsVisible = true,
                    IconResourceKey = "IxImport",
                    AdditionalInfo = TopologyResources.BuildAndDeployChanges,
                    EngineInformation = configurationInfo, // start of modification for supported refine Online with new StationNode framework
                    ExecutionService = context.ExecutionService
                },
                EntityModel = this.EntityModel,
                CustomCommands = new List<UserCommand>() { importSelectInit },
                CustomGroupedCommands = (customCommands.Any()) ? customCommands : null,
                IsDirtyQuery = new CheckIfProjectIsModified()
                {
                    Target = context.ExecutionService
                },
                IconResourceKey = this.GetType().IsAssignableFrom(typeof(StationNodeViewModel)) ? "StationNode" : "Controller",
                Description = TopologyResources.RefineOnline,
                Identifier = title,
                Title = this.GetIdentifier(),
                FrameInternalName = "TopologyGridEntityEditor",
                CloseCommand = new CloseWrapWindowForRefineOnline()
                {
                    Target = this.Model,
                    ExecutionService = context.ExecutionService
                },
                QuestionMessageSaveOnClose = title,
                IsClosable = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.Count > 0,
                QuestionMessageToBeAskedOnClose = TopologyResources.QuestionToBeAskedOnSaveAndCloseRefineOnline,
                AcquireModelFrameLock = new LockEntityForRefineOnline() // Locks the view editor
                {
                    DeployInformation = context.ExecutionService.DeploymentInfo[0],
                    Target = target
                },
                OnClose = () =>
                {
                    // After the editor closes, a sync-state query runs. When the controller is out
                    // of sync, the user is offered a control-project update; for station nodes
                    // this happens only if the stored project identifier is among those that need
                    // it.
                    if (this.Frame != null)
                    {
                        var query = this.Frame.DomainObjectService.ExecuteQuery(new GetControllerSyncState() { Engine = this.engine });

                        query.OnInvocationCompleted(
                        () =>
                        {
                            // The cast assumes the query returns a ResultObject of
                            // GetControllerSyncResult.
                            var controllerSyncState = ((ResultObject<GetControllerSyncResult>)query.Result).Result;

                            if (!controllerSyncState.IsControllerSync)
                            {
                                var showUpdateProject = true;

                                if (this.engine is StationNode)
                                {
                                    if (!controllerSyncState.ProjectsRequireUpdate.Contains(this.projectIdentifier))
                                    {
                                        showUpdateProject = false;
                                    }
                                }

                                if (showUpdateProject)
                                {
                                    // Called with no title, so the base returns the shared
                                    // deployment context.
                                    this.ShowUpdateControlProjectConfirmation(this.GetDeploymentContext(), this.projectIdentifier, this.engine.Identifier);
                                }
                            }
                        });
                    }
                },
                OnActivated = () =>
                {
                    // On activation the editor can be closed only when the work area holds more
                    // than one frame; at construction time the test is more than zero.
                    this.refineOnlineViewModel.FrameContext().ViewFrame.IsClosable = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.Count > 1;
                },
                OnSaveFailure = this.OnSaveCompletion,
                OnSaveSuccess = this.OnSaveCompletion
            };
        }

        /// <summary>
        /// The terminate action resolves the project identifier, which also clears
        /// EditionInProgress. It then detaches the title handler, disposes the container and sets
        /// the field to null; the order matters because the lookup reads deploymentcontext and
        /// Frame.
        /// </summary>
        protected virtual void SetWrapParametersOnTerminateAction()
        {
            this.refineOnlineParameters.OnTerminate =
                () =>
                {
                    this.projectIdentifier = this.GetProjectIdentifier();
                    this.refineOnlineViewModel.EntityModelPropertyChanged -= this.UpdateTitleBartext;
                    this.refineOnlineViewModel.Dispose();
                    this.refineOnlineViewModel = null;
                };
        }

        /// <summary>
        /// Generic factory with this view model as owner; overridable so derived nodes can build
        /// another container type.
        /// </summary>
        protected virtual RefineOnlineWrapContainerViewModel CreateWrapContainerViewModel()
        {
            return WrapContainerViewModel.Create<RefineOnlineWrapContainerViewModel>(this, this.refineOnlineParameters);
        }

        /// <summary>
        /// Empty hook in the base.
        /// </summary>
        public virtual void OnWrapWindowClosing(string viewTitle)
        {
        }

        /// <summary>
        /// Runs the deployed-containers query synchronously through the given frame, using the
        /// current refine-online context. It returns null when the result is not a list of
        /// FolderChildren or the list is null.
        /// </summary>
        public IList<FolderChildren> FetchContainerHierarchyData(IViewFrame viewFrame)
        {
            var getFolderTreeDataQuery = new GetDeployedProjectContainers() { Target = this.deploymentcontext.Deployable, ExecutionService = this.deploymentcontext.ExecutionService };
            var result = viewFrame.DomainObjectService.ExecuteQuery(getFolderTreeDataQuery).Result as ResultObject<IList<FolderChildren>>;

            if (result != null && result.Result != null)
            {
                return result.Result;
            }

            return null;
        }

        /// <summary>
        /// Refreshes the context through the overridable lookup keyed by the frame title, which is
        /// null-safe for a null frame, then sends the navigate command. Faults go to FaultHandler.
        /// </summary>
        public void OpenSectionEditor(string sectionName, string sectionType, IViewFrame viewFrame)
        {
            this.deploymentcontext = this.GetDeploymentContext(viewFrame?.ViewTitle);

            var openSectionCommand = new NavigateToSectionEditor()
            {
                Target = this.deploymentcontext.Deployable,
                ExecutionService = this.deploymentcontext.ExecutionService,
                SectionName = sectionName,
                SectionType = sectionType
            };

            viewFrame.DomainObjectService.ExecuteCommand(openSectionCommand).HandleFaults(
                result =>
                {
                    this.FaultHandler(viewFrame, result);
                });
        }

        /// <summary>
        /// Only OpenSectionEditorFault produces a message; other faults are ignored here.
        /// </summary>
        private void FaultHandler(IViewFrame viewFrame, Result result)
        {
            if (result.Fault is OpenSectionEditorFault)
            {
                var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.deploymentcontext.ExecutionService) : string.Empty;
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    viewFrame, 
                    TopologyResources.OpenSectionErrorMessage,
                    result.Fault.Message,
                    string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.rootEntity.Identifier, TopologyResources.OpenSectionTitle, particpantName),
                    this.IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// The broker picks the icon geometry and brush key from the current refine-online context.
        /// </summary>
        public Geometry GetSectionIcon(out string iconBrushKey)
        {
            return DeploymentBroker.Instance.GetIcon(this.deploymentcontext, out iconBrushKey);
        }

        /// <summary>
        /// Has a side effect: EditionInProgress is cleared before the query. The same deployable
        /// fills all three deployable fields, and an empty string is returned when the query result
        /// is null.
        /// </summary>
        protected string GetProjectIdentifier()
        {
            var projectIdentifier = string.Empty;
            this.EditionInProgress = false;

            var execution = new GetProjectIdentifierForDeployable() { CurrentDeployable = this.deploymentcontext.Deployable, LastDeployablePrimary = this.deploymentcontext.Deployable, LastDeployableStandby = this.deploymentcontext.Deployable }; // start of modification for supported refine Online with new StationNode framework
            var result = this.Frame.DomainObjectService.ExecuteQuery(execution);

            if (result.Result != null)
            {
                projectIdentifier = ((ResultObject<ProjectIdentifiersOfDeployables>)result.Result).Result.CurrentDeployableIdentifier; // start of modification for supported refine Online with new StationNode framework
            }

            return projectIdentifier;
        }

        /// <summary>
        /// Synchronize does no station-node narrowing. The mismatch callback ignores the session it
        /// receives and uses FrameSession and the address from the captured confirmation view
        /// model.
        /// </summary>
        public void Synchronize(ExecutionContext context)
        {
            this.FrameSession = new ViewFrameSession(this.rootEntity.UId.System);

            this.IsBusy = true;

            var confirmationViewModel = this.CreateConfirmationViewModel(
                                            this.FrameSession,
                                            EngineOperation.Synchronization,
                                            context, (ipAddress, startAfterDeploy) => this.PerformSynchronization(context, ipAddress, this.FrameSession));

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
            {
                if (this.CheckControllerExistMismatch(confirmationViewModel, this.FrameSession, EngineOperation.Synchronization))
                {
                    return;
                }

                this.CompareAndResolveTargetSignatureMismatch(
                    this.viewModel,
                    EngineOperation.Synchronization,
                    context.ExecutionService,
                    (session) => this.ExecuteSynchronizationAndDisposeFrameSession(this.FrameSession, confirmationViewModel.SelectedAddress.Address, context),
                    true);
            }
            else
            {
                this.ProcessCancelResult(this.FrameSession);
            }
        }

        /// <summary>
        /// Casts back to ExecutionContext; a Cancel result disposes the given session.
        /// </summary>
        private void ExecuteSynchronizationAndDisposeFrameSession(ViewFrameSession session, string ipAddress, DeploymentExecutionContextBase context)
        {
            if (this.PerformSynchronization((ExecutionContext)context, ipAddress, session) == MessageBoxResult.Cancel)
            {
                this.ProcessCancelResult(session);
            }
        }

        /// <summary>
        /// This method is called when user clicks on the save button.
        /// </summary>
        /// <param name="result">result object returned from build and deploy command</param>
        private void OnSaveCompletion(Result result)
        {
            // Only ControllerBase engines can count as hot standby; station nodes always take the
            // single-result path.
            var controller = this.engine as ControllerBase;
            // ControllerExist.PrimaryAndStandby is treated as hot-standby: primary and standby results are then
            // reported separately.
            var ifHotStandbyEngine = controller != null && controller.ControllerExist == ControllerExist.PrimaryAndStandby;
            // Stays empty when no refine-online context exists yet or when participant names are
            // off.
            var particpantName = string.Empty;

            if (this.deploymentcontext != null)
            {
                particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.deploymentcontext.ExecutionService) : string.Empty;
            }

            var iconResourceKey = this.GetType().IsAssignableFrom(typeof(StationNodeViewModel))
                                    ? "StationNode"
                                    : "Controller";

            var saveResult = result as BuildAndDeployChangesResult;

            // Only a BuildAndDeployChangesResult with a non-blank summary produces a dialog; every
            // other result goes straight to the frame check at the end.
            if (saveResult != null && !string.IsNullOrWhiteSpace(saveResult.SummaryMessage))
            {
                var identifier = this.Identifier;

                if (saveResult.Engine is StationNode)
                {
                    var engineVM = this as StationNodeViewModel;

                    // Multi-handler station nodes add the handler to the identifier, for example
                    // "Station1 [Handler2]".
                    if (engineVM != null && engineVM.ServiceHandlersData.Count > 1)
                    {
                        identifier = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", this.Identifier, " [", saveResult.ServiceHandler.Identifier, "]");
                    }
                }

                var title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", identifier, TopologyResources.RefineOnline, particpantName);

                // Disconnect-and-deploy shows no dialog and ends the edit. Other saves report
                // their result and keep the edit marked as in progress.
                if (!saveResult.IsDisconnectAndDeploy)
                {
                    if (!ifHotStandbyEngine)
                    {
                        if (saveResult.IsBuildChangeSuccess)
                        {
                            var message = TopologyResources.BuildAndDeploySuccessful;
                            this.ShowBuildAndDeployResult(message, saveResult.SummaryMessage, title, iconResourceKey, MessageBoxImage.Information);
                        }
                        else
                        {
                            var message = TopologyResources.BuildAndDeployUnSuccessful;
                            this.ShowBuildAndDeployResult(message, saveResult.SummaryMessage, title, iconResourceKey, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        this.ProcessSaveCompletionForHotStandbyEngine(saveResult, title, iconResourceKey);
                    }

                    this.EditionInProgress = true;
                }
                else
                {
                    this.EditionInProgress = false;
                    this.IsBusy = false;
                }
            }

            // start of modification for supported refine Online with new StationNode framework
            if (this.refineOnlineFrame != null && !this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.Contains(this.refineOnlineFrame))
            {
                this.refineOnlineFrame.Close(force: true);
            }

            // end of modification for supported refine Online with new StationNode framework
        }

        /// <summary>
        /// Three outcomes: build and standby deploy both succeed gives one information box; build
        /// succeeds but standby fails gives an information box and then an error box; a failed
        /// build gives one error box whatever the standby flag.
        /// </summary>
        private void ProcessSaveCompletionForHotStandbyEngine(BuildAndDeployChangesResult saveResult, string title, string iconResourceKey)
        {
            if (saveResult.IsBuildChangeSuccess && !saveResult.IsStandbyDeployChangesFailed)
            {
                this.ShowBuildAndDeployResult(TopologyResources.HotStandbyBuildAndDeploySuccess, saveResult.SummaryMessage, title, iconResourceKey, MessageBoxImage.Information);
                return;
            }

            if (saveResult.IsBuildChangeSuccess && saveResult.IsStandbyDeployChangesFailed)
            {
                this.ShowBuildAndDeployResult(TopologyResources.PrimaryBuildAndDeployChangeSuccess, saveResult.SummaryMessage, title, iconResourceKey, MessageBoxImage.Information);
                this.ShowBuildAndDeployResult(TopologyResources.StandbyBuildAndDeployChangeFailure, saveResult.StandbyFailureMessage, title, iconResourceKey, MessageBoxImage.Error);
                return;
            }

            if (!saveResult.IsBuildChangeSuccess)
            {
                this.ShowBuildAndDeployResult(TopologyResources.BuildAndDeployUnSuccessful, saveResult.SummaryMessage, title, iconResourceKey, MessageBoxImage.Error);
            }

            return;
        }

        /// <summary>
        /// This method displays the dialog for getting user/engine password details.
        /// </summary>
        /// <param name="serverFeedback">GetUserPasswordFeedback object</param>
        /// <param name="frameSession">the frame session object</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression for clear code understanding here.")]
        public virtual void ShowDialogForUserPassword(GetUserPasswordFeedback serverFeedback, ViewFrameSession frameSession)
        {
            // The station-node cast only decides whether the dialog title gets a participant name;
            // unlike other titles, this one ignores ShowParticipantName.
            var engineType = this.engine as StationNode;

            // The first request opens the dialog. A repeat request flagged as a wrong password
            // calls WrongPassword on a newly built view model instead of opening a second dialog.
            if (!serverFeedback.IsPasswordWrong)
            {
                // Dispatcher.Invoke is synchronous, so the view model is disposed only after the
                // blocking dialog has closed.
                using (var viewmodel = this.CreateVerifyPasswordViewModelViewModel(serverFeedback, frameSession))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var verifyPasswordDialog = new VerifyApplicationPassword
                        {
                            Title = string.Format(CultureInfo.CurrentCulture, TopologyResources.ConfirmationTitleFormat, this.engine.Identifier, TextResources.VerifyPassword, engineType != null ? DeploymentBroker.Instance.RetrieveParticipantName(this.ServiceHandler) : string.Empty),
                            DataContext = viewmodel,
                            IconPath = new Path
                            {
                                Data = this.Frame.GetNamedResource(this.IconResourceKey) as Geometry
                            }
                        };
                        ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, verifyPasswordDialog);
                    });
                }
            }
            else
            {
                this.CreateVerifyPasswordViewModelViewModel(serverFeedback, frameSession).WrongPassword();
            }
        }

        private VerifyPasswordViewModel CreateVerifyPasswordViewModelViewModel(GetUserPasswordFeedback serverFeedback, ViewFrameSession frameSession)
        {
            // Uses the first service handler, or null when there are none, for the participant
            // name.
            var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.ServiceHandlersData.FirstOrDefault()?.ServiceHandler) : string.Empty;

            return new VerifyPasswordViewModel(this.Model, new FeedbackRequestContext(this.Frame, serverFeedback.RequestGuid), particpantName)
            {
                FrameSession = frameSession,
                ServerFeedback = serverFeedback
            };
        }

        /// <summary>
        /// This method displays the dialog window for  stop and deploy.
        /// </summary>
        /// <param name="serverFeedback">StopAndDeployFeedback object</param>
        /// <param name="disconnectAndDeployMessage">message that will display in case of controller</param>
        /// <param name="stopAndDeployMessage">message that will display in case of station node</param>
        /// <param name="isHotStandbyOperationMode">flag to determine the hot standby engine</param>
        private void ShowStopAndDeployDialog(StopAndDeployFeedback serverFeedback, string disconnectAndDeployMessage, string stopAndDeployMessage, bool isHotStandbyOperationMode)
        {
            // After the blocking dialog closes, the user's choice decides the reply: discard,
            // preserve and deploy, or cancel. Any other value posts no reply from here.
            using (var viewmodel = this.CreateStopAndDeployViewmodel(serverFeedback, disconnectAndDeployMessage, stopAndDeployMessage, isHotStandbyOperationMode))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var stopAndDeployDialog = new StopAndDeploy
                    {
                        DataContext = viewmodel,
                        IconPath = new Path
                        {
                            Data = this.Frame.GetNamedResource(this.IconResourceKey) as Geometry
                        }
                    };
                    ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, stopAndDeployDialog);

                    switch (viewmodel.StopAndDeployFeedbackUserActionEnum)
                    {
                        case StopAndDeployFeedbackUserActionEnumerator.StopAndDeployCancelDeployAndDiscardChangesRefineOnline:
                            this.ActionOnDiscardChangesRefineOnline(serverFeedback, viewmodel);
                            break;
                        case StopAndDeployFeedbackUserActionEnumerator.StopAndDeployCancelDeployAndPreserveChangesRefineOnline:
                            this.ActionOnDeployChangesForRefineOnline(serverFeedback, viewmodel);
                            break;
                        case StopAndDeployFeedbackUserActionEnumerator.StopAndDeployCancel:
                            // Cancel replies with the action only; no start-after-deploy flag is
                            // set.
                            var reply = new StopAndDeployFeedbackReply { RequestGuid = serverFeedback.RequestGuid };
                            reply.StopAndDeployFeedbackUserActionEnum = viewmodel.StopAndDeployFeedbackUserActionEnum;

                            // Replies go through the container owner's domain service, so
                            // refineOnlineViewModel must still be set.
                            this.refineOnlineViewModel.Owner.DomainObjectService.PostFeedback(reply);
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// This method creates stop and deploy viewmodel with all necessary information.
        /// </summary>
        /// <param name="serverFeedback">server feedback object</param>
        /// <param name="disconnectAndDeployMessage">string message</param>
        /// <param name="stopAndDeployMessage">string message</param>
        /// <param name="isHotStandbyOperationMode">flag for engine operation mode</param>
        /// <returns>StopAndDeployViewModel object</returns>
        private StopAndDeployViewModel CreateStopAndDeployViewmodel(StopAndDeployFeedback serverFeedback, string disconnectAndDeployMessage, string stopAndDeployMessage, bool isHotStandbyOperationMode)
        {
            // Stays empty when no refine-online context exists.
            var particpantName = string.Empty;

            if (this.deploymentcontext != null)
            {
                particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.deploymentcontext.ExecutionService) : string.Empty;
            }

            // The message is the disconnect text when the container must be disposed and the stop
            // text otherwise, each followed on a new line by the continue prompt.
            var viewmodel = new StopAndDeployViewModel(this.Model, new FeedbackRequestContext(this.Frame, serverFeedback.RequestGuid))
            {
                Message = serverFeedback.WrapContainerDisposeRequired ?
                                                string.Join(
                                                                "\n",
                                                                disconnectAndDeployMessage,
                                                                TextResources.ContinueMessage)
                                                : string.Join(
                                                                "\n",
                                                                stopAndDeployMessage,
                                                                TextResources.ContinueMessage),
                Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", this.GetIdentifier(), TopologyResources.RefineOnline, particpantName),
                StopAndDeploy = isHotStandbyOperationMode ? TopologyResources.HotStandbyStartAfterDeployMessage : TopologyResources.StartEngineAfterDeploy,
                CancelButtonToolTip = TopologyResources.CancelTooltip
            };

            return viewmodel;
        }

        /// <summary>
        /// Discards the refine-online session. ReIntegrate runs, the save command is removed and
        /// edition ends. Unless the close command is to run, it is removed too and the frame is
        /// hidden. The frame is found by title; if it was the only frame, the inner content is
        /// cleared, otherwise the frame is asked to close.
        /// </summary>
        public void CloseRefineOnlineOnDiscard(bool isExecuteCloseCommand)
        {
            if (!isExecuteCloseCommand)
            {
                this.refineOnlineParameters.CloseCommand = null;
            }

            this.refineOnlineViewModel.ReIntegrate();
            this.refineOnlineParameters.SaveCommand = null;

            this.EditionInProgress = false;
            this.refineOnlineFrame = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.FirstOrDefault(x => x.Content.Title == this.refineOnlineParameters.Title);
            // The frame count is taken before the frame is hidden or closed.
            var isWorkAreaHavingOnlyRefineFrame = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.Count == 1;

            if (!isExecuteCloseCommand && this.refineOnlineFrame != null)
            {
                this.refineOnlineFrame.HideFrame();
            }

            if (isWorkAreaHavingOnlyRefineFrame)
            {
                this.InnerWorkspace.IsClosing = false;
                this.TryChangeInnerContent(null, false);
            }
            else
            {
                var frame = this.refineOnlineFrame;

                if (frame != null)
                {
                    frame.TryClose();
                }
            }
        }

        /// <summary>
        /// For a given frame title, first makes that frame's container, parameters and context
        /// current through the overridable lookup. An empty title, or no match, keeps the current
        /// ones.
        /// </summary>
        public void CloseRefineOnlineOnDiscard(bool isExecuteCloseCommand, string refineOnlineClosingFrameTitle)
        {
            if (!string.IsNullOrEmpty(refineOnlineClosingFrameTitle))
            {
                var refineOnlineModel = this.GetRefineOnlineViewModel(refineOnlineClosingFrameTitle);

                if (refineOnlineModel != null)
                {
                    this.refineOnlineViewModel = refineOnlineModel;
                    this.refineOnlineParameters = this.refineOnlineViewModel.WrapParameters;
                    this.deploymentcontext = this.refineOnlineViewModel.Deploymentcontext;
                }
            }

            this.CloseRefineOnlineOnDiscard(isExecuteCloseCommand);
        }

        /// <summary>
        /// Posts the preserve-and-deploy reply with the start-after-deploy choice, then
        /// reintegrates. When the server asks for the container to be disposed, both commands are
        /// removed, the frame is hidden, and the inner content is cleared if it was the only frame.
        /// </summary>
        private void ActionOnDeployChangesForRefineOnline(StopAndDeployFeedback serverFeedback, StopAndDeployViewModel viewmodel)
        {
            var reply = new StopAndDeployFeedbackReply { RequestGuid = serverFeedback.RequestGuid };
            reply.StopAndDeployFeedbackUserActionEnum = viewmodel.StopAndDeployFeedbackUserActionEnum;
            reply.StartEngineAfterDeployment = viewmodel.IsStartAfterDeploy;

            this.refineOnlineViewModel.Owner.DomainObjectService.PostFeedback(reply);
            this.refineOnlineViewModel.ReIntegrate();

            if (serverFeedback.WrapContainerDisposeRequired)
            {
                this.refineOnlineParameters.CloseCommand = null;
                this.refineOnlineParameters.SaveCommand = null;
                // First throws when no frame has the refine-online title, unlike the
                // FirstOrDefault lookup used on discard.
                this.refineOnlineFrame = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.First(x => x.Content.Title == this.refineOnlineParameters.Title);

                var isWorkAreaHavingOnlyRefineFrame = this.InnerWorkspace.FirstOrDefaultWorkArea.Frames.Count == 1;
                this.refineOnlineFrame.HideFrame();

                // start of changes for Build and Deploy changes to all supervision engine, by pass firewall
                if (isWorkAreaHavingOnlyRefineFrame)
                {
                    this.InnerWorkspace.IsClosing = false;
                    // Passes whether there are inner items to expand, whereas the discard path
                    // passes false.
                    this.TryChangeInnerContent(null, this.HasInnerContentItemsToExpand());
                }

                // end of changes for Build and Deploy changes to all supervision engine, by pass firewall
            }
        }

        /// <summary>
        /// Replies first and then discards without running the close command, so the frame is
        /// hidden before it closes.
        /// </summary>
        private void ActionOnDiscardChangesRefineOnline(StopAndDeployFeedback serverFeedback, StopAndDeployViewModel viewmodel)
        {
            var reply = new StopAndDeployFeedbackReply { RequestGuid = serverFeedback.RequestGuid };
            reply.StopAndDeployFeedbackUserActionEnum = viewmodel.StopAndDeployFeedbackUserActionEnum;
            reply.StartEngineAfterDeployment = viewmodel.IsStartAfterDeploy;

            this.refineOnlineViewModel.Owner.DomainObjectService.PostFeedback(reply);
            this.CloseRefineOnlineOnDiscard(false);
        }

        /// <summary>
        /// This method displays the dialog window for  importsections feature.
        /// </summary>
        /// <param name="importSectionFeedback">ImportSectionFeedback object</param>
        private void ShowImportSectionsDialog(ImportSectionFeedback importSectionFeedback)
        {
            // The reply starts unconfirmed with an empty selection, so any path that posts it
            // unchanged declines the import.
            var reply = new ImportSectionFeedbackReply { RequestGuid = importSectionFeedback.RequestGuid, SelectedSections = new List<string>(), Confirmed = false };

            // start of modification for supported refine Online with new StationNode framework
            if (this is StationNodeViewModel engineVM && engineVM.ServiceHandlersData.Count > 1 && importSectionFeedback.ServiceHandler != null)
            {
                // The container is looked up by the title form "Engine [Handler]", so the dialog
                // and its reply belong to that handler's editor.
                var identifier = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", this.engine.Identifier, " [", importSectionFeedback.ServiceHandler.Identifier, "]");
                var refineOnlineModel = this.GetRefineOnlineViewModel(identifier);

                if (refineOnlineModel != null)
                {
                    this.refineOnlineViewModel = refineOnlineModel;
                    this.deploymentcontext = this.refineOnlineViewModel.Deploymentcontext;
                    this.refineOnlineParameters = this.refineOnlineViewModel.WrapParameters;
                }
            }

            // end of modification for supported refine Online with new StationNode framework
            var particpantName = string.Empty;

            if (this.deploymentcontext != null)
            {
                particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.deploymentcontext.ExecutionService) : string.Empty;
            }

            var title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", this.GetIdentifier(), TopologyResources.ImportSections, particpantName);
            var deployContainers = importSectionFeedback.ModifiedSections;

            // All UI work runs synchronously on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // start of changes for Web-based deployment
                if (deployContainers.Count == 0)
                {
                    // With no modified sections the user sees only a notice, and the empty
                    // unconfirmed reply is still posted so the request gets an answer.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TopologyResources.NoModifiedSections, title, new Path() { Data = this.Frame.GetNamedResource(this.IconResourceKey) as Geometry });
                    this.refineOnlineViewModel.Owner.DomainObjectService.PostFeedback(reply);
                    return;
                }

                // end of changes for Web-based deployment
                var viewmodel = new ImportSectionsFromProject.DeployContainerViewModel(deployContainers);

                var importSelectDialog = new ImportSectionsFromLogicalProjectDialog
                {
                    DataContext = viewmodel,
                    Title = title,

                    IconPath = new Path
                    {
                        Data = this.Frame.GetNamedResource(this.IconResourceKey) as Geometry
                    }
                };

                ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.Frame, importSelectDialog);

                // The DataContext is read back after the blocking dialog and disposed once the
                // reply is sent.
                using (var selectedViewModel = (ImportSectionsFromProject.DeployContainerViewModel)importSelectDialog.DataContext)
                {
                    reply.Confirmed = selectedViewModel.ConfirmImportSection;

                    // Identifiers of the selected items are added in display order; the
                    // confirmation flag comes from the dialog.
                    foreach (var item in selectedViewModel.Items)
                    {
                        if (item.IsSelected)
                        {
                            reply.SelectedSections.Add(item.Identifier);
                        }
                    }

                    this.refineOnlineViewModel.Owner.DomainObjectService.PostFeedback(reply);
                }
            });
        }

        /// <summary>
        /// Base hook returning an empty list, which leaves the grouped-commands slot null.
        /// </summary>
        public virtual IList<UserCommand> GetCustomRefineOnlineCommands(IDeployable deployable)
        {
            return new List<UserCommand>();
        }

        /// <summary>
        /// When false, most titles and view models get an empty participant name.
        /// </summary>
        public bool ShowParticipantName { get; set; }

        /// <summary>
        /// Replaced by each operation. The password and synchronization feedback dialogs use its
        /// current value.
        /// </summary>
        public ViewFrameSession FrameSession { get; set; }

        /// <summary>
        /// When true, DeployChanges skips the narrowing and the confirmation panel and calls the
        /// broker directly.
        /// </summary>
        public bool IsSupervisionDeployChanges { get; set; }

        /// <summary>
        /// Key used to pick the execution or deployment service. CreateConfirmationViewModel sets
        /// it when it is null or when there is only one service.
        /// </summary>
        public ServiceHandler StationNodeMappedServiceHandler { get; set; }

        private static string WarningMessage
        {
            // Rebuilt on each read: a header, a blank line, three detail lines, a blank line, a
            // fifth line, two blank lines and the nothing-to-deploy line.
            get
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine(TopologyResources.DeploymentWarningMessage);
                message.AppendLine();
                message.AppendLine(TopologyResources.DeploymentWarningMessage1);
                message.AppendLine(TopologyResources.DeploymentWarningMessage3);
                message.AppendLine(TopologyResources.DeploymentWarningMessage4);
                message.AppendLine();
                message.AppendLine(TopologyResources.DeploymentWarningMessage5);
                message.AppendLine();
                message.AppendLine();
                message.AppendLine(TopologyResources.NothingToDeploy);
                return message.ToString();
            }
        }

        /// <summary>
        /// Deploy shows no confirmation panel here; the broker picks the deployable with no
        /// executable filter. Busy is set only for non-station nodes, and a null deployable
        /// disposes the session.
        /// </summary>
        public void Deploy(DeploymentContext deploymentContext)
        {
            this.FrameSession = new ViewFrameSession(this.rootEntity.UId.System);
            var deployable = DeploymentBroker.Instance.GetDeployable(deploymentContext, this.FrameSession, this, TopologyResources.DeployBuiltProject, null);

            if (deployable != null)
            {
                if (!(this.engine is StationNode))
                {
                    this.IsBusy = true;
                }

                deploymentContext.Deployable = deployable;
                DeploymentBroker.Instance.PerformDeploy(deploymentContext, this.FrameSession, this);
            }
            else
            {
                this.FrameSession.Dispose();
            }
        }

        /// <summary>
        /// The caller supplies the session. No execution call follows the panel here, so the only
        /// path to PerformDeployment, with redeploy false, is the delegate handed to the
        /// confirmation view model. After the panel, Cancel or a hot-standby presence tears down.
        /// </summary>
        public void PerformControlProjectDeploy(DeploymentContext deploymentContext, ViewFrameSession frameSession)
        {
            var confirmationViewModel = this.CreateConfirmationViewModel(
                                                     frameSession,
                                                     EngineOperation.Deploy,
                                                     deploymentContext,
                                                     (ipAddress, startAfterDeploy) => this.PerformDeployment(deploymentContext, ipAddress, startAfterDeploy, frameSession, false));

            confirmationViewModel.ShowSelectedProjectColumn = true;
            confirmationViewModel.IsDeployment = true;
            confirmationViewModel.IsUnitySelected = true;

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.Cancel)
            {
                this.ProcessCancelResult(frameSession);
            }
            else
            {
                // Same test as CheckControllerExistMismatch, written out in place.
                if (confirmationViewModel.HotStandbyPresence.HasValue)
                {
                    if (confirmationViewModel.HotStandbyPresence.Value)
                    {
                        this.ProcessCancelResult(frameSession);
                        this.ShowErrorMessage(
                            EngineOperation.Deploy,
                            TopologyResources.CannotProceedOperation,
                            confirmationViewModel.ConfirmationConstructionPackage.ParticipantName);
                    }
                }
            }
        }

        /// <summary>
        /// Redeploy narrows with the deployment-context variant, and its delegate passes redeploy
        /// true.
        /// </summary>
        public void ReDeploy(DeploymentContext deploymentContext)
        {
            var frameSession = new ViewFrameSession(this.rootEntity.UId.System);
            this.IsBusy = true;
            this.FrameSession = frameSession;

            if (this.SetDeploymentContextIfStationNodeWithMultipleServiceHandlers(deploymentContext, frameSession, TopologyResources.ReDeployLastProject))
            {
                return;
            }

            var confirmationViewModel = this.CreateConfirmationViewModel(
                                            frameSession,
                                            EngineOperation.ReDeploy,
                                            deploymentContext,
                                            (ipAddress, startAfterDeploy) => this.PerformDeployment(deploymentContext, ipAddress, startAfterDeploy, frameSession, true));

            confirmationViewModel.ShowSelectedProjectColumn = true;
            confirmationViewModel.IsDeployment = true;
            confirmationViewModel.IsUnitySelected = true;

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.Cancel)
            {
                this.ProcessCancelResult(frameSession);
            }
            else
            {
                if (confirmationViewModel.HotStandbyPresence.HasValue)
                {
                    if (confirmationViewModel.HotStandbyPresence.Value)
                    {
                        this.ProcessCancelResult(frameSession);

                        this.ShowErrorMessage(
                            EngineOperation.ReDeploy,
                            TopologyResources.CannotProceedOperation,
                            confirmationViewModel.ConfirmationConstructionPackage.ParticipantName);
                    }
                }
            }
        }

        /// <summary>
        /// The question is worded for a station node or a controller and defaults to No. Yes flags
        /// the update as coming from refine online and starts it with a new session stored in
        /// FrameSession.
        /// </summary>
        private void ShowUpdateControlProjectConfirmation(ExecutionContext context, string identifierName, string engineName)
        {
            var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;
            var title = string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.Identifier, TopologyResources.RefineOnline, particpantName);
            var updatRefineOnlineText = context.Engine is StationNode ? string.Format(CultureInfo.CurrentCulture, TopologyResources.QuestionToUpdateStationNodeProjectAfterRefineOnline, identifierName) : string.Format(CultureInfo.CurrentCulture, TopologyResources.QuestionToUpdateControlProjectAfterRefineOnline, identifierName, engineName);

            Application.Current.Dispatcher.Invoke(() =>
            {
                var updateControlProject = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                                                                    this.Frame,
                                                                                    updatRefineOnlineText,
                                                                                    title,
                                                                                    this.IconResourceKey,
                                                                                    MessageBoxButton.YesNo,
                                                                                    MessageBoxImage.Warning,
                                                                                    MessageBoxResult.No);

                if (updateControlProject == MessageBoxResult.Yes)
                {
                    this.IsUpdateFromRefineOnline = true;
                    var viewFrame = new ViewFrameSession(this.rootEntity.UId.System);

                    this.FrameSession = viewFrame;
                    DeploymentBroker.Instance.UpdateControlProject(context, viewFrame, this);
                }
            });
        }

        /// <summary>
        /// Used both for a user cancel and to release resources before the refine-online editor
        /// opens. It requires the shared confirmation view model to exist.
        /// </summary>
        public void ProcessCancelResult(ViewFrameSession frameSession)
        {
            frameSession.Dispose();
            this.viewModel.Close = true;
            this.viewModel.Dispose();
        }

        /// <summary>
        /// errorMessage is a format string whose placeholder receives the operation's display name.
        /// </summary>
        private void ShowErrorMessage(EngineOperation operation, string errorMessage, string participantName)
        {
            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                this.Frame,
                                string.Format(CultureInfo.CurrentCulture, TextResources.ActionNotSucessful, TopologyHelper.GetDisplayName(operation)),
                                string.Format(CultureInfo.CurrentCulture, errorMessage, TopologyHelper.GetDisplayName(operation)),
                                string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.rootEntity.Identifier, TopologyHelper.GetDisplayName(operation), participantName),
                                this.IconResourceKey,
                                MessageBoxButton.OK,
                                MessageBoxImage.Error,
                                MessageBoxResult.OK);
        }

        /// <summary>
        /// Busy is cleared before the dialog blocks, so the node is not shown as busy while the
        /// user decides. The icon is looked up in application resources, not through the frame.
        /// </summary>
        private MessageBoxResult ShowConfirmationPanel(IViewModel confirmationViewModel)
        {
            var confirmationDialog = new ConfirmationPanel
            {
                DataContext = confirmationViewModel,
                IconPath = new Path
                {
                    Data = Application.Current.TryFindResource(this.IconResourceKey) as Geometry
                }
            };

            this.IsBusy = false;
            return ViewModelMessageServiceHelper.ShowDialogBlockingAll(confirmationViewModel, confirmationDialog);
        }

        /// <summary>
        /// Picks the second-confirmation text by operation, with hot-standby variants when
        /// ControllerExist is PrimaryAndStandby. Operations not listed get an empty message. The default button
        /// is Cancel.
        /// </summary>
        public MessageBoxResult ShowDoubleConfirmationDialog(EngineOperation operation, string participantName)
        {
            var message = string.Empty;
            var controller = this.engine as ControllerBase;

            // Stays false for station nodes.
            var ifHotStandbyEngine = false;
            var engineIdentifier = this.rootEntity.Identifier;

            if (controller != null)
            {
                ifHotStandbyEngine = controller.ControllerExist == ControllerExist.PrimaryAndStandby;
            }

            switch (operation)
            {
                case EngineOperation.Deploy:
                    message = ifHotStandbyEngine ? TopologyResources.HotstandbyDeployConfirmationMessage : TopologyResources.DeployBuiltProjectReconfirmationMessage;
                    break;
                case EngineOperation.ReDeploy:
                    message = ifHotStandbyEngine ? TopologyResources.HotStandbyRedeployReconfrimationMessage : TopologyResources.ReDeployBuildProjectReconfirmationMessage;
                    break;
                case EngineOperation.Stop:
                    // The reconfirm text takes the operation's display name as its placeholder.
                    var message1 = ifHotStandbyEngine ? TopologyResources.HotStandbyReconfirmMessage : TopologyResources.ReconfirmMessage;
                    message = string.Format(CultureInfo.CurrentCulture, message1, TopologyHelper.GetDisplayName(EngineOperation.Stop));

                    break;
                case EngineOperation.Start:
                    string reconfirmMessage;

                    // portion of code identifying that Primary is running and Secondary is stopped
                    if (ifHotStandbyEngine && this.ConfirmationViewModel.EngineState.Contains("Running") && this.ConfirmationViewModel.SecondaryEngineState.Contains("Stopped"))
                    {
                        // The states are matched by substring, "Running" on the primary and
                        // "Stopped" on the secondary.
                        reconfirmMessage = TopologyResources.ReconfirmStandbyOperation;
                    }
                    else
                    {
                        reconfirmMessage = ifHotStandbyEngine ? TopologyResources.HotStandbyReconfirmMessage : TopologyResources.ReconfirmMessage;
                    }

                    message = string.Format(CultureInfo.CurrentCulture, reconfirmMessage, TopologyHelper.GetDisplayName(EngineOperation.Start));

                    break;
                case EngineOperation.Synchronization:
                    var reconfirmMessage1 = ifHotStandbyEngine ? TopologyResources.HotStandbyReconfirmMessage : TopologyResources.ReconfirmMessage;
                    message = string.Format(CultureInfo.CurrentCulture, reconfirmMessage1, TopologyHelper.GetDisplayName(EngineOperation.Synchronization));

                    break;
                case EngineOperation.BackupData:
                    // Backup and restore take both the message and the displayed identifier from
                    // the confirmation view model.
                    message = this.ConfirmationViewModel.RetrieveDoubleConfirmationMessage(EngineOperation.BackupData);
                    engineIdentifier = this.ConfirmationViewModel.GetEngineIdentifierToShow(this.rootEntity.Identifier);
                    break;
                case EngineOperation.RestoreData:
                    message = this.ConfirmationViewModel.RetrieveDoubleConfirmationMessage(EngineOperation.RestoreData);
                    engineIdentifier = this.ConfirmationViewModel.GetEngineIdentifierToShow(this.rootEntity.Identifier);
                    break;
                default:
                    message = string.Empty;
                    break;
            }

            // Example title: "Ctrl1: <Reconfirm> <Stop> P1". The default button is Cancel.
            return ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    message,
                    string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", engineIdentifier, TextResources.Reconfirm + " " + TopologyHelper.GetDisplayName(operation), participantName),
                    this.IconResourceKey,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning,
                    MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Reads the service from an ExecutionContext first and from a DeploymentContext otherwise.
        /// It builds the construction package with primary and standby deployment info and sets the
        /// station-node handler mapping and port. A new view model is created only when a service
        /// was found; LoadData then runs on the shared field, which is also returned.
        /// </summary>
        private ConfirmationViewModel CreateConfirmationViewModel(
                                                ViewFrameSession frameSession, 
                                                EngineOperation action, 
                                                DeploymentExecutionContextBase context, Action<string, bool> executeOkCommand)
        {
            IDeploymentExecutionService deploymentService = null;
            var deploymentContext = context as DeploymentContext;
            var executionContext = context as ExecutionContext;
            var particpantName = string.Empty;
            ConfirmationConstructionPackage confirmationConstructionPackage = null;
            var executionServicesCount = 0;

            if (executionContext != null && executionContext.ExecutionService != null)
            {
                deploymentService = executionContext.ExecutionService;
                particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(executionContext.ExecutionService) : string.Empty;
                executionServicesCount = executionContext.ExecutionServices.Count;
            }
            else if (deploymentContext != null && deploymentContext.DeploymentService != null)
            {
                deploymentService = deploymentContext.DeploymentService;
                particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(deploymentContext.DeploymentService, action) : string.Empty;
                executionServicesCount = deploymentContext.DeploymentServices.Count;
            }

            if (deploymentService != null)
            {
                confirmationConstructionPackage = new ConfirmationConstructionPackage
                {
                    FrameSession = frameSession,
                    EngineOperation = action,
                    Engine = this.engine,
                    DeploymentInfo = deploymentService.DeploymentInfo.Any() ? deploymentService.DeploymentInfo[0] : null,
                    StandbyDeploymentInfo = deploymentService.DeploymentInfo.Count > 1 ? deploymentService.DeploymentInfo[1] : null,
                    CurrentDeploymentTarget = context.Deployable,
                    ServiceHandler = deploymentService,
                    ParticipantName = particpantName,
                    Context = context
                };

                if (this.engine is StationNode)
                {
                    // The mapping is kept across calls when there are several services, so the
                    // handler chosen earlier stays selected.
                    if (this.StationNodeMappedServiceHandler == null || executionServicesCount == 1)
                    {
                        this.StationNodeMappedServiceHandler = deploymentService.MappedServiceHandler;
                    }

                    if (this.StationNodeMappedServiceHandler != null)
                    {
                        // The port is looked up only when a mapped handler exists.
                        var serviceHandlerPort = DeploymentBroker.Instance.GetServiceHandlerPort(this.StationNodeMappedServiceHandler);
                        confirmationConstructionPackage.StationNodeServiceHandlerPort = serviceHandlerPort;
                    }
                }

                this.viewModel = new ConfirmationViewModel(confirmationConstructionPackage, executeOkCommand, this.IconResourceKey, this.Frame);
            }

            this.viewModel.LoadData();
            return this.viewModel;
        }

        public override IEnumerable<ICommand> Commands
        {
            // Station nodes with exactly one handler behave like controllers: no commands during
            // refine-online edition or while properties are shown. Multi-handler station nodes
            // hide commands only while properties are shown.
            get
            {
                if (this.engine is StationNode)
                {
                    var vm = this as StationNodeViewModel;
                    if (vm != null && vm.ServiceHandlersData.Count == 1)
                    {
                        return (!this.EditionInProgress && !this.IsShowingProperties) ? ((FrameViewModel)this.Frame.Content).GetCommands(this) : null;
                    }

                    return (!this.IsShowingProperties) ? ((FrameViewModel)this.Frame.Content).GetCommands(this) : null;
                }

                return (!this.EditionInProgress && !this.IsShowingProperties) ? ((FrameViewModel)this.Frame.Content).GetCommands(this) : null;
            }
        }

        public override DeleteConfirmationData CanDelete()
        {
            // Delete is blocked while a refine-online edit is in progress.
            return new DeleteConfirmationData() { CanDelete = !this.EditionInProgress, IsVisible = true };
        }

        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Deploy-compatibility, stop-and-deploy and import-section feedback are handled here
            // and return. Password and synchronization feedback are handled and then also passed
            // to the base, as is any other type.
            var proceedDeployFeedback = feedback as ProceedDeployFeedback;
            
            if (proceedDeployFeedback != null)
            {
                this.ShowDeployCompatibilityDialog(proceedDeployFeedback);
                return;
            }

            var stopAndDeployFeedback = feedback as StopAndDeployFeedback;
            
            if (stopAndDeployFeedback != null)
            {
                var controller = this.engine as ControllerBase;
                
                var isHotStandbyOperationMode = controller != null && controller.ControllerExist == ControllerExist.PrimaryAndStandby;
                
                string disconnectAndDeployMessage;
                string stopAndDeployMessage;

                // start of modification for supported refine Online with new StationNode framework
                stopAndDeployMessage = isHotStandbyOperationMode ? TopologyResources.HotStandbyStopAndDeployChanges : TopologyResources.StopAndDeployChanges;
                disconnectAndDeployMessage = isHotStandbyOperationMode ? TopologyResources.HotStandbyDisconnectAndDeployChanges : TopologyResources.DisconnectAndDeployForRefineOnline;

                // For multi-handler station nodes, makes the container for "Engine [Handler]"
                // current before the dialog, so the reply and close steps act on that handler's
                // editor.
                if (this is StationNodeViewModel engineVM && engineVM.ServiceHandlersData.Count > 1 && stopAndDeployFeedback.ServiceHandler != null)
                {
                    var identifier = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", this.engine.Identifier, " [", stopAndDeployFeedback.ServiceHandler.Identifier, "]");
                    var refineOnlineModel = this.GetRefineOnlineViewModel(identifier);

                    if (refineOnlineModel != null)
                    {
                        this.refineOnlineViewModel = refineOnlineModel;
                        this.deploymentcontext = this.refineOnlineViewModel.Deploymentcontext;
                        this.refineOnlineParameters = this.refineOnlineViewModel.WrapParameters;
                    }
                }

                // end of modification for supported refine Online with new StationNode framework

                this.ShowStopAndDeployDialog(stopAndDeployFeedback, disconnectAndDeployMessage, stopAndDeployMessage, isHotStandbyOperationMode);
                return;
            }

            var importSectionFeedback = feedback as ImportSectionFeedback;
            
            if (importSectionFeedback != null)
            {
                this.ShowImportSectionsDialog(importSectionFeedback);
                return;
            }
			
            var userPasswordFeedback = feedback as GetUserPasswordFeedback;
            if (userPasswordFeedback != null)
            {
                this.ShowDialogForUserPassword(userPasswordFeedback, this.FrameSession);
            }

            var synchronizationConfirmationFeedback = feedback as SynchronizationConfirmationFeedback;
            if (synchronizationConfirmationFeedback != null)
            {
                this.ShowSynchronizationConfirmationDialog(synchronizationConfirmationFeedback, this.FrameSession);
            }
            
            base.ProcessCommandFeedback(feedback);
        }

        /// <summary>
        /// The reply flags IsStopStandbyEngine only on OK; the default button is Cancel. The reply
        /// goes through the given session's domain service.
        /// </summary>
        internal void ShowSynchronizationConfirmationDialog(SynchronizationConfirmationFeedback synchronizationConfirmationFeedback, ViewFrameSession frameSession)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var messageBoxResult = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    synchronizationConfirmationFeedback.Message,
                    string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", this.Identifier, TopologyResources.Synchronize),
                    "IxController",
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning,
                    MessageBoxResult.Cancel);

                var reply = new SynchronizationConfirmationFeedbackReply { RequestGuid = synchronizationConfirmationFeedback.RequestGuid, IsStopStandbyEngine = (messageBoxResult == MessageBoxResult.OK) };

                frameSession.DomainObjectService.PostFeedback(reply);
            });
        }

        /// <summary>
        /// UserResponse is true only for Yes. The reply goes through the frame's domain service
        /// rather than a session.
        /// </summary>
        private void ShowDeployCompatibilityDialog(ProceedDeployFeedback proceedDeployFeedback)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var messageBoxResult =
                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                                                        this,
                                                        proceedDeployFeedback.Message,
                    string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", this.Identifier, TopologyResources.DeployBuiltProject, this.deploymentcontext == null ? string.Empty : DeploymentBroker.Instance.RetrieveParticipantName(this.deploymentcontext.ExecutionService) ?? string.Empty),
                                                        "IxController",
                                                        MessageBoxButton.YesNo,
                                                        MessageBoxImage.Warning,
                                                        MessageBoxResult.OK);

                var reply = new ProceedDeployFeedbackReply
                {
                    RequestGuid = proceedDeployFeedback.RequestGuid,
                    UserResponse = messageBoxResult == MessageBoxResult.Yes
                };

                this.Frame.DomainObjectService.PostFeedback(reply);
            });
        }

        /// <summary>
        /// Supervision deploy-changes goes straight to the broker with the new session. Otherwise
        /// it follows the common pattern; both the OK delegate and the mismatch callback call the
        /// broker's DeployChanges.
        /// </summary>
        public void DeployChanges(DeploymentContext deploymentContext)
        {
            var frameSession = new ViewFrameSession(this.rootEntity.UId.System);

            this.FrameSession = frameSession;

            if (!this.IsSupervisionDeployChanges)
            {
                if (this.SetDeploymentContextIfStationNodeWithMultipleServiceHandlers(deploymentContext, frameSession, TopologyResources.DeployChanges))
                {
                    return;
                }

                var confirmationViewModel = this.CreateConfirmationViewModel(
                                                     frameSession,
                                                     EngineOperation.DeployChanges,
                                                     deploymentContext,
                                                     (ipAddress, startAfterDeploy) =>
                                                     DeploymentBroker.Instance.DeployChanges(deploymentContext, frameSession, this));

                confirmationViewModel.ShowSelectedProjectColumn = true;

                if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
                {
                    if (this.CheckControllerExistMismatch(confirmationViewModel, frameSession, EngineOperation.DeployChanges))
                    {
                        return;
                    }

                    this.CompareAndResolveTargetSignatureMismatch(this.viewModel, EngineOperation.DeployChanges, deploymentContext.DeploymentService, (session) => DeploymentBroker.Instance.DeployChanges(deploymentContext, session, this), true);
                }
                else
                {
                    this.ProcessCancelResult(this.FrameSession);
                }
            }
            else
            {
                DeploymentBroker.Instance.DeployChanges(deploymentContext, frameSession, this);
            }
        }

        /// <summary>
        /// Deployment-context twin of the execution variant. It filters over DeploymentServices,
        /// has no edit-online option, and disposes the session and returns true when no deployable
        /// is picked.
        /// </summary>
        private bool SetDeploymentContextIfStationNodeWithMultipleServiceHandlers(DeploymentContext deploymentContext, ViewFrameSession frameSession, string deployOperationName)
        {
            var disposeFrame = false;

            if ((this.engine is StationNode) && deploymentContext.DeploymentServices.Count > 1)
            {
                var availableExecutables =
                    deploymentContext.DeploymentServices.Where(x => x.DeploymentInfo.Any() && x.DeploymentInfo[0].LastDeployed != null)
                                    .Select(x => x.DeploymentInfo[0].LastDeployed.ExecutableGuid);

                var deployable = DeploymentBroker.Instance.GetDeployable(deploymentContext, frameSession, this, deployOperationName, availableExecutables);

                if (deployable != null)
                {
                    var deploymentService = deploymentContext.DeploymentServices.FirstOrDefault(x => x.MappedServiceHandler.Key == this.StationNodeMappedServiceHandler.Key);

                    if (deploymentService != null)
                    {
                        deploymentContext.DeploymentService = deploymentService;
                    }

                    deploymentContext.Deployable = deployable;
                }
                else
                {
                    frameSession.Dispose();
                    disposeFrame = true;
                }
            }

            return disposeFrame;
        }

        /// <summary>
        /// Returns true only when HotStandbyPresence has a value and it is true; it then tears down
        /// and shows the cannot-proceed error. Null and false both return false.
        /// </summary>
        public bool CheckControllerExistMismatch(ConfirmationViewModel confirmationViewModel, ViewFrameSession frameSession, EngineOperation engineOperation)
        {
            if (confirmationViewModel.HotStandbyPresence.HasValue)
            {
                if (confirmationViewModel.HotStandbyPresence.Value)
                {
                    this.ProcessCancelResult(frameSession);

                    this.ShowErrorMessage(
                        engineOperation,
                        TopologyResources.CannotProceedOperation,
                        confirmationViewModel.ConfirmationConstructionPackage.ParticipantName);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the warning, then sends DeployChanges directly. Busy is cleared after the
        /// invocation and the session is disposed on completion, while the confirmation view model
        /// is closed at once without waiting.
        /// </summary>
        private void ShowDeployChangeDialog(DeploymentContext deploymentContext, ViewFrameSession frameSession)
        {
            var particpantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(deploymentContext.DeploymentService, EngineOperation.DeployChanges) : string.Empty;

            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                                                this.Frame,
                                                                WarningMessage,
                                                                string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.Identifier, TopologyResources.DeployChanges, particpantName),
                                                                this.IconResourceKey,
                                                                MessageBoxButton.OK,
                                                                MessageBoxImage.Warning);

            this.IsBusy = true;
            var invocation = frameSession.DomainObjectService.ExecuteCommand(new DeployChanges() { DeploymentContext = deploymentContext });

            invocation.PostInvocationCompleteHandleBusyStatus(() => this.IsBusy = false);
            invocation.OnInvocationCompleted(
                () =>
                {
                    frameSession.Dispose();
                });
            this.viewModel.Close = true;
            this.viewModel.Dispose();
        }

        /// <summary>
        /// For a multi-service station node with a frame, a synchronous sync-state query decides
        /// whether narrowing is needed. If the node is in sync, only services edited online are
        /// offered; if it is out of sync, every deployed service is offered. Example: in sync with
        /// one edited service gives isEdited true and a single choice.
        /// </summary>
        public void UpdateControlProject(ExecutionContext context)
        {
            var frameSession = new ViewFrameSession(this.rootEntity.UId.System);

            this.FrameSession = frameSession;

            var isControllerSync = true;
            var isEdited = false;

            var station = this.engine as StationNode;

            if (station != null && context.ExecutionServices.Count > 1 && this.Frame != null)
            {
                var query = this.Frame.DomainObjectService.ExecuteQuery(new GetControllerSyncState() { Engine = station });

                isControllerSync = ((ResultObject<GetControllerSyncResult>)query.Result).Result.IsControllerSync;

                if (isControllerSync)
                {
                    // Reads DeploymentInfo[0] of each service; a default date means not edited
                    // online.
                    isEdited = context.ExecutionServices.Any(
                        e => !DataTimeHelper.IsDefault(e.DeploymentInfo[0].EditOnlineDateTime));
                }
            }

            if (!isControllerSync || isEdited)
            {
                if (this.SetExecutionContextIfStationNodeWithMultipleServiceHandlers(
                    context,
                    frameSession,
                    TopologyResources.UpdateControlProject,
                    isEdited))
                {
                    return;
                }
            }

            var confirmationViewModel = this.CreateConfirmationViewModel(
                                                frameSession,
                                                EngineOperation.UpdateControlProject,
                                                context,
                                                (c, d) => DeploymentBroker.Instance.UpdateControlProject(context, frameSession, this));

            // Update shows the selected-project column instead of the last-deployed one.
            confirmationViewModel.ShowLastDeployedColumn = false;
            confirmationViewModel.ShowSelectedProjectColumn = true;

            if (this.ShowConfirmationPanel(confirmationViewModel) == MessageBoxResult.OK)
            {
                if (this.CheckControllerExistMismatch(confirmationViewModel, frameSession, EngineOperation.UpdateControlProject))
                {
                    return;
                }

                this.CompareAndResolveTargetSignatureMismatch(
                    this.viewModel,
                    EngineOperation.UpdateControlProject,
                    context.ExecutionService,
                    (session) => DeploymentBroker.Instance.UpdateControlProject(context, session, this),
                true);
            }
            else
            {
                this.ProcessCancelResult(frameSession);
            }
        }

        private void ShowBuildAndDeployResult(string message, string summary, string title, string iconResourceKey, MessageBoxImage resultType)
        {
            // Runs synchronously on the dispatcher so a call from a background completion can show
            // the box.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.Frame, message, summary, title, iconResourceKey, MessageBoxButton.OK, resultType, MessageBoxResult.OK);
            });
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OK")]
        public EngineViewModel(EthernetBaseEntity model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            // rootEntity and engine must be set, and ServiceHandlersData created, before
            // UpdateSecurityValues runs, because it reads all three. Overridable members it
            // reaches run before any derived constructor body.
            this.rootEntity = model;
            this.engine = (IEngine)this.Model;
            this.ServiceHandlersData = new List<ServiceHandlerData>();
            this.UpdateSecurityValues();
        }

        /// <summary>
        /// Sets or gets whether the engine security can be modified
        /// </summary>
        [RaisePropertyChanged]
        public bool CanModifyEngineSecurity
        {
            get
            {
                return this.canModifyEngineSecurity;
            }

            set
            {
                if (this.canModifyEngineSecurity != value)
                {
                    this.canModifyEngineSecurity = value;
                    this.RaiseViewModelPropertyChanged("CanModifyEngineSecurity");
                }
            }
        }

        /// <summary>
        /// Exposes the constructor model typed as EthernetBaseEntity.
        /// </summary>
        public EthernetBaseEntity GetRootEntity
		{
			get
			{
				return this.rootEntity;
			}
		}

        /// <summary>
        /// True while a refine-online edit is open. Command lists and CanDelete read it, and
        /// GetProjectIdentifier and discard clear it.
        /// </summary>
        public virtual bool EditionInProgress { get; set; }

        public bool IsControlProjectDeploymentInProgress { get; set; }

        public bool IsSupervisionProjectDeploymentInProgress { get; set; }

        /// <summary>
        /// Represent Engine Protection moved from server side to client to make fetching state
        /// when refreshing server while managing password
        /// </summary>
        [RaisePropertyChanged]
        public bool FetchingEngineProtectionStatus
        {
            get
            {
                return this.fetchingEngineProtectionStatus;
            }

            set
            {
                if (this.fetchingEngineProtectionStatus != value)
                {
                    this.fetchingEngineProtectionStatus = value;
                    this.RaiseViewModelPropertyChanged("FetchingEngineProtectionStatus");
                }
            }
        }

        /// <summary>
        /// Set when the update is started from the prompt shown after refine online closes.
        /// </summary>
        public bool IsUpdateFromRefineOnline { get; set; }

        /// <summary>
        /// The shared confirmation view model. CreateWrapParameters reads the primary role from it,
        /// and the start reconfirmation reads the engine states from it.
        /// </summary>
        public ConfirmationViewModel ConfirmationViewModel
        {
            get
            {
                return this.viewModel;
            }

            set
            {
                this.viewModel = value;
            }
        }

        public virtual ControllerSync ControllerSync
        {
            get
            {
                // Reads straight from the engine; there is no local copy.
                return this.engine.ControllerSync;
            }
            set
            {
                if (this.engine.ControllerSync != value)
                {
                    this.RaiseViewModelPropertyChanged<ControllerSync>(() => this.ControllerSync);
                }
            }
        }

        public override string Description
        {
            get
            {
                return this.rootEntity.Description;
            }

            // Sends an update command only when the value differs, with busy set until completion.
            // On a ConcurrentUsageFault it raises a change so bindings re-read the entity's
            // current description.
            set
            {
				if (this.rootEntity.Description != value)
                {
                    this.IsBusy = true;

                    var command = this.UpdateProperty<string>(() => this.Description, CommandInvokingEnvironments.ServerForUserInteraction, value);

                    command.OnInvocationCompleted(
                        () =>
                        {
                            this.IsBusy = false;

                            if (command.Result != null && command.Result.Fault != null && command.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                this.RaiseViewModelPropertyChanged("Description");
                            }
                        });
                }
            }
        }

        public string Area
        {
            get
            {
                // A null area reads as empty. The update call also receives the previous value.
                return this.rootEntity.Area ?? string.Empty;
            }

            set
            {
				if (this.rootEntity.Area != value)
                {
                    this.IsBusy = true;

                    var command = this.UpdateProperty<string>(() => this.Area, CommandInvokingEnvironments.ServerForUserInteraction, value, this.Area);

                    command.OnInvocationCompleted(
                        () =>
                        {
                            this.IsBusy = false;

                            if (command.Result != null && command.Result.Fault != null && command.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                this.RaiseViewModelPropertyChanged("Area");
                            }
                        });
                }
            }
        }

        public ObservableCollection<bool> SecurityFeatures
        {
            // A fresh two-choice list, true then false, is returned on every read for the
            // enforce-security selector.
            get
            {
                this.securityFeatures = new ObservableCollection<bool> { true, false };
                return this.securityFeatures;
            }
        }

        /// <summary>
        /// Stored enforce value returned by EnforceSecurity. It is written directly by the refresh
        /// logic and after a successful update.
        /// </summary>
        public bool EnforceSecurityHolder { get; set; }
        
        public bool EnforceSecurity
        {
            get
            {
                return this.EnforceSecurityHolder;
            }
            set
            {
                // Acts only when UpdateSecurityFeature is open and the value differs; otherwise it
                // raises a change so the bound control shows the stored value again.
                if (this.UpdateSecurityFeature && this.EnforceSecurityHolder != value)
                {
                    this.IsBusy = true;

                    if (this.ServiceHandlersData != null && this.ServiceHandlersData.Any())
                    {
                        // With service handlers the change goes to the server. The stored value
                        // changes only in ProceedWith, and a concurrent-usage fault re-raises the
                        // old value.
                        var commandInvocation = this.Frame.DomainObjectService.ExecuteCommand(new UpdateSecuredServiceHandler
                        {
                            Engine = this.engine,
                            ServiceEntityType = this.ServiceEntityType,
                            EnforceSecurity = value
                        });
                        // The gate closes right after sending, so sets that arrive while the
                        // command runs only refresh.
                        this.UpdateSecurityFeature = false;
                        commandInvocation.OnInvocationCompleted(
                        () =>
                        {
                            this.IsBusy = false;
                            if (commandInvocation.Result != null && commandInvocation.Result.Fault != null && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                            }
                        });

                        commandInvocation.ProceedWith(() =>
                        {
                            this.EnforceSecurityHolder = value;
                            this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                        });
                    }
                    else
                    {
                        // With no handlers, the overridable hook applies the value; the base does
                        // nothing.
                        this.UpdateEnforceSecurity(this.engine, value);
                    }

                    // Runs as soon as the command is issued, not when it completes; the completion
                    // handler clears busy again.
                    this.IsBusy = false;
                }
                else
                {
                    this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                }
            }
        }

        /// <summary>
        /// Base hook with no effect; derived nodes apply the setting here.
        /// </summary>
        public virtual void UpdateEnforceSecurity(IEngine controllerEngine, bool enforceSecurityValue)
        {
        }

        /// <summary>
        /// Base hook that reports security as off.
        /// </summary>
        public virtual bool GetEngineSecurityValue(IEngine controller)
        {
            return false;
        }

        /// <summary>
        /// Taken from the first secured handler's service type. An empty value makes
        /// InitilizeSecurityEnforce refresh, and the value is passed to server commands.
        /// </summary>
        public string ServiceEntityType { get; set; }

        /// <summary>
        /// Set by ModifyPassword; Cancel reverts the enforce selection.
        /// </summary>
        public MessageBoxResult ManagePasswordResult { get; set; }

        /// <summary>
        /// Sets or gets Protected Status
        /// </summary>
        [RaisePropertyChanged]
        public bool IsProtected
        {
            get
            {
                return this.isProtected;
            }

            set
            {
                if (this.isProtected != value)
                {
                    this.isProtected = value;
                    this.RaiseViewModelPropertyChanged("IsProtected");
                }
            }
        }

        /// <summary>
        /// Update security related properties
        /// </summary>
        public bool UpdateSecurityFeature { get; set; }

        /// <summary>
        /// Properties can be shown only when they are not already shown.
        /// </summary>
        public override bool CanShowProperties()
        {
            return !this.IsShowingProperties;
        }
        
        public ServiceHandler ServiceHandler
        {
            // First handler, or null when the list is empty.
            get
            {
                return this.ServiceHandlersData.FirstOrDefault()?.ServiceHandler;
            }

        }
        /// <summary>
        /// Rebuilt by UpdateSecurityValues; each entry's handler has PropertyChanged attached once.
        /// </summary>
        public List<ServiceHandlerData> ServiceHandlersData { get; private set; }

        /// <summary>
        /// When set, the password dialog targets this handler and shows its own protection status.
        /// </summary>
        public ServiceHandler TargetServiceHandler { get; set; }

        /// <summary>
        /// Sets or gets whether the security group is hidden
        /// </summary>
        [RaisePropertyChanged]
        public bool HideSecurityGroup
        {
            get
            {
                return this.hideSecurityGroup;
            }

            set
            {
                if (this.hideSecurityGroup != value)
                {
                    this.hideSecurityGroup = value;
                    this.RaiseViewModelPropertyChanged("HideSecurityGroup");
                }
            }
        }

        public string ParticipantName
        {
            get
            {
                // Resolved by the broker from the first handler on every read.
                return DeploymentBroker.Instance.RetrieveParticipantSpecificName(this.ServiceHandler);
            }
        }
        /// <summary>
        /// Refreshes security only while ServiceEntityType is still empty, so repeated calls after
        /// a successful refresh do nothing.
        /// </summary>
        public void InitilizeSecurityEnforce()
        {
            if (string.IsNullOrEmpty(this.ServiceEntityType))
            {
                this.UpdateSecurityValues();
            }
        }
        /// <summary>
        /// Synchronous query through the frame's domain service.
        /// </summary>
        public Result GetServiceHandler()
        {

            var serviceHandlerQuery = new GetServiceHandler() { Engine = this.Model as IEngine };
            return this.Frame.DomainObjectService.ExecuteQuery(serviceHandlerQuery).Result;
        }

        /// <summary>
        /// The TCP listening port is visible only when the query succeeded, returned at least one
        /// OfsService, and the model is a StationNode; every other case hides it.
        /// </summary>
        public void GetOfsService(Result serviceHandlerQueryresult)
        {
            if (serviceHandlerQueryresult != null && serviceHandlerQueryresult.IsSuccess)
            {
                var ofsContainer = ((ResultObjectList<ServiceHandler>)serviceHandlerQueryresult).Result.OfType<OfsService>();

                if (ofsContainer != null && ofsContainer.Count() > 0 && this.Model is StationNode)
                {
                    this.IsTcpListeningPortVisible = true;
                    return;
                }
            }

            this.IsTcpListeningPortVisible = false;
        }

        /// <summary>
        /// Gets or Sets the visibility of the tcpListeningPort of the entity.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTcpListeningPortVisible
        {
            get
            {
                return this.isTcpListeningPortVisible;
            }

            set
            {
                if (this.isTcpListeningPortVisible != value)
                {
                    this.isTcpListeningPortVisible = value;
                    this.RaiseViewModelPropertyChanged("IsTcpListeningPortVisible");
                }
            }
        }

        /// <summary>
        /// Queries the handlers when no result is given. When secured handlers exist, it rebuilds
        /// the list, attaches handlers, and copies enforce, type and protection from the first one.
        /// With several handlers the node counts as protected if any handler is, and protection
        /// forces enforce on. Example: two handlers, the second protected, give IsProtected true
        /// and EnforceSecurityHolder true. It returns true only in this case; a null or failed
        /// result changes nothing.
        /// </summary>
        public bool UpdateSecurityValues(Result result = null)
        {
            var isSecured = false;

            if (result == null)
            {
                result = GetServiceHandler();
            }

            if (result != null && result.IsSuccess)
            {
                var securedServiceHandlers = ((ResultObjectList<ServiceHandler>)result).Result.OfType<ISecuredServiceHandler>();
                if (securedServiceHandlers != null && securedServiceHandlers.Count() > 0)
                {
                    // The first fill replaces the list. Later fills detach and clear the same
                    // list, then refill it.
                    if (!this.ServiceHandlersData.Any())
                    {
                        this.ServiceHandlersData = securedServiceHandlers.Select(s => new ServiceHandlerData()
                        {
                            SecuredServiceHandler = s,
                            ServiceHandler = (ServiceHandler)s,
                            IsProtected = s.IsProtected
                        }).ToList();
                    }
                    else
                    {
                        this.ClearServiceHandlersData();

                        foreach (var serviceHandler in securedServiceHandlers)
                        {
                            this.ServiceHandlersData.Add(new ServiceHandlerData()
                            {
                                SecuredServiceHandler = serviceHandler,
                                ServiceHandler = (ServiceHandler)serviceHandler,
                                IsProtected = serviceHandler.IsProtected
                            });
                        }
                    }

                    // Enforce, type and protection come from the first handler; the multi-handler
                    // rule below may override protection and enforce.
                    var securedServiceHandler = securedServiceHandlers.First();
                    this.EnforceSecurityHolder = securedServiceHandler.EnforceSecurity;

                    ////start of modification for supported refine Online with new StationNode framework
                    foreach (var serviceHandler in ServiceHandlersData)
                    {
                        // Detaching before attaching keeps exactly one subscription per handler
                        // object across refreshes.
                        serviceHandler.ServiceHandler.PropertyChanged -= this.ServiceHandlerPropertyChanged;
                        serviceHandler.ServiceHandler.PropertyChanged += this.ServiceHandlerPropertyChanged;
                    }

                    ////end of modification for supported refine Online with new StationNode framework

                    this.ServiceEntityType = securedServiceHandler.ServiceType;
                    this.IsProtected = securedServiceHandler.IsProtected;
                    if (this.ServiceHandlersData.Count > 1)
                    {
                        this.IsProtected = this.ServiceHandlersData.Any(x => x.IsProtected);
                        if (this.IsProtected)
                        {
                            this.EnforceSecurityHolder = true;
                        }
                    }

                    this.HideSecurityGroup = false;
                    isSecured = true;
                }
                else
                {
                    if (this.Model is ControllerBase)
                    {
                        this.UpdateSecurityFeature = true;
                        // The holder is assigned before the setter runs. Example: if the hook
                        // returns false, the setter sees holder and value equal and only raises a
                        // change.
                        this.EnforceSecurity = this.EnforceSecurityHolder = this.GetEngineSecurityValue(this.engine);
                        this.UpdateSecurityFeature = false;
                    }
                    else
                    {
                        this.HideSecurityGroup = true;
                        this.IsProtected = false;
                        this.EnforceSecurity = false;
                    }
                }
            }

            return isSecured;
        }

        protected override void CleanUpmanagedResources()
        {           
            // Handlers are detached before the base cleanup runs.
            this.ClearServiceHandlersData();            
            
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Detaches every handler, then empties the list; an empty list is left as is.
        /// </summary>
        private void ClearServiceHandlersData()
        {
            if (this.ServiceHandlersData.Any())
            {
                foreach (var serviceHandler in ServiceHandlersData)
                {
                    serviceHandler.ServiceHandler.PropertyChanged -= this.ServiceHandlerPropertyChanged;
                }
                this.ServiceHandlersData.Clear();
            }            
        }

        /// <summary>
        /// Only EnforceSecurity and IsProtected changes trigger a full, synchronous re-query,
        /// followed by a refresh notification.
        /// </summary>
        protected virtual void ServiceHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EnforceSecurity" || e.PropertyName == "IsProtected")
            {
                this.UpdateSecurityValues();
                this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
            }
        }

        protected override void HandleFault(Result commandResult)
        {
            // Shows the failure reason as an information box with the Topology icon key.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    commandResult.ReasonForFailure,
                    this.ErrorMessageCaption(),
                    "Topology",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            });
        }

        /// <summary>
        /// Method displays fault details, on failure of operation.
        /// </summary>
        /// <param name="commandResult">failure details</param>
        /// <param name="engineOperation">operation on engine</param>
        /// <param name="participantName">participantName</param>
        public void HandleDeployExecutionFault(Result commandResult, EngineOperation engineOperation, string participantName)
        {
            // Deployment-execution and signature-mismatch faults show an error; resource faults
            // show information; other faults show nothing. Busy is cleared in every case.
            if (commandResult.Fault is DeploymentExecutionFault)
            {
                this.ShowErrorMessage(commandResult, engineOperation, participantName);
            }

            if (commandResult.Fault is TargetSignatureMismatchExceptionFault)
            {
                this.ShowErrorMessage(commandResult, engineOperation, participantName);
            }

            if (commandResult.Fault is ResourceFault)
            {
                this.ShowInformationMessage(commandResult, engineOperation, participantName);
            }

            this.IsBusy = false;
        }

        private void ShowInformationMessage(Result commandResult, EngineOperation engineOperation, string participantName)
        {
            // Example caption: "Ctrl1: Start P1".
            var caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.Identifier, TopologyHelper.GetDisplayName(engineOperation), participantName);
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    commandResult.Fault.Message,
                    caption,
                    this.IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
            });
        }

        private void ShowErrorMessage(Result commandResult, EngineOperation engineOperation, string participantName)
        {
            // The heading states the operation failed; the detail is the fault message.
            var caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.Identifier, TopologyHelper.GetDisplayName(engineOperation), participantName);
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    this.Frame,
                    string.Format(CultureInfo.CurrentCulture, TextResources.ActionNotSucessful, TopologyHelper.GetDisplayName(engineOperation)),
                    commandResult.Fault.Message,
                    caption,
                    this.IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
            });
        }

        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            // Busy is cleared before the base handles completion.
            this.IsBusy = false;
            base.OnInnerCommandCompleted(commandResult);
        }

        public void CreatePhysicalConnection(UserCommand createPhysicalConnectionCommand)
        {
            CommandProcessing.CreatePhysicalConnectionHelper(this, this.Identifier, createPhysicalConnectionCommand);
        }

        /// <summary>
        /// Has an effect only while a refine-online container exists.
        /// </summary>
        public void SetGeometry(Func<string, Geometry> geoFunc)
        {
            if (this.refineOnlineViewModel != null)
            {
                this.refineOnlineViewModel.GetGeometryFunc = geoFunc;
            }
        }

        /// <summary>
        /// Example: container EntityIdentifier E1 on engine Ctrl1 gives "E1 : Topology 'Ctrl1'
        /// &lt;RefineOnline&gt; P1"; nothing happens without a container.
        /// </summary>
        protected virtual void UpdateTitleBartext()
        {
            if (this.refineOnlineViewModel == null)
            {
                return;
            }

            var refineOnlineText = string.Format(CultureInfo.CurrentUICulture, "{0} '{1}' {2}", "Topology", ((IIdentifiable)this.Model).Identifier, TopologyResources.RefineOnline);
            this.refineOnlineViewModel.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} {2}", this.refineOnlineViewModel.EntityIdentifier, refineOnlineText, this.refineOnlineViewModel.ParticipantName);
        }

        public RelayCommand<SelectionChangedEventArgs> SecurityEnforceSelectionChangeCommand
        {
            get
            {
                this.securityEnforceSelectionChangedCommand = this.securityEnforceSelectionChangedCommand ?? new RelayCommand<SelectionChangedEventArgs>(this.SecurityEnforceSelectionChanged);
                return this.securityEnforceSelectionChangedCommand;
            }
        }

        /// <summary>
        /// Sets or gets the EngineProtection Password-Protected Status
        /// </summary>
        public bool ProtectionStatus { get; set; }

        /// <summary>
        /// Handles a change of the enforce security selection
        /// </summary>
        /// <param name="args">SelectionChangedEventArgs</param>
        private void SecurityEnforceSelectionChanged(SelectionChangedEventArgs args)
        {
            // Ignores selections that add or remove nothing, such as the first binding, and
            // selections equal to the stored value.
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                var newValue = (bool)args.AddedItems[0];

                if (this.EnforceSecurityHolder == newValue)
                {
                    return;
                }

                // Turning enforcement off needs confirmation. A protected node goes through
                // ModifyPassword with clear and security update. Otherwise the gate opens briefly
                // to set the value, and a No answer re-raises the stored value.
                if (!newValue)
                {
                    if (ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, TextResources.ControllerEnforceSecurity, string.Format(CultureInfo.CurrentCulture, TextResources.EngineSecurityEnforceConfirmationTitle, this.Identifier), this.IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        if (this.IsProtected)
                        {
                            this.ModifyPassword(true, newValue, true);
                            return;
                        }

                        this.UpdateSecurityFeature = true;
                        this.EnforceSecurity = newValue;
                        this.UpdateSecurityFeature = false;
                        return;
                    }

                    this.UpdateSecurityFeature = false;
                    this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                }
                else
                {
                    // Turning enforcement on applies straight away through the gate.
                    this.UpdateSecurityFeature = true;
                    this.EnforceSecurity = newValue;
                    this.UpdateSecurityFeature = false;
                }
            }
        }

        public virtual bool ShowManagePasswordMultipleServicesSelectionDialog(Dictionary<ServiceHandler, bool> dictServiceHandlersProtectionStatus,
            bool clear,
            string participantName,
            Path iconPath,
            bool canUpdateSecurity = false)
        {
            // Base hook that always allows the password dialog.
            return true;
        }

        /// <summary>
        /// Method to set/change/reset the password and also Enforce security
        /// </summary>
        /// <param name="clear">clear the password</param>
        /// <param name="newValue">new enforce security value</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void ModifyPassword(bool clear, bool newValue, bool canUpdateSecurity = false)
        {
            // Marks the frame as having unsaved changes while the protection-status query runs;
            // completion and the early-clear path reset it.
            this.IsBusy = true;
            var frameViewModel = this.Frame.Content as FrameViewModel;

            if (frameViewModel != null)
            {
                frameViewModel.IsUnsavedChanges = true;
            }

            this.FetchingEngineProtectionStatus = true;

            // start of modification for supported refine Online with new StationNode framework
            var serviceHandlers = this.ServiceHandlersData.Select(s => s.ServiceHandler).ToList();
            // The status query is sent as a command and returns a map from handler to protected
            // flag.
            var query = new GetEngineProtectionStatus() { Target = serviceHandlers, Engine = this.Model as IEngine };

            // start of modification for supported refine Online with new StationNode framework
            var invocation = this.Frame.DomainObjectService.ExecuteCommand(query);
            var participantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.ServiceHandler) : string.Empty;

            invocation.ProceedWith(() =>
            {
                this.FetchingEngineProtectionStatus = false;
                var dictServiceHandlersProtectionStatus = ((ResultObject<Dictionary<ServiceHandler, bool>>)invocation.Result).Result;

                if (dictServiceHandlersProtectionStatus != null && dictServiceHandlersProtectionStatus.Any())
                {
                    // Any protected handler makes the status true; an empty or null map keeps the
                    // previous ProtectionStatus.
                    this.ProtectionStatus = dictServiceHandlersProtectionStatus.Values.Any(x => x);
                }

                Path iconPath = this is StationNodeViewModel
                    ? Application.Current.TryFindResource("IxStationNode") as Path
                    : Application.Current.TryFindResource("IxController") as Path;

                // Clearing with no password set and a security update requested needs no dialog;
                // enforce is applied directly with the gate open.
                if (clear && !this.ProtectionStatus && canUpdateSecurity)
                {
                    this.ManagePasswordResult = MessageBoxResult.OK;
                    this.UpdateSecurityFeature = true;
                    this.EnforceSecurity = newValue;
                    this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                    this.IsBusy = false;

                    if (frameViewModel != null)
                    {
                        frameViewModel.IsUnsavedChanges = false;
                    }
                }
                else if (clear && !this.ProtectionStatus && this.IsProtected)
                {
                    // Clearing is refused with an error when the server reports no password but
                    // the node is still marked protected.
                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                        this,
                        TopologyResources.ClearPasswordFailMessage,
                        string.Format(CultureInfo.CurrentCulture, TopologyResources.ConfirmationTitleFormat, this.engine.Identifier, TextResources.ClearPassword, participantName),
                        this.IconResourceKey,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error,
                        MessageBoxResult.OK);

                    this.IsBusy = false;
                }
                else if (this.ShowManagePasswordMultipleServicesSelectionDialog(dictServiceHandlersProtectionStatus, clear, participantName, iconPath, canUpdateSecurity))
                {
                    using (var viewModelMange = new ManagePasswordViewModel(this.Frame, this, clear, canUpdateSecurity, participantName))
                    {
                        var targetName = this.engine.Identifier;

                        // A targeted handler adds "[Handler]" to the title and uses that handler's
                        // status, or false when the map lacks it.
                        if (this.TargetServiceHandler != null)
                        {
                            viewModelMange.TargetServiceHandler = this.TargetServiceHandler;
                            targetName = string.Concat(targetName, " [", this.TargetServiceHandler.Identifier, "]");
                            this.ProtectionStatus = false;
                            var matchtar = dictServiceHandlersProtectionStatus.Keys.FirstOrDefault(x => x.Key == this.TargetServiceHandler.Key);

                            if (matchtar != null)
                            {
                                this.ProtectionStatus = dictServiceHandlersProtectionStatus[matchtar];
                            }
                        }

                        var managePasswordDialog = new SetModifyPassword
                        {
                            DataContext = viewModelMange,
                            Title = string.Format(CultureInfo.CurrentCulture, TopologyResources.ConfirmationTitleFormat, targetName, string.Format(CultureInfo.CurrentCulture, clear ? TextResources.ClearPassword : TextResources.ManagePassword), participantName),
                            IconPath = iconPath,
                            SecurityPassword = this.ProtectionStatus
                        };

                        this.ManagePasswordResult = ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, managePasswordDialog);
                    }
                }

                // A cancelled dialog closes the gate and re-raises, so the selector returns to the
                // stored value.
                if (this.ManagePasswordResult == MessageBoxResult.Cancel)
                {
                    this.UpdateSecurityFeature = false;
                    this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                }

                // end of modification for supported refine Online with new StationNode framework
            });
            // On fault, the status flag and gate are reset, the selection is refreshed, and the
            // fault is reported as a clear-password or manage-password operation.
            invocation.HandleFaults(
                (res) =>
                {
                    this.FetchingEngineProtectionStatus = false;
                    this.UpdateSecurityFeature = false;
                    this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                    this.HandleDeployExecutionFault(res, clear ? EngineOperation.ClearPassword : EngineOperation.ManagePassword, participantName);
                });

            invocation.OnInvocationCompleted(
              () =>
              {
                  // A concurrent-usage fault additionally clears busy. The unsaved-changes flag is
                  // cleared on every completion.
                  if (invocation.Result.Fault is ConcurrentUsageFault)
                  {
                      this.FetchingEngineProtectionStatus = false;
                      this.IsBusy = false;
                      this.UpdateSecurityFeature = false;
                      this.RaiseViewModelPropertyChanged<bool>(() => this.EnforceSecurity);
                  }

                  if (frameViewModel != null)
                  {
                      frameViewModel.IsUnsavedChanges = false;
                  }
              });
        }
       
        /// <summary>
        /// Forgot Password Page
        /// </summary>
        public void ForgotPasswordClicked()
        {
            var frameViewModel = this.Frame.Content as FrameViewModel;
            this.IsBusy = true;

            if (frameViewModel != null)
            {
                frameViewModel.IsUnsavedChanges = true;
            }

            // Requests a value from the server for the forgot-password dialog, passing the engine
            // and service type.
            var invocation = this.Frame.DomainObjectService.ExecuteCommand(new GetRandomNumber() { Engine = this.engine, ServiceEntityType = this.ServiceEntityType });
            invocation.OnInvocationCompleted(() =>
            {
                // A null result or a fault only clears busy and the unsaved flag; the fault itself
                // is shown by the HandleFaults handler below.
                if (invocation.Result == null || invocation.Result.Fault != null)
                {
                    this.IsBusy = false;

                    if (frameViewModel != null)
                    {
                        frameViewModel.IsUnsavedChanges = false;
                    }

                    return;
                }

                var result = ((ResultObject<string>)invocation.Result).Result;
                this.IsBusy = false;

                if (frameViewModel != null)
                {
                    frameViewModel.IsUnsavedChanges = false;
                }

                // The view model is disposed after the blocking dialog closes on the dispatcher.
                using (var forgotPasswordViewModel = new ForgotPasswordViewModel())
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var forgotPasswordDialog = new ForgotPassword
                        {
                            DataContext = forgotPasswordViewModel,
                            Title = string.Format(CultureInfo.CurrentCulture, TopologyResources.ForgotPassword, this.engine.Identifier),
                            IconPath = this is StationNodeViewModel ? Application.Current.TryFindResource("IxStationNode") as Path : Application.Current.TryFindResource("IxController") as Path
                        };

                        forgotPasswordViewModel.AuthenticationCodeValue = result;
                        ViewModelMessageServiceHelper.ShowDialogBlockingAll(forgotPasswordViewModel, forgotPasswordDialog);
                    });
                }
            });

            invocation.HandleFaults(
                (res) =>
                {
                    // Fault reporting names the first handler's participant when participant names
                    // are shown.
                    this.HandleDeployExecutionFault(res, EngineOperation.ForgotPassword, this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(this.ServiceHandlersData.FirstOrDefault()?.ServiceHandler) : string.Empty);
                });
        }
    }
}
