namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using CommonResources.Resources;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using FoundationEssentials.Queries;
    using FoundationUtils;
    using Systems;
    using Systems.Queries;
    using Topology;
    using Topology.Commands;
    using Topology.Queries;
    using Topology.Transient;
    using Utilities.MVVM;

    /// <summary>
    /// View-Model class for confirmation.
    /// </summary>
    public class ConfirmationViewModel : ViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// The operation being performed on the engine.
        /// </summary>
        public readonly EngineOperation Operation;

        /// <summary>
        /// Object of IDomainObjectService.
        /// </summary>
        private readonly IDomainObjectService domainObjectService;

        /// <summary>
        /// <see cref="WarningMessage"/>
        /// </summary>
        private string warningMessage;

        /// <summary>
        /// <see cref="IsBusy"/>
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Gets ViewModel of role property of an engine.
        /// </summary>
        private EngineDetailViewModel rolePropertyViewModel;

        /// <summary>
        /// Gets ViewModel of ip address property of an engine.
        /// </summary>
        private EngineDetailViewModel ipAddressPropertyViewModel;

        /// <summary>
        /// Gets ViewModel of status property of an engine.
        /// </summary>
        private EngineDetailViewModel statusPropertyViewModel;

        /// <summary>
        /// Gets value indicating safety signature is changed.
        /// </summary>
        private bool isSafeSignatureChanged;

        /// <summary>
        /// Gets or sets value indicating engine state.
        /// </summary>
        private string engineState;

        /// <summary>
        /// Gets or sets value indicating secondary engine state.
        /// </summary>
        private string secondaryEngineState;

        /// <summary>
        /// <see cref="AllowOperation"/>
        /// </summary>
        private bool allowOperation;

        /// <summary>
        /// <see cref="StopAndDeploy"/>
        /// </summary>
        private string stopAndDeploy;

        /// <summary>
        /// <see cref="ToolTipInformation"/>
        /// </summary>
        private string toolTipInformation;

        /// <summary>
        /// The reconnect tool tip information.
        /// </summary>
        private string reconnectToolTipInformation;

        /// <summary>
        /// <see cref="IsDeployment"/>
        /// </summary>
        private bool isDeployment;

        /// <summary>
        /// <see cref="IsUnitySelected"/>
        /// </summary>
        private bool isUnitySelected;

        /// <summary>
        /// <see cref="IsSupervisionSelected"/>
        /// </summary>
        private bool isSupervisionSelected;

        /// <summary>
        /// Collection containing all communication module.
        /// </summary>
        private readonly ObservableCollection<CommunicationModuleViewModel> communicationModules;

        /// <summary>
        /// Value containing communication module information.
        /// </summary>
        private List<CommunicationModuleInfo> hotStandbyCommunicationModuleInformation;

        /// <summary>
        /// <see cref="ShowSelectedProjectColumn"/>
        /// </summary>
        private bool showSelectedProjectColumn;

        /// <summary>
        ///  <see cref="StartEngineAfterDeploy"/>
        /// </summary>
        private bool? startEngineAfterDeploy = false;

        /// <summary>
        /// <see cref="IsBuildOutOfDateVisible"/>
        /// </summary>
        private bool isBuildOutOfDateVisible;

        /// <summary>
        /// <see cref="Close"/>
        /// </summary>
        private bool close;

        /// <summary>
        /// <see cref="IsMessageBusy"/>
        /// </summary>
        private bool isMessageBusy;

        /// <summary>
        /// The Last Deployed Project header.
        /// </summary>
        private string lastDeployedProjectHeader;

        /// <summary>
        /// The Last Deployed Project header role B.
        /// </summary>
        private string lastDeployedProjectHeaderRoleB;

        /// <summary>
        /// <see cref="AllowReconnect"/>
        /// </summary>
        private bool allowReconnect;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmationViewModel"/> class.
        /// </summary>
        /// <param name="confirmationConstructionPackage">
        /// The confirmation construction package.
        /// </param>
        /// <param name="executeOkCommand">
        /// The execute ok command.
        /// </param>
        /// <param name="iconResourceKey">
        /// The resource key name of the icon to be displayed
        /// </param>
        /// <param name="frame">The view frame that the view model is assigned to.</param>
        public ConfirmationViewModel(
            ConfirmationConstructionPackage confirmationConstructionPackage,
            Action<string, bool> executeOkCommand,
            string iconResourceKey,
            IViewFrame frame)
            : base(confirmationConstructionPackage.Engine, frame)
        {
            // Order matters here. Engine and CurrentDeployable are read by later steps, and
            // InitializeEngineDetails must run before CalculateSafetySignature, because IsBusy and
            // the later status updates touch the detail rows.
            this.ConfirmationConstructionPackage = confirmationConstructionPackage;
            this.Engine = confirmationConstructionPackage.Engine;
            this.CurrentDeployable = confirmationConstructionPackage.CurrentDeploymentTarget;
            // The dialog starts blocked by the busy overlay until engine status is loaded or no
            // address is found.
            this.IsMessageBusy = true;

            // An out-of-date build makes ShowWarningMessage true, even when there is no warning
            // text.
            if (this.CurrentDeployable.BuiltState == Executable.BuiltState.OutOfDate)
            {
                this.IsBuildOutOfDateVisible = true;
            }

            this.ExecuteOkAction = executeOkCommand;
            this.ShowLastDeployedColumn = true;
            this.domainObjectService = confirmationConstructionPackage.FrameSession.DomainObjectService;
            this.ToolTipInformation = TopologyHelper.GetDisplayName(this.Operation);
            this.Operation = confirmationConstructionPackage.EngineOperation;
            // Only controllers can be hot standby. Other engines leave both hot standby flags
            // false.
            var controller = this.Engine as ControllerBase;
            if (controller != null)
            {
                this.IsHotStandbyOperationMode = controller.ControllerExist == ControllerExist.PrimaryAndStandby;
                this.IsHotStandbyEngine = controller.IsHotStandBy;
            }

            // The label for starting the engine after deployment depends on whether the controller
            // runs in hot standby operation mode.
            this.StopAndDeploy = this.IsHotStandbyOperationMode ? Resources.TopologyTextResources.HotStandbyStartEngineAfterDeploymentLabel : Resources.TopologyTextResources.StartEngineAfterDeploymentLabel;
            this.AllowOperation = true;
            this.communicationModules = new ObservableCollection<CommunicationModuleViewModel>();
            this.ButtonClickCommand = new RelayCommand<RoutedEventArgs>(this.ButtonOkClickCommandHandler);
            this.ShowLastDeployedColumn = true;
            this.IconResourceKey = iconResourceKey;
            this.InitializeEngineDetails();
            this.CalculateSafetySignature();
        }

        /// <summary>
        /// Gets or sets Confirmation Construction Package.
        /// </summary>
        public ConfirmationConstructionPackage ConfirmationConstructionPackage { get; private set; }

        /// <summary>
        /// Gets or sets Engine.
        /// </summary>
        public IEngine Engine { get; set; }

        /// <summary>
        /// Gets or sets deployable.
        /// </summary>
        public IDeployable CurrentDeployable { get; set; }

        /// <summary>
        /// Gets or sets Project details.
        /// </summary>
        public ObservableCollection<DeployProjectDetailViewModel> ProjectDetails { get; private set; }

        /// <summary>
        /// Gets or sets Engine details.
        /// </summary>
        public ObservableCollection<EngineDetailViewModel> EngineDetails { get; private set; }

        /// <summary>
        /// Gets or sets ok button command.
        /// </summary>
        public RelayCommand<RoutedEventArgs> ButtonClickCommand { get; set; }

        /// <summary>
        /// Gets or sets the image which is shown in window.
        /// </summary>
        public string IconResourceKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show standby deploy info not applicable in hot standby controller.
        /// </summary>
        public bool ShowStandbyDeployInfoNotApplicable { get; set; }

        /// <summary>
        /// Gets or sets the value for PrimaryEngineRole.
        /// </summary>
        public string PrimaryEngineRole { get; set; }

        /// <summary>
        /// Gets or sets a value indicating engine state.
        /// </summary>
        public string EngineState
        {
            get
            {
                return this.engineState;
            }

            set
            {
                if (this.engineState != value)
                {
                    this.engineState = value;
                    // Mirrors the state into the status row's primary column. This requires
                    // InitializeEngineDetails to have run first.
                    this.statusPropertyViewModel.PrimaryValue = this.engineState;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating secondary engine state.
        /// </summary>
        public string SecondaryEngineState
        {
            get
            {
                return this.secondaryEngineState;
            }

            set
            {
                if (this.secondaryEngineState != value)
                {
                    this.secondaryEngineState = value;
                    // Mirrors the state into the status row's standby column.
                    this.statusPropertyViewModel.StandbyValue = this.secondaryEngineState;
                }
            }
        }

        /// <summary>
        /// Gets or sets value for selected address.
        /// </summary>
        public CommunicationModuleViewModel SelectedAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether operation is allowed or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowOperation
        {
            get
            {
                return this.allowOperation;
            }

            set
            {
                if (this.allowOperation != value)
                {
                    this.allowOperation = value;
                    this.RaiseViewModelPropertyChanged("AllowOperation");
                }
            }
        }

        /// <summary>
        /// Gets or sets the label value of check box.
        /// </summary>
        [RaisePropertyChanged]
        public string StopAndDeploy
        {
            get
            {
                return this.stopAndDeploy;
            }

            set
            {
                if (this.stopAndDeploy != value)
                {
                    this.stopAndDeploy = value;
                    this.RaiseViewModelPropertyChanged("StopAndDeploy");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [engine not reachable].
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                if (value != this.isBusy)
                {
                    this.isBusy = value;
                    // Busy and AllowOperation are linked: entering busy blocks the operation, and
                    // leaving busy allows it again.
                    this.AllowOperation = !value;
                    this.RaiseViewModelPropertyChanged(() => this.IsBusy);
                }
            }
        }

        /// <summary>
        /// Gets or sets tool tip information.
        /// </summary>
        [RaisePropertyChanged]
        public string ToolTipInformation
        {
            get
            {
                return this.toolTipInformation;
            }

            set
            {
                if (this.toolTipInformation != value)
                {
                    this.toolTipInformation = value;
                    this.RaiseViewModelPropertyChanged("ToolTipInformation");
                }
            }
        }

        /// <summary>
        /// Gets or sets the reconnect tool tip information.
        /// </summary>
        [RaisePropertyChanged]
        public string ReconnectToolTipInformation
        {
            get
            {
                return this.reconnectToolTipInformation;
            }

            set
            {
                if (this.reconnectToolTipInformation != value)
                {
                    this.reconnectToolTipInformation = value;
                    this.RaiseViewModelPropertyChanged("ReconnectToolTipInformation");
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the operation is to deploy build project or refine online.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsDeployment
        {
            get
            {
                return this.isDeployment;
            }

            set
            {
                if (this.isDeployment != value)
                {
                    this.isDeployment = value;
                    this.RaiseViewModelPropertyChanged("IsDeployment");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Unity project is selected in multi panels message box.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsUnitySelected
        {
            get
            {
                return this.isUnitySelected;
            }

            set
            {
                if (this.isUnitySelected != value)
                {
                    this.isUnitySelected = value;
                    this.RaiseViewModelPropertyChanged("IsUnitySelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Supervision operation is selected in multi panels message box.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSupervisionSelected
        {
            get
            {
                return this.isSupervisionSelected;
            }

            set
            {
                if (this.isSupervisionSelected != value)
                {
                    this.isSupervisionSelected = value;
                    this.RaiseViewModelPropertyChanged("IsSupervisionSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the warning message.
        /// </summary>
        public string WarningMessage
        {
            get
            {
                return this.warningMessage;
            }

            set
            {
                if (this.warningMessage != value)
                {
                    this.warningMessage = value;
                    this.RaiseViewModelPropertyChanged(() => this.WarningMessage);
                    // ShowWarningMessage depends on this text, so its change notification is
                    // raised as well.
                    this.RaiseViewModelPropertyChanged(() => this.ShowWarningMessage);
                }
            }
        }

        /// <summary>
        /// Gets or sets value for showing the double confirmation message.
        /// </summary>
        public string DoubleConfirmationMessage { get; set; }

        /// <summary>
        /// Gets a value indicating whether to show warning message.
        /// </summary>
        public bool ShowWarningMessage
        {
            // True when there is warning text or an out-of-date build.
            get { return !string.IsNullOrEmpty(this.warningMessage) || this.IsBuildOutOfDateVisible; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether target signature mismatch.
        /// </summary>
        public bool IsTargetSignatureMismatch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hot-standby engine already exist or not.
        /// </summary>
        public bool? HotStandbyPresence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show details of selected project.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowSelectedProjectColumn
        {
            get
            {
                return this.showSelectedProjectColumn;
            }

            set
            {
                if (this.showSelectedProjectColumn != value)
                {
                    this.showSelectedProjectColumn = value;
                    this.RaiseViewModelPropertyChanged("ShowSelectedProjectColumn");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to start engine after deploy or not.
        /// </summary>
        public virtual bool? StartEngineAfterDeploy
        {
            get
            {
                return this.startEngineAfterDeploy;
            }

            set
            {
                if (this.startEngineAfterDeploy != value)
                {
                    this.startEngineAfterDeploy = value;
                    this.RaiseViewModelPropertyChanged(() => this.StartEngineAfterDeploy);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the is build out of date.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsBuildOutOfDateVisible
        {
            get
            {
                return this.isBuildOutOfDateVisible;
            }

            set
            {
                if (this.isBuildOutOfDateVisible != value)
                {
                    this.isBuildOutOfDateVisible = value;
                    this.RaiseViewModelPropertyChanged("IsBuildOutOfDateVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is hot standby OperationMode.
        /// </summary>
        public bool IsHotStandbyOperationMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the engine is part of hot standby.
        /// </summary>
        public bool IsHotStandbyEngine { get; set; }

        /// <summary>
        /// Gets a value indicating whether the dialog is a hot standby dialog.
        /// </summary>
        public bool IsHotStandbyDialog
        {
            get
            {
                // Update Control Project never uses the hot standby dialog layout, even on a hot
                // standby engine.
                if (!this.IsHotStandbyEngine || this.Operation == EngineOperation.UpdateControlProject)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Update Control Project is performed with hot standby controller.
        /// </summary>
        public bool IsUpdateControlProjectWithHotStandby
        {
            get
            {
                if (this.IsHotStandbyEngine && this.Operation == EngineOperation.UpdateControlProject)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the action delegate to be executed on Ok button click.
        /// </summary>
        public Action<string, bool> ExecuteOkAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [close on ok].
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return this.close;
            }

            set
            {
                if (this.close != value)
                {
                    this.close = value;
                    this.RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view should be blocked by the busy message.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsMessageBusy
        {
            get
            {
                return this.isMessageBusy;
            }

            set
            {
                if (this.isMessageBusy != value)
                {
                    this.isMessageBusy = value;
                    this.RaiseViewModelPropertyChanged("IsMessageBusy");
                }
            }
        }

        /// <summary>
        /// Gets or sets the header which is shown for last deployed project.
        /// </summary>
        [RaisePropertyChanged]
        public string LastDeployedProjectHeader
        {
            get
            {
                return this.lastDeployedProjectHeader;
            }

            set
            {
                if (this.lastDeployedProjectHeader != value)
                {
                    this.lastDeployedProjectHeader = value;
                    this.RaiseViewModelPropertyChanged("LastDeployedProjectHeader");
                }
            }
        }

        /// <summary>
        /// Gets or sets the header which is shown for last deployed project Role B.
        /// </summary>
        [RaisePropertyChanged]
        public string LastDeployedProjectHeaderRoleB
        {
            get
            {
                return this.lastDeployedProjectHeaderRoleB;
            }

            set
            {
                if (this.lastDeployedProjectHeaderRoleB != value)
                {
                    this.lastDeployedProjectHeaderRoleB = value;
                    this.RaiseViewModelPropertyChanged("LastDeployedProjectHeaderRoleB");
                }
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether the safe signature is being calculated or not.
        /// </summary>
        public bool IsCalculatingSafeSignature { get; set; }

        /// <summary>
        /// Gets the checked command.
        /// </summary>
        public RelayCommand CheckedCommand
        {
            // Returns a new command instance on every read.
            get { return new RelayCommand(this.CheckedCommandHandler); }
        }

        /// <summary>
        /// Gets Dialog title.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}: {1} {2}",
                    this.Engine.Identifier,
                    Resources.TopologyTextResources.Confirm + " " + TopologyHelper.GetDisplayName(this.Operation),
                    this.ConfirmationConstructionPackage.ParticipantName);
            }
        }

        /// <summary>
        /// Gets or sets the reconnect command.
        /// </summary>
        public RelayCommand<RoutedEventArgs> ReconnectCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether reconnect button is allowed.
        /// </summary>
        [RaisePropertyChanged]
        public bool AllowReconnect
        {
            get
            {
                return this.allowReconnect;
            }

            set
            {
                if (this.allowReconnect != value)
                {
                    this.allowReconnect = value;
                    this.RaiseViewModelPropertyChanged("AllowReconnect");
                }
            }
        }

        /// <summary>
        /// View Model method for confirmation panel formatting.
        /// </summary>
        /// <param name="lastDeployablePrimary">
        /// Last Deployed in last deployment context.
        /// </param>
        /// <param name="lastDeployableStandby">
        /// Last Deployed in last deployment context.
        /// </param>
        /// <param name="confirmationConstructionPackage">
        /// The confirmation Construction Package.
        /// </param>
        public virtual void FillInformation(IDeployable lastDeployablePrimary, IDeployable lastDeployableStandby, ConfirmationConstructionPackage confirmationConstructionPackage)
        {
            ConfirmationPanelFormatter.FillInformation(this, lastDeployablePrimary, lastDeployableStandby, confirmationConstructionPackage);
        }

        /// <summary>
        /// Load the data into Confirmation dialog.
        /// </summary>
        public void LoadData()
        {
            // Order matters here. Modules must exist before the address row receives them and
            // before SetSelectedIpAddress searches them, and a selection must exist before the
            // status query reads SelectedAddress.
            this.ObtainCommunicationModules();
            this.ipAddressPropertyViewModel.SetCommunicationModules(this.communicationModules);
            this.ipAddressPropertyViewModel.ChangeInAddressCommand = new RelayCommand<SelectionChangedEventArgs>(this.ChangeInAddressCommandHandler);
            this.ReconnectCommand = new RelayCommand<RoutedEventArgs>(this.ReconnectCommandHandler);
            // If the system query fails, the system name is an empty string, and the project rows
            // then show empty system cells.
            string systemIdentifier = this.ObtainSystemName();
            this.SetSelectedIpAddress();
            this.ObtainAndProcessEngineStatus();
            this.SetProjectInformation(systemIdentifier);

            // Hot standby engines get separate role A and role B headers for the last deployed
            // columns. Other engines use a single header.
            if (this.IsHotStandbyEngine)
            {
                this.LastDeployedProjectHeader = Resources.TopologyTextResources.LastDeployedProjectRoleA;
                this.LastDeployedProjectHeaderRoleB = Resources.TopologyTextResources.LastDeployedProjectRoleB;
            }
            else
            {
                this.LastDeployedProjectHeader = Resources.TopologyTextResources.LastDeployedProjectHeader;
            }
        }

        /// <summary>
        /// Method to obtain the system name.
        /// </summary>
        /// <returns>System identifier as string.</returns>
        private string ObtainSystemName()
        {
            var systemInvocation = this.domainObjectService.ExecuteQuery(new GetSystemFromNamespace { Target = ((JaldeMex.ProcessExpert.Data.Entity)this.Engine).UId.System });
            if (!systemInvocation.Result.IsSuccess)
            {
                return string.Empty;
            }

            var systemResult = (ResultObject<PeSystem>)systemInvocation.Result;
            return systemResult.Result.Identifier;
        }

        /// <summary>
        /// Initializes engine details.
        /// </summary>
        private void InitializeEngineDetails()
        {
            this.EngineDetails = new ObservableCollection<EngineDetailViewModel>();

            if (this.IsHotStandbyEngine)
            {
                this.InitializeEngineDetailsForHotStandby();
            }
            else
            {
                this.InitializeEngineDetailsForStandalone();
            }
        }

        /// <summary>
        /// Initializes the engine details for hot standby.
        /// </summary>
        private void InitializeEngineDetailsForHotStandby()
        {
            this.rolePropertyViewModel = new EngineDetailViewModel { PropertyName = Resources.TopologyTextResources.EngineRoleHeader };
            this.EngineDetails.Add(this.rolePropertyViewModel);
            this.InitializeEngineDetailsForStandalone();
        }

        /// <summary>
        /// Initializes the engine details for standalone.
        /// </summary>
        private void InitializeEngineDetailsForStandalone()
        {
            this.statusPropertyViewModel = new EngineDetailViewModel { PropertyName = Resources.TopologyTextResources.EngineStatusHeader };
            this.EngineDetails.Add(this.statusPropertyViewModel);

            this.ipAddressPropertyViewModel = new EngineDetailViewModel { PropertyName = Resources.TopologyTextResources.EngineAddress };
            this.EngineDetails.Add(this.ipAddressPropertyViewModel);
        }

        /// <summary>
        /// Calculate safety signature.
        /// </summary>
        private void CalculateSafetySignature()
        {
            // The safety signature applies only to the None and ReDeploy operations, and only when
            // there is a last deployed project to compare against.
            if (this.Operation == EngineOperation.None || this.Operation == EngineOperation.ReDeploy)
            {
                if (this.ConfirmationConstructionPackage.DeploymentInfo != null && this.ConfirmationConstructionPackage.DeploymentInfo.LastDeployed != null)
                {
                    // Either a safety deployable or a safe engine is enough to start the
                    // calculation.
                    if (this.CurrentDeployable is ISafetyDeployable || this.Engine is ISafeEngine)
                    {
                        // IsBusy true also sets AllowOperation to false through its setter, so OK
                        // stays disabled until the completion callback below runs.
                        this.IsBusy = true;
                        this.IsCalculatingSafeSignature = true;
                        var command = new UpdateAndGetSafetySignature
                        {
                            Target = this.Engine,
                            Deployable = this.CurrentDeployable,
                            ReDeployLastProject = this.Operation == EngineOperation.ReDeploy,
                            SelectedServiceHandler = this.ConfirmationConstructionPackage.ServiceHandler.MappedServiceHandler
                        };

                        var invocation =
                            this.domainObjectService.ExecuteCommand(command);
                        // The changed flag is written on the dispatcher thread, because the
                        // continuation may run on a worker thread. The OK handler reads this flag
                        // to decide whether to show the extra warning.
                        invocation.ProceedWith(
                            res =>
                                Application.Current.Dispatcher.BeginInvoke(
                                    new Action(
                                        () =>
                                        {
                                            var signatureResult = res as SafeSignatureResult;
                                            this.isSafeSignatureChanged = signatureResult.IsSafeSignatureChanged;
                                        })));

                        invocation.OnInvocationCompleted(
                            () =>
                            {
                                // Clears the busy state for both success and failure, and the
                                // IsBusy setter re-enables the operation, unless no address is
                                // selected or the status query is still running. The failure
                                // branches below can disable it again.
                                this.IsCalculatingSafeSignature = false;
                                this.IsBusy = false;
                                if (this.SelectedAddress == null || !this.AllowReconnect)
                                {
                                    this.AllowOperation = false;
                                }

                                if (invocation.Result != null && !invocation.Result.IsSuccess)
                                {
                                    var signatureResult = (SafeSignatureResult)invocation.Result;
                                    // A concurrent usage fault closes the whole dialog instead of
                                    // only disabling the operation.
                                    if (invocation.Result.Fault is ConcurrentUsageFault)
                                    {
                                        this.Close = true;
                                        return;
                                    }

                                    // A failure where the signature calculation was skipped still
                                    // allows the operation. Any other failure blocks it and
                                    // reports the engine as not reachable.
                                    if (signatureResult.SkippedSignatureCalculation)
                                    {
                                        this.AllowOperation = this.SelectedAddress != null && this.AllowReconnect;
                                    }
                                    else
                                    {
                                        this.AllowOperation = false;
                                        this.ToolTipInformation = Resources.TopologyTextResources.EngineNotReachable;
                                    }
                                }
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Handler after the engine address is changed.
        /// </summary>
        /// <param name="e">Event Args.</param>
        protected virtual void ChangeInAddressCommandHandler(SelectionChangedEventArgs e)
        {
            this.SelectedAddress = this.ipAddressPropertyViewModel.SelectedAddress;

            // Only hot standby operation mode derives a standby address from the primary address.
            // In standalone mode the standby address keeps the not-applicable value set earlier.
            if (this.IsHotStandbyOperationMode)
            {
                var selectedCommModule = this.SelectedAddress;
                if (selectedCommModule != null)
                {
                    string standbyAddress = TopologyHelper.GetHotStandbyIP(selectedCommModule.Address);
                    this.ipAddressPropertyViewModel.StandbyValue = TopologyHelper.FormatIpAddress(selectedCommModule.CommunicationModuleName, standbyAddress);
                }
            }

            // Each address change triggers a new status query against the newly selected address.
            this.ObtainAndProcessEngineStatus();
        }

        /// <summary>
        /// Sets the selected IP address.
        /// </summary>
        private void SetSelectedIpAddress()
        {
            // Preselects the module whose address equals the last deployment's hardware address.
            // With no match, or no deployment info, nothing is selected and the user must choose.
            if (this.ConfirmationConstructionPackage.DeploymentInfo != null)
            {
                // The same module is assigned both to this view model and to the address row, so
                // both start in the same state.
                this.SelectedAddress = this.ipAddressPropertyViewModel.SelectedAddress = this.communicationModules.FirstOrDefault(communicationModule => communicationModule.Address == this.ConfirmationConstructionPackage.DeploymentInfo.HardwareAddress);

                if (this.IsHotStandbyOperationMode)
                {
                    var selectedCommModule = this.SelectedAddress;
                    if (selectedCommModule != null)
                    {
                        string standbyAddress = TopologyHelper.GetHotStandbyIP(selectedCommModule.Address);
                        this.ipAddressPropertyViewModel.StandbyValue = TopologyHelper.FormatIpAddress(selectedCommModule.CommunicationModuleName, standbyAddress);
                    }
                }
            }

            // Runs even when there is no deployment info, so a standalone engine always shows not
            // applicable for the standby address.
            if (!this.IsHotStandbyOperationMode)
            {
                this.ipAddressPropertyViewModel.StandbyValue = Resources.TopologyTextResources.NotApplicable;
            }

            if (this.ipAddressPropertyViewModel.SelectedAddress == null)
            {
                this.HandleAddressNotSelected();
            }
        }

        /// <summary>
        /// Obtains the communication modules.
        /// </summary>
        private void ObtainCommunicationModules()
        {
            var modules = new List<CommunicationModuleViewModel>();
            var commModuleInvocation = this.domainObjectService.ExecuteQuery(new GetCommunicationModulesFromBuiltProfile { Target = this.CurrentDeployable, ServiceMappedEngine = this.Engine });
            // A failed query or a missing list leaves the module list empty.
            var commModuleResult = commModuleInvocation.Result as ResultObject<List<CommunicationModuleInfo>>;
            this.hotStandbyCommunicationModuleInformation = commModuleResult != null && commModuleResult.IsSuccess && commModuleResult.Result != null ? commModuleResult.Result : new List<CommunicationModuleInfo>();

            foreach (var commModuleInfo in this.hotStandbyCommunicationModuleInformation)
            {
                var commModuleViewModel = new CommunicationModuleViewModel(commModuleInfo);

                // Below code is to add the pe service handler port to address if engine is being deployed to a PE service node. 
                if (this.Engine is StationNode && !string.IsNullOrWhiteSpace(this.ConfirmationConstructionPackage.StationNodeServiceHandlerPort))
                {
                    commModuleViewModel.Address = commModuleViewModel.Address + ":" + this.ConfirmationConstructionPackage.StationNodeServiceHandlerPort;
                }

                modules.Add(commModuleViewModel);
            }

            // Modules are added to the existing collection instead of replacing it, because the
            // address row was handed this same collection instance in LoadData.
            this.communicationModules.AddRange(modules);
        }

        /// <summary>
        /// Obtains the engine status.
        /// </summary>
        /// <param name="IsReconnectingDevice">Value indicating whether it is reconnect to device or not.</param>
        public void ObtainAndProcessEngineStatus(bool IsReconnectingDevice = false)
        {
            this.SetLoadingIndicator(true);
            this.AllowReconnect = false;
            this.ReconnectToolTipInformation = Resources.TopologyTextResources.FetchEngineStatus;

            // The busy overlay is turned on again only while a warning is visible.
            // LoadEngineDetails or HandleAddressNotSelected clears it.
            if (this.ShowWarningMessage)
            {
                this.IsMessageBusy = true;
            }

            // The status query is sent only when an address is selected, because it needs the
            // selected module's address as its hardware address. With no selection, the dialog
            // falls back to the same not-selected state that SetSelectedIpAddress uses.
            if (this.ipAddressPropertyViewModel.SelectedAddress != null)
            {
                // Blocks the operation and the address picker while the status query is running,
                // so the user cannot confirm or switch addresses against a stale status.
                // LoadEngineDetails enables the picker again when a successful result arrives.
                this.AllowOperation = false;
                this.ToolTipInformation = Resources.TopologyTextResources.FetchEngineStatus;
                this.ipAddressPropertyViewModel.EnableIpSelection = false;

                // The safety signature is recalculated only on reconnect, because the constructor
                // has already calculated it once when the dialog opened.
                if (IsReconnectingDevice)
                {
                    this.CalculateSafetySignature();
                }

                var query = new GetEngineStatus
                {
                    Target = this.ConfirmationConstructionPackage.ServiceHandler,
                    Engine = this.Engine,
                    HardwareAddress = this.SelectedAddress.Address
                };

                var commandResultInvocation = this.domainObjectService.ExecuteQuery(query);

                // LoadEngineDetails runs for a returned result, and ShowErrorMessage handles
                // faults. Both clear the loading state set above when the query fails.
                commandResultInvocation.ProceedWith(this.LoadEngineDetails);
                commandResultInvocation.HandleFaults(this.ShowErrorMessage);
            }
            else
            {
                this.HandleAddressNotSelected();
            }
        }

        /// <summary>
        /// Shows the generic error message if engine status could not be ontained.
        /// </summary>
        /// <param name="commandResult">Result of command execution.</param>
        private void ShowErrorMessage(Result commandResult)
        {
            this.HandleEngineStatusFailure();

            // Only resource faults are shown to the user. Other faults are not reported here.
            if (commandResult.Fault is ResourceFault)
            {
                string captionInfo = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}: {1} {2}",
                    this.Engine.Identifier,
                    Resources.TopologyTextResources.GetEngineStatus,
                    this.ConfirmationConstructionPackage.ParticipantName);

                // A synchronous Invoke puts the blocking message box on the UI thread, because
                // fault handlers may run on a worker thread.
                Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            this.Frame,
                            commandResult.Fault.Message,
                            captionInfo,
                            null,
                            MessageBoxButton.OK,
                            MessageBoxImage.Asterisk,
                            MessageBoxResult.OK,
                            null,
                            null,
                            false,
                            double.NaN,
                            double.NaN,
                            false)));
            }
        }

        /// <summary>
        /// Loads the engine details like, IP Address, Role and State.
        /// </summary>
        /// <param name="res">
        /// The result of the execution.
        /// </param>
        [SuppressMessage(
            "PESRules.PESStyleRules",
            "SE2003:MaxNestedLevel",
            Justification = "Reviewed. Suppression is OK here.")]
        private void LoadEngineDetails(Result res)
        {
            // Any result that is not a successful EngineInformation clears the loading state and
            // keeps the operation blocked.
            var engineInfoResult = res as ResultObject<EngineInformation>;
            if (engineInfoResult == null || !engineInfoResult.IsSuccess)
            {
                this.HandleEngineStatusFailure();
                return;
            }

            this.SetLoadingIndicator(false);
            // In hot standby operation mode, both the primary and standby rows show a status
            // combined with role and state. Otherwise the standby status is shown as not
            // applicable.
            if (this.IsHotStandbyOperationMode)
            {
                this.EngineState = TopologyHelper.GetHotStandbyEngineStatusDisplayName(engineInfoResult.Result.PrimaryEngineStatus, engineInfoResult.Result.PrimaryEngineRoleAndState);
                this.SecondaryEngineState = TopologyHelper.GetHotStandbyEngineStatusDisplayName(engineInfoResult.Result.StandbyEngineStatus, engineInfoResult.Result.StandbyEngineRoleAndState);
            }
            else
            {
                this.EngineState = TopologyHelper.GetEngineStatusDisplayName(engineInfoResult.Result.PrimaryEngineStatus);
                this.SecondaryEngineState = Resources.TopologyTextResources.NotApplicable;
                // A hot standby engine that is not in hot standby operation mode reports whether a
                // standby partner exists. Only a confirmed true value is recorded here, and a
                // false or unknown value leaves HotStandbyPresence unchanged.
                if (this.IsHotStandbyEngine)
                {
                    if (engineInfoResult.Result.HotStandbyExist.HasValue)
                    {
                        if (engineInfoResult.Result.HotStandbyExist.Value)
                        {
                            this.HotStandbyPresence = engineInfoResult.Result.HotStandbyExist;
                        }
                    }
                }
            }

            // The role row exists only for hot standby engines, because
            // InitializeEngineDetailsForHotStandby is the only place that creates it.
            if (this.rolePropertyViewModel != null)
            {
                if (engineInfoResult.Result.PrimaryEngineRoleAndState != null)
                {
                    this.rolePropertyViewModel.PrimaryValue = engineInfoResult.Result.PrimaryEngineRoleAndState.EngineRole;
                    this.PrimaryEngineRole = this.rolePropertyViewModel.PrimaryValue;
                    // A hot standby engine that is not in hot standby operation mode shows its
                    // status with role detail in the primary column only. If that status equals
                    // TextResources.NoConf, the role is set to not applicable and
                    // HotStandbyPresence is forced to false, so the OK handler does not close on
                    // it.
                    if (this.IsHotStandbyEngine && !this.IsHotStandbyOperationMode)
                    {
                        this.EngineState = TopologyHelper.GetHotStandbyEngineStatusDisplayName(engineInfoResult.Result.PrimaryEngineStatus, engineInfoResult.Result.PrimaryEngineRoleAndState);
                        if (this.EngineState == TextResources.NoConf)
                        {
                            this.rolePropertyViewModel.PrimaryValue = Resources.TopologyTextResources.NotApplicable;
                            this.PrimaryEngineRole = Resources.TopologyTextResources.NotApplicable;
                            this.HotStandbyPresence = false;
                        }

                        // Chained assignment: the standby role and SecondaryEngineState are both
                        // set to not applicable, and the setter also pushes that value to the
                        // status row's standby column.
                        this.rolePropertyViewModel.StandbyValue = this.SecondaryEngineState = Resources.TopologyTextResources.NotApplicable;
                    }
                    else
                    {
                        this.rolePropertyViewModel.StandbyValue = engineInfoResult.Result.StandbyEngineRoleAndState != null ? engineInfoResult.Result.StandbyEngineRoleAndState.EngineRole : TextResources.NotDetectedState;
                    }
                }
                else
                {
                    // When the engine reports no role and state, the primary role shows not
                    // detected. The standby role shows not detected only when a standby is
                    // expected, that is, in hot standby operation mode.
                    this.rolePropertyViewModel.PrimaryValue = TextResources.NotDetectedState;
                    this.rolePropertyViewModel.StandbyValue = this.IsHotStandbyOperationMode ? TextResources.NotDetectedState : Resources.TopologyTextResources.NotApplicable;
                }
            }

            // Enables the address picker again after a successful status result, pairing with the
            // disable in ObtainAndProcessEngineStatus.
            this.ipAddressPropertyViewModel.EnableIpSelection = true;

            // For the purpose of deployment target signature match scenario is applicable where execution service is passed in the construction package.
            if (this.ConfirmationConstructionPackage.ServiceHandler is IExecutionService)
            {
                this.CheckTargetSignatureMisMatch(engineInfoResult);
            }

            // Formatting runs after the status and the target signature check, so it sees the
            // final EngineState, IsTargetSignatureMismatch and HotStandbyPresence for this result.
            ConfirmationPanelFormatter.FormatConfirmationPanel(this.Operation, this);
            // Only after formatting does the busy overlay clear and reconnect become available
            // again.
            this.IsMessageBusy = false;
            this.AllowReconnect = true;
            this.ReconnectToolTipInformation = Resources.TopologyTextResources.ReconnectTooltip;
        }

        /// <summary>
        /// Clears the loading state after the engine status could not be obtained.
        /// </summary>
        private void HandleEngineStatusFailure()
        {
            this.SetLoadingIndicator(false);
            this.AllowOperation = false;
            this.ToolTipInformation = Resources.TopologyTextResources.EngineNotReachable;
            this.ipAddressPropertyViewModel.EnableIpSelection = true;
            this.IsMessageBusy = false;
            this.AllowReconnect = true;
            this.ReconnectToolTipInformation = Resources.TopologyTextResources.ReconnectTooltip;
        }

        /// <summary>
        /// Compares the deployment target signatures.
        /// </summary>
        /// <param name="result">Result object.</param>
        private void CheckTargetSignatureMisMatch(ResultObject<EngineInformation> result)
        {
            var deployment = this.ConfirmationConstructionPackage.ServiceHandler;
            if (deployment != null && deployment.DeploymentInfo != null)
            {
                // The signature is compared only against the first deployment info entry, and only
                // when the engine is reachable. A missing or empty list, or an unreachable engine,
                // leaves the previous IsTargetSignatureMismatch value as it was.
                if (deployment.DeploymentInfo.Any() && result.Result.PrimaryEngineStatus != EngineStatus.NotReachable)
                {
                    // An ordinal string comparison: a null signature on exactly one side counts as
                    // a mismatch, and null on both sides counts as a match.
                    this.IsTargetSignatureMismatch = !string.Equals(result.Result.TargetSignature, deployment.DeploymentInfo[0].TargetSignature);
                }
            }
        }

        /// <summary>
        /// Handles when IP address is not selected.
        /// </summary>
        private void HandleAddressNotSelected()
        {
            // Resets the dialog to a neutral state: the operation is blocked, the warning is
            // cleared, both statuses show not reachable, and both roles are left empty. The busy and
            // loading states are also cleared, so the user can pick an address.
            this.AllowOperation = false;
            this.ToolTipInformation = Resources.TopologyTextResources.SelectAddressHeader;
            this.WarningMessage = string.Empty;
            this.EngineState = TopologyHelper.GetEngineStatusDisplayName(EngineStatus.NotReachable);
            this.SecondaryEngineState = TopologyHelper.GetEngineStatusDisplayName(EngineStatus.NotReachable);
            this.ipAddressPropertyViewModel.StandbyValue = Resources.TopologyTextResources.NotApplicable;
            if (this.rolePropertyViewModel != null)
            {
                this.rolePropertyViewModel.PrimaryValue = string.Empty;
                this.rolePropertyViewModel.StandbyValue = string.Empty;
            }

            this.SetLoadingIndicator(false);
            // Reconnect stays disabled, because there is no address to reconnect to.
            this.AllowReconnect = false;
            this.ReconnectToolTipInformation = Resources.TopologyTextResources.SelectAddressHeader;
            this.ipAddressPropertyViewModel.EnableIpSelection = true;
            this.IsMessageBusy = false;
        }

        /// <summary>
        /// Gets or sets a value indicating the result of double confirmation message.
        /// </summary>
        public MessageBoxResult DoubleConfirmationMessageBoxResult { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show last deployed column.
        /// </summary>
        public bool ShowLastDeployedColumn { get; set; }

        /// <summary>
        /// Gets a value indicating whether to show last deployed column Role B.
        /// </summary>
        public bool ShowLastDeployedColumnRoleB
        {
            get
            {
                // The role B column appears only for hot standby engines, and only when the last
                // deployed column is shown.
                return this.ShowLastDeployedColumn && this.IsHotStandbyEngine;
            }
        }

        /// <summary>
        /// Handles the checked command.
        /// </summary>
        private void CheckedCommandHandler()
        {
            this.UpdateSelectedFiles();
        }

        /// <summary>
        /// Reconnect command handler.
        /// </summary>
        /// <param name="e">
        /// Indicates the event args.
        /// </param>
        private void ReconnectCommandHandler(RoutedEventArgs e)
        {
            this.ObtainAndProcessEngineStatus(true);
        }

        /// <summary>
        /// Handles the change in Ok button click command.
        /// </summary>
        /// <param name="e">
        /// RoutedEventArgs object.
        /// </param>
        private void ButtonOkClickCommandHandler(RoutedEventArgs e)
        {
            // Defaults to OK, so when the safety signature has not changed, the flow goes straight
            // to the normal confirmation.
            MessageBoxResult safeSignatureChangeResult = MessageBoxResult.OK;
            if (this.isSafeSignatureChanged)
            {
                safeSignatureChangeResult = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            this,
                            Resources.TopologyTextResources.SafeSignatureChangeMessage,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "{0}: {1} {2}",
                                this.Engine.Identifier,
                                Resources.TopologyTextResources.Confirm + " " + TopologyHelper.GetDisplayName(this.Operation),
                                this.ConfirmationConstructionPackage.ParticipantName),
                            this.IconResourceKey,
                            MessageBoxButton.OKCancel,
                            MessageBoxImage.Warning,
                            MessageBoxResult.Cancel,
                            false);
            }

            // Cancelling the safety signature warning closes the dialog without running the
            // operation.
            if (safeSignatureChangeResult == MessageBoxResult.OK)
            {
                // With no OK action, the dialog only collects a decision. Closing after OK in the
                // second confirmation signals acceptance through
                // DoubleConfirmationMessageBoxResult.
                if (this.ExecuteOkAction == null)
                {
                    // A confirmed existing hot standby partner closes the dialog before any
                    // confirmation or operation.
                    if (this.HotStandbyPresence.HasValue)
                    {
                        if (this.HotStandbyPresence.Value)
                        {
                            this.Close = true;
                            return;
                        }
                    }

                    // The second confirmation is shown only when the target signatures match. On a
                    // mismatch, the dialog closes without asking.
                    if (!this.IsTargetSignatureMismatch)
                    {
                        this.DoubleConfirmationMessageBoxResult = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            this,
                            this.DoubleConfirmationMessage,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "{0}: {1} {2}",
                                this.Engine.Identifier,
                                TextResources.Reconfirm + " " + TopologyHelper.GetDisplayName(this.Operation),
                                this.ConfirmationConstructionPackage.ParticipantName),
                            this.IconResourceKey,
                            MessageBoxButton.OKCancel,
                            MessageBoxImage.Warning,
                            MessageBoxResult.Cancel,
                            false);

                        if (this.DoubleConfirmationMessageBoxResult == MessageBoxResult.OK)
                        {
                            this.Close = true;
                        }
                    }
                    else
                    {
                            this.Close = true;
                    }
                }
                else
                {
                    // The same hot standby check applies when an OK action is supplied.
                    if (this.HotStandbyPresence.HasValue)
                    {
                        if (this.HotStandbyPresence.Value)
                        {
                            this.Close = true;
                            return;
                        }
                    }

                    // The action runs when the signatures match, and for deployments it runs even
                    // on a mismatch. A null StartEngineAfterDeploy counts as false.
                    if (!this.IsTargetSignatureMismatch || this.IsDeployment)
                    {
                        bool startEngineAfterDeploy = this.StartEngineAfterDeploy.HasValue ? this.StartEngineAfterDeploy.Value : false;
                        this.ExecuteOkAction(this.SelectedAddress.Address, startEngineAfterDeploy);
                    }
                    else
                    {
                        this.Close = true;
                    }
                }
            }
            else
            {
                this.Close = true;
            }
        }

        /// <summary>
        /// Sets the loading indicator.
        /// </summary>
        /// <param name="value">value indicating whether to show loading indicator or not.</param>
        private void SetLoadingIndicator(bool value)
        {
            // The status row always exists. The role row exists only for hot standby engines.
            this.statusPropertyViewModel.ObtainingEngineStatus = value;
            if (this.rolePropertyViewModel != null)
            {
                this.rolePropertyViewModel.ObtainingEngineStatus = value;
            }
        }

        /// <summary>
        /// Deploy configuration details of the Deployable to Project stereotype in Confirmation message box.
        /// </summary>
        /// <param name="systemIdentifier">
        /// System Identifier.
        /// </param>
        private void SetProjectInformation(string systemIdentifier)
        {
            // Standby columns show not applicable for a hot standby engine that is not in hot
            // standby operation mode.
            this.ShowStandbyDeployInfoNotApplicable = this.IsHotStandbyEngine && !this.IsHotStandbyOperationMode;
            this.ProjectDetails = new ObservableCollection<DeployProjectDetailViewModel>();

            IDeployable lastDeployabledPrimary = this.ConfirmationConstructionPackage.DeploymentInfo != null ? this.ConfirmationConstructionPackage.DeploymentInfo.LastDeployed : null;
            IDeployable selectedDeployable = this.CurrentDeployable;
            IDeployable lastDeployableStandby = this.ConfirmationConstructionPackage.StandbyDeploymentInfo != null ? this.ConfirmationConstructionPackage.StandbyDeploymentInfo.LastDeployed : null;

            // The project identifiers come back asynchronously, and the rows are filled on the
            // dispatcher because ProjectDetails is bound to the view.
            this.domainObjectService.ExecuteQuery(new GetProjectIdentifierForDeployable { CurrentDeployable = selectedDeployable, LastDeployablePrimary = lastDeployabledPrimary, LastDeployableStandby = lastDeployableStandby })
                .ProceedWith(
                    res => Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                var projectIdentifierResult = (ResultObject<ProjectIdentifiersOfDeployables>)res;
                                this.FillDeployableInfo(systemIdentifier, projectIdentifierResult.Result);
                            })));
        }

        /// <summary>
        /// Fill in the information of the Deployable in Project stereotype in Confirmation message box.
        /// </summary>
        /// <param name="systemIdentifier">
        /// System Identifier.
        /// </param>
        /// <param name="projectIdentifierResult">
        /// Project identifiers of the current and last deployed deployables.
        /// </param>
        public virtual void FillDeployableInfo(string systemIdentifier, ProjectIdentifiersOfDeployables projectIdentifierResult)
        {
            IDeployable lastDeployabledPrimary = this.ConfirmationConstructionPackage.DeploymentInfo != null ? this.ConfirmationConstructionPackage.DeploymentInfo.LastDeployed : null;
            IDeployable lastDeployableStandby = this.ConfirmationConstructionPackage.StandbyDeploymentInfo != null ? this.ConfirmationConstructionPackage.StandbyDeploymentInfo.LastDeployed : null;

            // Each row is one of the executable, controller, system or project rows. A last
            // deployed cell is empty when the matching deployment info or last deployed project is
            // missing.
            this.ProjectDetails.Add(new DeployProjectDetailViewModel(this.ShowStandbyDeployInfoNotApplicable, Resources.TopologyTextResources.ExecutableTitle, this.CurrentDeployable.Identifier, lastDeployabledPrimary != null ? lastDeployabledPrimary.Identifier : string.Empty, lastDeployableStandby != null ? lastDeployableStandby.Identifier : string.Empty));
            // The controller column repeats this engine's identifier wherever that side has
            // deployment info.
            this.ProjectDetails.Add(new DeployProjectDetailViewModel(this.ShowStandbyDeployInfoNotApplicable, Resources.TopologyTextResources.ControllerTitle, this.Engine.Identifier, this.ConfirmationConstructionPackage.DeploymentInfo != null ? this.Engine.Identifier : string.Empty, this.ConfirmationConstructionPackage.StandbyDeploymentInfo != null ? this.Engine.Identifier : string.Empty));
            this.ProjectDetails.Add(new DeployProjectDetailViewModel(this.ShowStandbyDeployInfoNotApplicable, Resources.TopologyTextResources.SystemTitle, systemIdentifier, lastDeployabledPrimary != null ? systemIdentifier : string.Empty, this.ConfirmationConstructionPackage.StandbyDeploymentInfo != null ? systemIdentifier : string.Empty));
            this.ProjectDetails.Add(new DeployProjectDetailViewModel(this.ShowStandbyDeployInfoNotApplicable, Resources.TopologyTextResources.ProjectTitle, projectIdentifierResult.CurrentDeployableIdentifier, lastDeployabledPrimary != null ? projectIdentifierResult.LastDeployablePrimaryIdentifier : string.Empty, lastDeployableStandby != null ? projectIdentifierResult.LastDeployableStandbyIdentifier : string.Empty));

            // Runs after the rows are filled, so the formatter sees the complete ProjectDetails.
            ConfirmationPanelFormatter.FillInformation(this, lastDeployabledPrimary, lastDeployableStandby, this.ConfirmationConstructionPackage);
        }

        /// <summary>
        /// Update the selected files before calculation Safety signature.
        /// </summary>
        public virtual void UpdateSelectedFiles()
        {
        }

        /// <summary>
        /// Retrive the double confirmation message.
        /// </summary>
        /// <param name="operation"> Selected operation.</param>
        /// <returns>Double confirmation message for startup and safe project.</returns>
        public virtual string RetrieveDoubleConfirmationMessage(EngineOperation operation)
        {
            return string.Empty;
        }

        /// <summary>
        /// ViewModel method for confirmation formatting. Message varies depending upon the deployment context input.
        /// </summary>
        /// <param name="stateOfEngine">State of the Engine.</param>
        /// <param name="operation">Operation being performed.</param>
        public virtual void HandleFormatting(string stateOfEngine, EngineOperation operation)
        {
        }

        /// <summary>
        /// Checks the status of the engine and displays corresponding tool tips.
        /// </summary>
        /// <param name="errorMessage">
        /// The received error mesage.
        /// </param>        
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "Reviewed. Suppression is OK here.")]
        public void ValidateEngineStatus(string errorMessage = "")
        {
            // Delegates to the status row, which only exists after InitializeEngineDetails has
            // run.
            if (this.statusPropertyViewModel != null)
            {
                this.statusPropertyViewModel.ValidateEngineStatus(errorMessage);
            }
        }

        /// <summary>
        /// Gets the help context for Engine details.
        /// </summary>
        /// <param name="item">Selected item.</param>
        /// <param name="invokeContext">Invoke context.</param>
        /// <returns>Help context.</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpContext = null;
            string operationTitle = TopologyHelper.GetDisplayName(this.Operation);

            // These lookups match the operation's display text, so changing a display name changes
            // which help topic opens. Unmatched operations return null.
            if (operationTitle.Equals("Refine Online"))
            {
                helpContext = new HelpContext("TE.ControllerConfirmRefineOnlineDialog");
            }
            else if (operationTitle.Equals("Deploy Built Project"))
            {
                // A controller engine gets the controller topic. Otherwise a "(Control)"
                // participant gets the simulator topic, and any other participant gets the
                // supervision topic.
                helpContext = string.Equals(this.ConfirmationConstructionPackage.ParticipantName, "(Control)") || (this.Engine is ControllerBase) ? (this.Engine is ControllerBase ? new HelpContext("TE.ControllerDeployBuildProjectDialog") : new HelpContext("TE.SimulatorDeployBuildProjectDialog")) : new HelpContext("TE.SupervisionDeployDialog");
            }
            else if (operationTitle.Equals("Deploy Changes / Undo Online Changes"))
            {
                helpContext = new HelpContext("TE.StationNodeConfirmDialogDeployChanges");
            }
            else if (operationTitle.Equals("Re-Deploy Last Project"))
            {
                helpContext = new HelpContext("TE.StationNodeConfirmDialogRedeploy");
            }
            else if (operationTitle.Equals("Start"))
            {
                helpContext = new HelpContext("TE.StationNodeStartDialog");
            }
            else if (operationTitle.Equals("Stop"))
            {
                helpContext = new HelpContext("TE.StationNodeStopDialog");
            }
            else if (operationTitle.Equals(Resources.TopologyTextResources.Synchronize))
            {
                helpContext = new HelpContext("TE.ConfirmSyscDialog");
            }
            else if (operationTitle.Equals(Resources.TopologyTextResources.UpdateControlProject))
            {
                helpContext = new HelpContext("TE.UpdateControlProjectDialog");
            }
            else if (operationTitle.Equals("Deploy Changes"))
            {
                helpContext = new HelpContext("TE.SupervisionDeployChangesDialog");
            }

            return helpContext;
        }

        /// <summary>
        /// Check if contextual help is appilcable.
        /// </summary>
        /// <param name="item">Selected item.</param>
        /// <param name="invokeContext">Invoke context.</param>
        /// <returns>True or false.</returns>
        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public virtual string GetEngineIdentifierToShow(string entityIdentifier)
        {
            return entityIdentifier;
        }
    }
}
