namespace JaldeMex.ProcessExpert.ToolSlotManager
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using Branding;
    using Constraint;
    using FoundationEssentials;
    using FoundationEssentials.ClientNotification;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Resources;
    using FoundationEssentials.Services;
    using FoundationServices;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using VmEssentials;
    using VmEssentials.Commands;
    using VmEssentials.Exceptions;
    using VmEssentials.Info;
    using VmEssentials.Services;

    /// <summary>
    /// Tool slot are the entity that is available.
    /// <para>Creation of Tool Slot is deferred when the license is loaded.</para>
    /// </summary>
    public class ToolSlot : Resource, IResourceSpecificData
    {
        #region Private fields

        /// <summary>
        /// The current context
        /// </summary>
        private ISvcExecutionContext currentContext;

        /// <summary>
        /// The lock execute
        /// </summary>
        private readonly object lockExecute;

        /// <summary>
        /// The tool loading
        /// </summary>
        private static bool toolLoading;

        /// <summary>
        /// The tool creator.
        /// </summary>
        private string toolCreator;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// This may not be called.
        /// </summary>
        public ToolSlot()
        {
            // Slots are only built with their host, vm and tool data, so the parameterless form
            // exists just to fail when it is called.
            throw new NotSupportedException("Toolslot are limited resources");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolSlot"/> class.
        /// </summary>
        /// <param name="toolCreator">The tool creator.</param>
        /// <param name="toolInfo">The tool info.</param>
        /// <param name="index">The id/index of the host agent vm in the machine.</param>
        /// <param name="hostAgentInfo">The host agent info.</param>
        /// <param name="vmInfo">The vm info.</param>
        /// <param name="vmIndex">The vm index.</param>
        /// <param name="clientSessionTerminalId"> The client session terminal Id.</param>
        public ToolSlot(string toolCreator, ToolInfo toolInfo, int index, HostAgentInfo hostAgentInfo, VmInfo vmInfo, int vmIndex, int clientSessionTerminalId)
        {
            ToolInfo = toolInfo;
            Index = index;
            VmInfo = vmInfo;
            VmIndex = vmIndex;
            HostAgentInfo = hostAgentInfo;
            RaiseExceptionOnError = true;
            lockExecute = new object();
            // This runs before TerminalSessionId and toolCreator are set, so it must not read
            // Identity or anything derived from it.
            ResetToolSlotSpecificInfo();
            TerminalSessionId = clientSessionTerminalId;
            // toolLoading is static and shared by every slot, so each new slot clears a loading
            // flag that another slot may have set during its Use.
            toolLoading = false;
            this.toolCreator = toolCreator;
        }

        private void ResetToolSlotSpecificInfo()
        {
            ResourcePriority = ResourcePriority.Normal;
            LastUsedDateTime = DateTime.MinValue;
            EntityIdentifier = string.Empty;
            EntityStage = EntityStage.None;
        }

        #endregion Constructor

        /// <summary>
        /// This function is used to set the StoppedByUser flag.If this flag is set then attempts to exit from the Participant
        /// will be ignored.
        /// </summary>
        /// <param name="value">Boolean value of the flag.</param>
        public void SetStoppedByUser(bool value)
        {
            StoppedByUser = value;
        }

        /// <summary>
        /// Stops the tool connector.
        /// </summary>
        public void StopConnector()
        {
            if (ToolConnector != null)
            {
                ToolConnector.StopConnector();
            }
        }

        #region Properties

        /// <summary>
        /// Identity for this resource (unique)
        /// </summary>
        /// <returns></returns>
        public override string Identity
        {
            get
            {
                // Identity depends on creator, machine, tool, index and terminal session. It is
                // the key used to look up the connector, so any change to these parts detaches the
                // slot from its connector.
                return Constants.ToolIdentity(toolCreator, HostAgentInfo.MachineName, ToolInfo.ToString(), Index, TerminalSessionId);
            }
        }

        /// <summary>
        /// Get the tool slot identity as epeasp.exe
        /// </summary>
        public string IdentityEPEASP
        {
            get
            {
                return Constants.ToolIdentityEPEASP(toolCreator, HostAgentInfo.MachineName, ToolInfo.ToString(), Index, TerminalSessionId);
            }
        }

        /// <summary>
        /// Determines whether measured resource can be used by different plan at the same time.
        /// </summary>
        /// <value>
        /// <c>true</c> if measured resource can be used by different plan at the same time; otherwise, <c>false</c>.
        /// </value>
        public override bool Unlimited
        {
            get { return false; }
        }

        public string VmIdentity
        {
            get
            {
                return Constants.VmIdentity(HostAgentInfo.MachineName, TerminalSessionId);
            }
        }

        internal IToolConnector ToolConnector
        {
            get
            {
                // The connector is fetched again on every read, and each read also sets
                // IsSingleInstance. Code that reads ToolConnector twice can see two different
                // results.
                IToolConnector connector = Extension.Instance.Get(Identity);
                if (connector != null)
                {
                    IsSingleInstance = connector.PreparationCheckRequired();
                }
                return connector;
            }
        }

        public IHostAgent HostAgent
        {
            get
            {
                return Extension.Instance.GetHostAgent(HostAgentInfo);
            }
        }

        /// <summary>
        /// Gets or sets the resource priority in the current context.
        /// </summary>
        /// <value>
        /// The priority.
        /// Default is Normal.
        /// </value>
        public ResourcePriority ResourcePriority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [stopped by user].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [stopped by user]; otherwise, <c>false</c>.
        /// </value>
        public bool StoppedByUser { get; set; }

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the last used date time.
        /// </summary>
        /// <value>
        /// The last used date time.
        /// </value>
        public DateTime LastUsedDateTime { get; set; }

        /// <summary>
        /// Gets the tool info.
        /// </summary>
        /// <value>The tool info.</value>
        public ToolInfo ToolInfo { get; private set; }

        /// <summary>
        /// Gets the id/index of the host agent vm in the machine.
        /// </summary>
        /// <value>The id.</value>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the host agent info.
        /// </summary>
        /// <value>
        /// The host agent info.
        /// </value>
        public HostAgentInfo HostAgentInfo { get; private set; }

        /// <summary>
        /// Gets the vm info.
        /// </summary>
        /// <value>
        /// The vm info.
        /// </value>
        public VmInfo VmInfo { get; private set; }

        /// <summary>
        /// Gets the vm index.
        /// </summary>
        /// <value>
        /// The vm index.
        /// </value>
        public int VmIndex { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether to raise exception if Execute is not a success.
        /// </summary>
        /// <value>
        ///   <c>true</c> to raise an exception; otherwise, <c>false</c>.
        /// </value>
        public bool RaiseExceptionOnError { get; set; }

        /// <summary>
        /// Gets the client using ToolSlot.
        /// </summary>
        /// <value>
        /// The client.
        /// </value>
        public string ClientUsing { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this slot is selected to be launched with UI or without UI
        /// </summary>
        public bool WithUserInterface { get; internal set; }

        /// <summary>
        /// Gets the client session terminal Id.
        /// </summary>
        /// <value>
        /// The client session terminal identifier.
        /// </value>
        public int TerminalSessionId { get; private set; }

        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets the default display info.
        /// </summary>
        /// <value>The default display info.</value>
        public DisplayInfo DefaultDisplay
        {
            get { return HostAgent.GetDisplayInfo(VmIndex, Index); }
        }

        /// <summary>
        /// Gets or sets the Last callerScope.
        /// </summary>
        /// <value>
        /// The Last callerScope.
        /// </value>
        public string LastCallerScope { get; set; }

        /// <summary>
        /// Gets the current display info.
        /// </summary>
        /// <value>The current display info.</value>
        public DisplayInfoMessage CurrentDisplay
        {
            get
            {
                // This is done in server but not notified for the host agent event so we not going on the host agent callback.
                DisplayInfo displayInfo = ToolConnector.DisplayInfo().PostProcess(null);
                IntPtr participantWindowHandle = IntPtr.Zero;
                var participantProcessId = ToolConnector.ParticipantProcessId();
                participantWindowHandle = ToolConnector.GetParticipantWindowHandle();
                return new DisplayInfoMessage() { Identity = Identity, DisplayInfo = displayInfo, ParticipantProcessHandle = participantWindowHandle, ParticipantProcessId = participantProcessId };
            }
        }

        /// <summary>
        /// Gets connector
        /// </summary>
        public bool Released
        {
            get
            {
                return ToolConnector == null;
            }
        }

        /// <summary>
        /// Get or set Unique GUID associated to the Participant.
        /// </summary>
        public string EntityIdentifier { get; set; }

        /// <summary>
        /// Get or set Stage of the associated entity.
        /// </summary>
        public EntityStage EntityStage { get; set; }

        #endregion Properties

        /// <summary>
        /// Checks whether the slot is hosted on the given computer.
        /// </summary>
        /// <param name="computerName">Name of the computer.</param>
        /// <returns>true if the host agent machine name matches.</returns>
        internal bool SameComputer(string computerName)
        {
            return HostAgentInfo.MachineName.Equals(computerName, StringComparison.Ordinal);
        }

        #region IServiceActions Membres

        /// <summary>
        /// Uses the specified resource.
        /// </summary>
        /// <param name="constraints">The constraints.</param>
        public override void Use(List<IConstraint> constraints)
        {
            IToolConnector tool = ToolConnector;
            IHostAgent hostAgent = HostAgent;
            if (tool != null)
            {
                string prepErrorMessage = tool.GetPrepStageStatus();
                if (!string.IsNullOrEmpty(prepErrorMessage))
                {
                    // This keeps only the text before the first " session" in Identity, so the
                    // client message names the slot without its session part.
                    var slotNameNewMessage = Identity.Split(new string[] { " session" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                    string messageToClient = string.Format(CultureInfo.InvariantCulture, "Failed to start {0} : {1}", slotNameNewMessage, prepErrorMessage);
                    hostAgent?.NotifyClient(messageToClient);
                    throw new InvalidOperationException(messageToClient);
                }
                else if (tool.PreparationCheckRequired())
                {
                    // Fix by Gklocwork to avoid the infinite loop in toolslot creation
                    if (toolLoading)
                    {
                        throw new ResourceExecuteException("A request for Supervision Participant by another user is under process. Please try again later.");
                    }
                    else if (!Extension.Instance.CanUseTool(tool, HostAgentInfo.MachineName))
                    {
                        // Fix by Gklocwork to avoid the infinite loop in toolslot creation
                        throw new ResourceExecuteException("An instance of Supervision Software is already running in another remote desktop session. Please wait for this instance to be closed and retry.");
                    }
                    // The flag is cleared in the finally block, so a failing release request does
                    // not leave all later preparations blocked.
                    toolLoading = true;
                    try
                    {
                        if (Extension.Instance.RequestRelease(tool, HostAgentInfo.MachineName))
                        {
                            // After a release has been requested, this waits a fixed 10 seconds so
                            // the other instance can shut down before CanExecute checks again.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        toolLoading = false;
                    }
                    // CanExecute returns an empty message on success. Any other text is a reason
                    // for refusal and is raised as an exception.
                    string message = tool.CanExecute(true);
                    if (!string.IsNullOrEmpty(message))
                    {
                        throw new ResourceExecuteException(message);
                    }
                    else
                    {
                        tool.PrepareAfterCanExecute();
                        StoppedByUser = false;
                    }
                }
            }
            // The base Use runs before the host agent null check, so the base state has already
            // changed when that check throws.
            base.Use(constraints);
            if (hostAgent == null)
            {
                // No host agent is there to give a failure reason, so the message names only the Vm.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot get HostAgent from {0}", VmIdentity));
            }
            bool uiNeeded = constraints.Any(x =>
            {
                var uiConstraint = x as UiConstraint;
                return uiConstraint != null && uiConstraint.UiNeeded;
            });
            bool returnValue = true;
            // The certificate is only checked when some UiConstraint asks for UI. If it is
            // missing, the client is told and the VM start is skipped through the throw below.
            if (uiNeeded && !hostAgent.CheckHostEntityCertificate())
            {
                returnValue = false;
                hostAgent.OnEntityCertificateNotFound(VmIndex);
            }

            // Wrapped in try catch block to catch .net Exception and discarded.
            // 'Unhandled Exception error on the client side' due to the hostAgent.StartVm(VmIndex); method.
            try
            {
                // Start the Vm when use the toolslot because there can be case when the cpu is high and verycpu is starting
                if (!returnValue || !hostAgent.StartVm(VmIndex))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Failed to start {0} : {1}", VmIdentity, HostAgent.LastFailedReason(VmIndex)));
                }
            }
            catch (CommunicationException)
            {
                throw new ServerException(string.Format(CultureInfo.InvariantCulture, "Unable to perform the action in the Participant. Please contact JaldeMex support."));
            }

             if (!BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.PcDavCa.ToString()))
             {
                 PlatformServiceHub.Instance.Logger.Log(NLog.LogLevel.Info, "Use the toolslot: {0}", Identity);
             }
             UpdateLastUsedTime();
        }

        /// <summary>
        /// Keeps the resource idle even after release.
        /// </summary>
        public void KeepIdle()
        {
            //// We don't release the participant if it used by slot manager and open dialog box.
            if (State == ResourceState.InUse)
            {
                // Calculate the new Unique Id to be associated with Participant
                UniqueId = Guid.NewGuid();
                State = ResourceState.Idle;
            }
        }

        /// <summary>
        /// Release this resource.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch anything")]
        public override void Release()
        {
            bool baseRelease = false;
            try
            {
                // Handlers are cleared first, so events raised during the release no longer reach
                // the previous client.
                eventHandlers.Clear();
                var hostAgent = HostAgent;

                // if host agent is null, the service can not be released.
                if (hostAgent == null)
                {
                    // When the host agent is unreachable, the slot is removed from the registries
                    // instead of being released. baseRelease then stops base.Release from running.
                    Extension.Instance.UnregisterHostAgent(HostAgentInfo);
                    Extension.Instance.Unregister(Identity);
                    PlatformServiceHub.Instance.ResourceManager.Remove(Identity);
                    baseRelease = true;
                }
                else
                {
                    var tool = ToolConnector;
                    // The connector release only runs for a live slot whose preparation stage
                    // reports no error. In every other case base.Release is skipped.
                    if (tool != null && State != ResourceState.Released && string.IsNullOrEmpty(tool.GetPrepStageStatus()))
                    {
                        // Need to add an extra command to wait untill the command is being completed, if the cPU is already high.
                        Extension.Instance.Execute(Identity, tool.Release, () => hostAgent.IsVmUnderHighCpu(VmIndex), () => true);
                    }
                    else
                    {
                        baseRelease = true;
                    }
                }
                ResetToolSlotSpecificInfo();
            }
            catch (Exception ex)
            {
                PlatformServiceHub.Instance.Logger.LogException(NLog.LogLevel.Error, "Error while release tool", ex);
            }

            if (!baseRelease)
            {
                base.Release();
                if (!BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.PcDavCa.ToString()))
                {
                    PlatformServiceHub.Instance.Logger.Log(NLog.LogLevel.Info, "Release the toolslot: {0}", Identity);
                }
            }
            // A slot whose preparation failed is forced to Released, even when the base release
            // was skipped.
            if (State != ResourceState.Released && ToolConnector != null)
            {
                var message = ToolConnector.GetPrepStageStatus();
                if (!string.IsNullOrEmpty(message))
                {
                    State = ResourceState.Released;
                }
            }
        }

        #endregion IServiceActions Membres

        /// <summary>
        /// Check to see of the slot is still usable.
        /// </summary>
        /// <param name="client">name of the client that wants to use the slot.</param>
        /// <returns>true if usable.</returns>
        /// <remarks>
        /// In case of PCDAV, there can be different clients requesting a Participant, with these checks
        /// the last called client will be given exclusive access to the Toolslot tant.
        /// </remarks>
        public bool UsableByClient(string client)
        {
            var otherTools = from t in PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>()
                             where t.VmIdentity.Equals(VmIdentity, StringComparison.Ordinal)
                             select t;

            var usable = true;

            foreach (var tool in otherTools)
            {
                // Another slot on the same VM blocks this client only when it is InUse and owned
                // by a different, non-empty client. Unowned slots and this client's own slots
                // never block.
                if (!string.IsNullOrEmpty(tool.ClientUsing) &&
                    !client.Equals(tool.ClientUsing, StringComparison.Ordinal) &&
                    tool.State == ResourceState.InUse)
                {
                    usable = false;
                    break;
                }
            }
            return usable;
        }

        /// <summary>
        /// Checks if this instance is still alive.
        /// </summary>
        /// <returns>true if it is, otherwise false.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        public override bool Alive()
        {
            var result = false;
            try
            {
                HostAgent.GetVmStatus(VmIndex);
                result = true;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// On request for <c>ToolSlot</c> the Server performs a Check for if the currently running <c>ToolSlot</c>s for the same <c>ToolInfo</c> and machine are:
        /// 1) Running with Ui request for the <c>ToolSlot</c>
        /// or 
        /// 2) Running with Ui not request for the <c>ToolSlot</c>
        /// If any one of the above conditions satisfies we clear the request to server. This is indicated by returning the result as true.
        /// </summary>
        /// <param name="clientMachine">Valid non-null Client Machine.</param>
        /// <param name="withUi">A value indicating whether UI is requested for the participant.</param>
        /// <returns>'true' if the clear request is successful, else returns 'false'</returns>
        public bool CheckForSlotUsagewithUiConstraint(string clientMachine, bool withUi)
        {
            bool returnResult = false;

            var tools = from t in PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>()
                        where t.ToolInfo.ToolId == ToolInfo.ToolId
                        where t.HostAgentInfo.MachineName.Equals(clientMachine, StringComparison.OrdinalIgnoreCase)
                        where t.State == ResourceState.InUse
                        select t;

            // This check repeats a filter that tools already applies, so in effect it only asks
            // whether any matching slot is in use. With none in use, the result is true.
            if (!(from t in tools where t.ToolInfo.ToolId == ToolInfo.ToolId select t).Any())
            {
                returnResult = true;
            }
            else
            {
                var runningWithUiRequet = from t in tools where t.ToolInfo.ToolId == ToolInfo.ToolId where t.WithUserInterface == withUi select t;
                // The result is true only when every in-use slot agrees with the requested UI
                // mode. For example, if 2 of 3 slots are with UI and withUi is true, the result is
                // false.
                if (runningWithUiRequet.Any() && runningWithUiRequet.Count() == tools.Count())
                {
                    returnResult = true;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Checks the VM availability. This function help to check if there VM waiting to be served from running one.
        /// This is more during the time where tool slot are in init phase and processing happening.
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="vmStarted">if set to <c>true</c> [vm started].</param>
        /// <returns>
        /// State of the slot manager
        /// </returns>
        public bool CheckForVmSlotAvailability(string machineName, out bool vmStarted)
        {
            bool returnResult = false;
            vmStarted = false;
            var tools = from t in PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>()
                        where t.State == ResourceState.Released
                        where t.ToolInfo.ToolId == ToolInfo.ToolId
                        where t.HostAgentInfo.MachineName.Equals(machineName)
                        select t;

            if (tools.Any())
            {
                if ((from t in tools where t.HostAgent != null && t.HostAgent.IsVmStarted(t.VmIndex) select t).Any())
                {
                    vmStarted = true;
                }
                returnResult = true;
            }

            return returnResult;
        }

        /// <summary>
        /// Validates the connectivity to host agent and tool connector.
        /// </summary>
        /// <param name="hostAgent">The host agent.</param>
        /// <returns>Return true if host agent is in valid state,else retuens false</returns>
        private bool IsHostAgentChannelValid(IHostAgent hostAgent)
        {
            ICommunicationObject communicationObject = hostAgent as ICommunicationObject;
            // An object that is not a WCF communication object counts as invalid, so this only
            // passes for live proxy channels.
            return (communicationObject != null && (communicationObject.State != CommunicationState.Closed && communicationObject.State != CommunicationState.Faulted));
        }

        /// <summary>
        /// Validates the communication channel.
        /// </summary>
        /// <param name="hostAgent">The host agent.</param>
        /// <returns>Return true if communication channel is valid connection,else retuens false</returns>
        private bool ValidateCommunicationChannel(IHostAgent hostAgent)
        {
            // The checks run in order and stop at the first false, so the guest agent and the
            // participant process are only queried over a channel that is still open.
            return (hostAgent != null && IsHostAgentChannelValid(hostAgent) && hostAgent.IsGuestAgentChannelValid(VmIndex) && hostAgent.GetIsParticipantProcessAlive(VmIndex, ToolInfo));
        }

        /// <summary>
        /// Executes the specified cmd.
        /// </summary>
        /// <param name="cmd">The cmd.</param>
        /// <returns>The result of the command.</returns>
        /// <exception cref="ExecuteException">Raised when command fail.</exception>
        public ToolCommandResultBase Execute(ToolCommandBase cmd)
        {
            // Commands for one slot run one at a time. currentContext is also only set and cleared
            // while this lock is held.
            lock (lockExecute)
            {
                if (SvcExecutionContext.Current != null)
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.Trace(string.Format(CultureInfo.InvariantCulture, "Execution of {0} on {1} is started", cmd.GetType().FullName, Identity));
                }
                // Only an InUse slot accepts commands. Idle and Released slots are refused before
                // the connector is touched.
                if (State != ResourceState.InUse)
                {
                    throw new InvalidOperationException("Tool was released");
                }
                var tool = ToolConnector;
                var hostAgent = HostAgent;

                if (tool == null)
                {
                    // When there is antivirus blocking the participant version.
                    if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.PcDavCa.ToString()) && hostAgent != null && hostAgent.IsGuestAgentChannelValid(VmIndex))
                    {
                        var connectorValid = hostAgent.GetIsValidToolConnector(VmIndex, ToolInfo);
                        if (!connectorValid)
                        {
                            throw new ServerException(string.Format("Required participant version '{0}' not found. Cannot perform participant-related actions on the local machine. Refer to the help for details.", Constants.ToolNameFromToolId(ToolInfo.ToolId)));
                        }
                    }
                    throw new ServerException(string.Format(CultureInfo.InvariantCulture, "Unable to perform the action in the Participant. Please contact JaldeMex support."));
                }

                if (SvcExecutionContext.Current != null)
                {
                    // The context is kept so that UpdateDisplayInfo, which is called outside this
                    // request, can notify the same client.
                    currentContext = SvcExecutionContext.Current;
                }
                Stopwatch watchTotal = new Stopwatch();
                // This line needs SvcExecutionContext.Current, even though the checks above allow
                // it to be null. CheckForAbort needs it too.
                cmd.TransactionId = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId;
                watchTotal.Start();
                CheckForAbort();
                cmd.InternalBeforeExecution();
                cmd.RaiseExceptionOnError = RaiseExceptionOnError;
                // The high-CPU check is only made over an open host-agent channel. Otherwise it
                // reports false and does not wait.
                ToolCommandResultBase result = Extension.Instance.Execute(Identity, () => tool.Execute(cmd), () => hostAgent != null && IsHostAgentChannelValid(hostAgent) ? hostAgent.IsVmUnderHighCpu(VmIndex) : false, () => ValidateCommunicationChannel(hostAgent));
                CheckForAbort();
                cmd.InternalAfterExecution(result);
                watchTotal.Stop();
                if (SvcExecutionContext.Current != null)
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.Trace(string.Format(CultureInfo.InvariantCulture, "Execution of {0} on {3} took {1}ms of which {2}ms on vm side", cmd.GetType().FullName, watchTotal.ElapsedMilliseconds, result.TimeElapsed, Identity));
                }

                // currentContext is only cleared on the normal path, so an exception from Execute
                // or CheckForAbort leaves the old context set for UpdateDisplayInfo.
                currentContext = null;
                // The check uses the slot's flag, so a failed result comes back to the caller when
                // RaiseExceptionOnError is false.
                if (RaiseExceptionOnError && !result.HasSucceeded)
                {
                    throw new ExecuteException(result);
                }
                return result;
            }
        }

        /// <summary>
        /// Checks the abort context.
        /// </summary>
        private static void CheckForAbort()
        {
            if (SvcExecutionContext.Current.IsCancellationRequested)
            {
                //// Do not create the action data if not required lotta time. Just create a dummy that is not used
                SvcExecutionContext.Current.AuditProvider.Record(new Data.ActionData());
            }
        }

        /// <summary>
        /// Updates the display information.
        /// </summary>
        /// <param name="newInfo">The new info.</param>
        internal void UpdateDisplayInfo(DisplayInfo newInfo)
        {
            if (currentContext != null)
            {
                // This is done in server but not notified for the host agent event so we not going on the host agent callback.
                DisplayInfoMessage ntf;
                // The notification is only sent while an Execute call holds a context. Display
                // changes at any other time are dropped.
                currentContext.NotifyClient(ntf = new DisplayInfoMessage() { ContextInfo = currentContext.Info, Identity = Identity, DisplayInfo = newInfo });
            }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="toolEvent">The tool event.</param>
        internal void RaiseEvent(ToolEventBase toolEvent)
        {
            Action<ToolEventBase> action;
            if (eventHandlers.TryGetValue(toolEvent.GetType(), out action))
            {
                action(toolEvent);
            }
        }

        /// <summary>
        /// Store these handlers.
        /// </summary>
        private readonly Dictionary<Type, Action<ToolEventBase>> eventHandlers = new Dictionary<Type, Action<ToolEventBase>>();

        /// <summary>
        /// Installs the event handler.
        /// </summary>
        /// <typeparam name="T">The type events that generate the action.</typeparam>
        /// <param name="action">The action.</param>
        public void AddEventHandler<T>(Action<T> action) where T : ToolEventBase
        {
            Action<ToolEventBase> a = toolEvent => action((T)toolEvent);
            // Dictionary.Add throws when a handler for T already exists, so only one handler per
            // event type is allowed and it must be removed before it is replaced.
            eventHandlers.Add(typeof(T), a);
        }

        /// <summary>
        /// Uninstalls the event handler.
        /// </summary>
        /// <typeparam name="T">The type events that generate the action.</typeparam>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Supression is OK here.")]
        public void RemoveEventHandler<T>() where T : ToolEventBase
        {
            eventHandlers.Remove(typeof(T));
        }

        /// <summary>
        /// Gets the session data kept under the key, or the default when there is none.
        /// </summary>
        public T GetSessionData<T>(string key)
        {
            lock (SessionData)
            {
                object value;
                return SessionData.TryGetValue(key, out value) ? (T)value : default(T);
            }
        }

        /// <summary>
        /// Keeps the session data under the key.
        /// </summary>
        public void AddSessionData<T>(string key, T value)
        {
            lock (SessionData)
            {
                SessionData[key] = value;
            }
        }

        /// <summary>
        /// Removes the session data kept under the key.
        /// </summary>
        public void RemoveSessionData(string key)
        {
            lock (SessionData)
            {
                SessionData.Remove(key);
            }
        }

        /// <summary>
        /// Updates the last used DateTime.
        /// </summary>
        public void UpdateLastUsedTime()
        {
            LastUsedDateTime = DateTime.Now;
        }

        /// <summary>
        /// Marks the Tool slot to be made Idle.
        /// </summary>
        public void MarkForIdle(EntityStage stage)
        {
            PlatformServiceHub.Instance.Logger.Log(NLog.LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "Marking the toolslot: {0} to Idle", Identity));

            // Only an InUse slot gets a new UniqueId and moves to Idle. Any other state is left as
            // it is, while the stage and the time still update.
            if (State == ResourceState.InUse)
            {
                // Calculate the new Unique Id to be associated with Participant
                UniqueId = Guid.NewGuid();
                State = ResourceState.Idle;
            }

            // If a valid stage is requested, set to that
            if (stage != EntityStage.None)
            {
                EntityStage = stage;
            }

            UpdateLastUsedTime();

            // A slot whose connector is no longer registered has no participant process to check.
            ToolConnector?.CheckParticipantProcessMemoryAndRestart();
        }

        /// <summary>
        /// Indicates whether the VM is a service VM or not
        /// Returns true if the VM on the localhost 
        /// else returns false
        /// </summary>
        /// <returns> true/false</returns>
        public bool IsServerVMSlot()
        {
            // Only the literal name "localhost", in any case, counts as a server VM. An IP address
            // or the real machine name does not.
            return HostAgentInfo.MachineName.Equals("localhost", StringComparison.OrdinalIgnoreCase);
        }
    }
}
