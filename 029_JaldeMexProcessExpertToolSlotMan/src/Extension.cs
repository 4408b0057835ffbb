/*
 * Tracks the WCF callback channels of tool connectors and host agents that register with this
 * process, checks whether they still answer, and runs commands on them while waiting for their
 * results. Register and RegisterHostAgent create a TestedCallback entry that holds the channel and
 * its events. Verify, Finish and VerifyHostAgent refresh the channel and timestamp and set those
 * events. Get and GetHostAgent hand out a channel only after TestAlive has seen such a signal, and
 * Execute fires a call, then blocks until Finish stores a result or the connector falls silent.
 * The dictionaries are guarded by registrySync, while slow probes run under a separate per-key
 * lock, so one unresponsive participant does not hold up registry updates.
 */
namespace JaldeMex.ProcessExpert.ToolSlotManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using Branding;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Resources;
    using FoundationServices;
    using VmEssentials;
    using VmEssentials.Commands;
    using VmEssentials.Info;
    using VmEssentials.Services;

    /// <summary>
    /// Extension that keeps track of registered tool connectors and host agents.
    /// </summary>
    [Export(typeof(IExtensionManager))]
    public class Extension : IExtensionManager
    {
        /// <summary>
        /// Gets the instance of the singleton platform extension manager.
        /// </summary>
        public static Extension Instance
        {
            get
            {
                // Resolved from the platform resource manager on every access rather than cached.
                return PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>();
            }
        }

        /// <summary>
        /// Heartbeat period in seconds, as the timing code uses it: TestAlive compares against 2 ×
        /// value seconds and polls 3 × value one-second rounds, and Execute waits 3000 × value
        /// milliseconds. It starts at 0 and is only raised, by RegisterHostAgent. While it is 0,
        /// TestAlive skips both probes and returns null, and Execute's wait becomes a zero-timeout
        /// poll.
        /// </summary>
        public int ConnectionHeartbeat { get; internal set; }

        /// <summary>
        /// This method is called by services from other participants (ToolConnectors) in order to register so that Tool Slot Manager can communicate with tools.
        /// </summary>
        /// <param name="identity">The tool identity.</param>
        public void Register(string identity)
        {
            // The callback channel must be taken here, while OperationContext.Current still refers
            // to the incoming call of the registering connector.
            IToolConnector ci = OperationContext.Current.GetCallbackChannel<IToolConnector>();
            lock (this.registrySync)
            {
                // Re-registering the same identity replaces the old entry and disposes its Alive
                // event.
                if (this.registeredTools.ContainsKey(identity))
                {
                    this.registeredTools[identity].Alive?.Dispose();
                    this.registeredTools.Remove(identity);
                }

                // The per-identity lock object survives re-registration, so a TestAlive already
                // holding it keeps serializing with later probes of the same identity.
                if (!this.locks.ContainsKey(identity))
                {
                    this.locks.Add(identity, new object());
                }

                // LastReceived keeps its default minimum value, so TestAlive skips its fast path
                // for this entry until a Verify or Finish arrives; InvocationEvent exists only on
                // tool entries because only they take part in Execute.
                TestedCallback<IToolConnector> testedCallback = new TestedCallback<IToolConnector>
                {
                    Alive = new ManualResetEvent(false),
                    InvocationEvent = new ManualResetEvent(false),
                    Callback = ci
                };

                this.registeredTools.Add(identity, testedCallback);
            }
        }

        public void RegisterHostAgent(HostAgentInfo info, int heartbeat)
        {
            IHostAgent wi = OperationContext.Current.GetCallbackChannel<IHostAgent>();

            // The shared heartbeat only grows: agents reporting 5 and then 3 leave it at 5, which
            // lengthens every timeout derived from it.
            if (heartbeat > ConnectionHeartbeat)
            {
                ConnectionHeartbeat = heartbeat;
            }

            lock (this.registrySync)
            {
                // An entry equal to info is replaced, and the loop below also drops every other
                // entry with the same machine name (case-sensitive), so after this call the
                // machine has only the new agent.
                if (this.registeredHostAgents.ContainsKey(info))
                {
                    this.registeredHostAgents[info].Alive.Dispose();
                    this.registeredHostAgents.Remove(info);
                }

                // Keys are copied with ToList because entries are removed while iterating.
                foreach (var hai in this.registeredHostAgents.Keys.ToList())
                {
                    if (info.MachineName == hai.MachineName)
                    {
                        this.registeredHostAgents[hai].Alive.Dispose();
                        this.registeredHostAgents.Remove(hai);
                    }
                }

                // Host agent locks are keyed by machine name, not by the HostAgentInfo itself.
                if (!this.locks.ContainsKey(info.MachineName))
                {
                    this.locks.Add(info.MachineName, new object());
                }

                // No InvocationEvent is created: host agents are only probed for liveness and
                // never used by Execute.
                TestedCallback<IHostAgent> testedCallback = new TestedCallback<IHostAgent>
                {
                    Alive = new ManualResetEvent(false),
                    Callback = wi
                };

                this.registeredHostAgents.Add(info, testedCallback);
            }
        }

        /// <summary>
        /// This method is called by services from other participants (ToolConnectors) in order to unregister when the participant is disposed.
        /// </summary>
        /// <param name="identity">The tool identity.</param>
        public void Unregister(string identity)
        {
            // Removes the tool entry and its per-identity lock; an unknown identity is ignored.
            lock (this.registrySync)
            {
                if (this.registeredTools.ContainsKey(identity))
                {
                    this.registeredTools[identity].Alive.Dispose();
                    this.registeredTools.Remove(identity);
                }

                if (this.locks.ContainsKey(identity))
                {
                    this.locks.Remove(identity);
                }
            }
        }

        public void UnregisterHostAgent(HostAgentInfo info)
        {
            lock (this.registrySync)
            {
                // Unknown info is ignored; the lock removed is the one keyed by the agent's
                // machine name.
                if (this.registeredHostAgents.ContainsKey(info))
                {
                    this.registeredHostAgents[info].Alive.Dispose();
                    this.registeredHostAgents.Remove(info);
                }

                if (this.locks.ContainsKey(info.MachineName))
                {
                    this.locks.Remove(info.MachineName);
                }
            }
        }

        /// <summary>
        /// Probe for presence, update callback, update access time.
        /// </summary>
        /// <param name="identity">The tool identity.</param>
        public void Verify(string identity)
        {
            // Besides refreshing the channel, this call is the reply TestAlive waits for: setting
            // Alive ends its wait and lets Get return the channel.
            IToolConnector ci = OperationContext.Current.GetCallbackChannel<IToolConnector>();
            lock (this.registrySync)
            {
                if (this.registeredTools.ContainsKey(identity))
                {
                    this.registeredTools[identity].Callback = ci;
                    this.registeredTools[identity].LastReceived = DateTime.Now;
                    this.registeredTools[identity].Alive.Set();

                    // While Execute is waiting, a heartbeat also wakes it so it starts a new
                    // timeout round instead of declaring the connection lost; Result is still
                    // null, so Execute keeps looping.
                    if (this.registeredTools[identity].InvocationInProgress)
                    {
                        this.registeredTools[identity].InvocationEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Store the invocation result, update callback, update access time.
        /// </summary>
        /// <param name="identity">The tool identity.</param>
        /// <param name="result">The invocation result.</param>
        public void Finish(string identity, ToolCommandResultBase result)
        {
            // A null result is replaced by a failure result, because Execute treats a null Result
            // as still pending and would keep waiting.
            if (result == null)
            {
                result = new ToolCommandResultBase
                {
                    HasSucceeded = false,
                    Error = "Result is null"
                };
            }

            IToolConnector ci = OperationContext.Current.GetCallbackChannel<IToolConnector>();
            // Unlike Verify, there is no ContainsKey check: finishing for an identity that is not
            // registered makes the indexer throw KeyNotFoundException.
            lock (this.registrySync)
            {
                this.registeredTools[identity].Callback = ci;
                this.registeredTools[identity].Result = result;
                this.registeredTools[identity].LastReceived = DateTime.Now;
                this.registeredTools[identity].Alive.Set();

                // Result is stored before the event is set, so the woken Execute sees a non-null
                // Result and leaves its loop.
                if (this.registeredTools[identity].InvocationInProgress)
                {
                    this.registeredTools[identity].InvocationEvent.Set();
                }
            }
        }

        public void VerifyHostAgent(HostAgentInfo info)
        {
            IHostAgent wi = OperationContext.Current.GetCallbackChannel<IHostAgent>();
            bool isKnown;
            lock (this.registrySync)
            {
                // RequestRegister is called only after registrySync is released, so a slow or
                // faulted channel does not hold up other registry calls.
                isKnown = this.registeredHostAgents.ContainsKey(info);
                if (isKnown)
                {
                    this.registeredHostAgents[info].Callback = wi;
                    this.registeredHostAgents[info].LastReceived = DateTime.Now;
                    this.registeredHostAgents[info].Alive.Set();
                }
            }

            if (!isKnown)
            {
                wi.RequestRegister();
            }
        }

        public void VmFailed(string vmIdentity)
        {
            lock (this.registrySync)
            {
                // Every tool whose identity contains vmIdentity as an ordinal substring is
                // dropped; keys are collected first because the dictionary cannot change while it
                // is enumerated.
                var keys = this.registeredTools.Where(tool => tool.Key.Contains(vmIdentity)).Select(tool => tool.Key).ToList();

                foreach (var k in keys)
                {
                    this.registeredTools.Remove(k);
                }
            }
        }

        internal IToolConnector Get(string identity)
        {
            IToolConnector ci = null;

            // The machine name taken from the tool identity selects the host agent whose
            // registration gates the probe below.
            var machineName = Constants.MachineFromToolIdentity(identity);

            HostAgentInfo info;
            lock (this.registrySync)
            {
                // Ordinal, case-sensitive match, unlike GetHostAgent(string), which ignores case.
                info = this.registeredHostAgents.Keys.FirstOrDefault(k => k.MachineName.Equals(machineName, StringComparison.Ordinal));
            }
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
            if (info != null)
            {
                // The tool is probed only when its machine's host agent passes its own check, and
                // silence is tolerated for as long as that agent reports VM instance 0 under high
                // CPU; vmInstance is fixed at 0 here.
                int vmInstance = 0;
                var hostAgent = this.GetHostAgent(info);
                if (hostAgent != null)
                {
                    ci = this.TestAlive(this.registeredTools, identity, tool => tool.AskToSendAlive(), () => hostAgent.IsVmUnderHighCpu(vmInstance));
                }
            }
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
            return ci;
        }

        internal IHostAgent GetHostAgent(HostAgentInfo info)
        {
            IHostAgent wi = null;

            // A localhost agent comes straight from the registry with no liveness probe; remote
            // agents go through TestAlive with no silence tolerance, so they must answer within
            // the heartbeat windows.
            if (info.MachineName.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                lock (this.registrySync)
                {
                    if (this.registeredHostAgents != null && this.registeredHostAgents.ContainsKey(info))
                    {
                        wi = this.registeredHostAgents[info].Callback;
                    }
                }
            }
            else
            {
                wi = this.TestAlive(this.registeredHostAgents, info, hostAgent => hostAgent.AskToSendAlive(), () => false);
            }

            return wi;
        }

        internal IHostAgent GetHostAgent(string machineName)
        {
            IHostAgent wi = null;

            List<KeyValuePair<HostAgentInfo, TestedCallback<IHostAgent>>> agents;
            lock (this.registrySync)
            {
                // A snapshot is taken under the lock so the GetHostAgent probe, which can block
                // for seconds, runs without holding registrySync.
                agents = this.registeredHostAgents.ToList();
            }

            foreach (var hai in agents)
            {
                // The first case-insensitive match wins; the result is null when nothing matches
                // or that agent fails its probe.
                if (hai.Key.MachineName.Equals(machineName, StringComparison.OrdinalIgnoreCase))
                {
                    wi = GetHostAgent(hai.Key);
                    break;
                }
            }

            return wi;
        }

        /// <summary>
        /// Distinct VM identities across all ToolSlot resources currently known to the resource
        /// manager.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = ".")]
        public List<string> AllVms
        {
            get
            {
                return ToolSlots.Select(ts => ts.VmIdentity).Distinct().ToList();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: clean up the whole file. We are discussing to just make the whole thing static. But checking the impact on the tests.")]
        public List<string> AllClones
        {
            get
            {
                List<string> allclones = new List<string>();
                var alreadydone = new List<string>();
                foreach (ToolSlot ts in ToolSlots)
                {
                    // The root name is the VmIdentity up to the first '#', so "Vm1#2" gives "Vm1".
                    // Each root is handled once, using the host agent and VmIndex of the first
                    // slot seen with it.
                    var rootVmName = ts.VmIdentity.Split('#').FirstOrDefault();
                    if (!string.IsNullOrEmpty(rootVmName) && !alreadydone.Contains(rootVmName))
                    {
                        alreadydone.Add(rootVmName);
                        // Clones are listed after their root as root[User|Domain], so a clone of
                        // "Vm1" with User "u" and Domain "d" becomes "Vm1[u|d]".
                        Func<VmInfo, string> makeIdentity = info => string.Format(CultureInfo.InvariantCulture, "{0}[{1}|{2}]", rootVmName, info.User, info.Domain);
                        allclones.Add(rootVmName);
                        var vmInfos = ts.HostAgent.GetClones(ts.VmIndex);
                        allclones.AddRange(vmInfos.Select(makeIdentity));
                    }
                }

                return allclones;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = ".")]
        public ToolSlot GetAssociatedVm(string vmIdentity)
        {
            // Exact match; null when no slot has this VM identity.
            return ToolSlots.FirstOrDefault(t => t.VmIdentity == vmIdentity);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "OK")]
        public void UpdateDisplayInfo(string identity, DisplayInfo newInfo)
        {
            // Only the first slot with this identity is updated; an unknown identity is ignored.
            var t = ToolSlots.FirstOrDefault(tool => tool.Identity == identity);
            t?.UpdateDisplayInfo(newInfo);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = ".")]
        public void SendEvent(string identity, ToolEventBase toolEvent)
        {
            // Only the first slot with this identity raises the event; an unknown identity is
            // ignored.
            var t = ToolSlots.FirstOrDefault(tool => tool.Identity == identity);
            t?.RaiseEvent(toolEvent);
        }

        public DisplayInfo ResizeDisplayArea(string identity, int requestedWidth, int requestedHeight)
        {
            // This goes through Get, so the connector is probed for liveness first and the call
            // can block for several heartbeats; the result is null when the connector is not
            // alive.
            var t = Get(identity);
            return t?.ResizeDisplayArea(requestedWidth, requestedHeight).PostProcess(null);
        }

        /// <summary>
        /// Execute a method on the current callback of a given registered ToolConnector (a Client or Server participant)
        /// </summary>
        /// <param name="identity">The tool identity.</param>
        /// <param name="call">The method to execute.</param>
        /// <returns>The invocation result.</returns>
        public ToolCommandResultBase Execute(string identity, Action call, Func<bool> ignoreSilence, Func<bool> validateCommunicationChannels)
        {
            // The entry is read under the lock, but the wait runs outside it, so Verify and Finish
            // can take registrySync to deliver heartbeats and the result. An unregistered identity
            // throws KeyNotFoundException here.
            TestedCallback<IToolConnector> entry;
            lock (this.registrySync)
            {
                entry = this.registeredTools[identity];
            }
            // Result and event are cleared and InvocationInProgress is raised before call runs, so
            // a Finish arriving during call itself is not lost.
            entry.Result = null;
            entry.InvocationEvent.Reset();
            entry.InvocationInProgress = true;
            call();
            while (entry.Result == null)
            {
                // Each round waits 3 heartbeats, e.g. 15000 ms with a 5 s heartbeat. Any Verify or
                // Finish starts a new round, so a connector that keeps sending heartbeats keeps a
                // long command waiting.
                if (entry.InvocationEvent.WaitOne(3000 * this.ConnectionHeartbeat))
                {
                    entry.InvocationEvent.Reset();
                }
                else if (ignoreSilence())
                {
                    // On timeout, ignoreSilence lets the caller keep waiting without any signal
                    // from the connector.
                    PlatformServiceHub.Instance.Logger.Trace(CultureInfo.InvariantCulture, "Ignoring silence from {0}", identity);
                    continue;
                }
                else
                {
                    // For the Lite product only, a timeout first checks the communication channels
                    // and aborts with COMInteropException if they are not valid.
                    if (BrandingResourceMapper.IsInstalledProductLite)
                    {
                        var isValidComminicationChannel = validateCommunicationChannels();
                        if (!isValidComminicationChannel)
                        {
                            throw new COMInteropException(string.Format(CultureInfo.InvariantCulture, "Unable to perform the action in the Participant. Please contact JaldeMex support."));
                        }
                    }

                    // A 1 ms recheck catches a Verify or Finish that arrived between the timeout
                    // and this point, so it is not taken for a lost connection.
                    if (entry.InvocationEvent.WaitOne(1))
                    {
                        entry.InvocationEvent.Reset();
                        continue;
                    }

                    var logmessage = string.Format(
                        CultureInfo.InvariantCulture, "Connection is lost with {0} during execution of call", identity);
                    PlatformServiceHub.Instance.Logger.Trace(logmessage);
                    // Storing a failure Result ends the loop; the caller gets this result instead
                    // of an exception.
                    entry.Result = new ToolCommandResultBase
                    {
                        Error = logmessage,
                        HasSucceeded = false
                    };
                }
            }

            // From here on, Verify and Finish no longer signal InvocationEvent for this entry.
            entry.InvocationInProgress = false;

            return entry.Result;
        }

        private static IEnumerable<ToolSlot> ToolSlots
        {
            get
            {
                // Re-queried on every access, so results reflect the resource manager's current
                // ToolSlot resources.
                return PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>();
            }
        }

        /// <summary>
        /// Tool connector entries, keyed by the identity string passed to Register.
        /// </summary>
        private readonly Dictionary<string, TestedCallback<IToolConnector>> registeredTools = new Dictionary<string, TestedCallback<IToolConnector>>();

        /// <summary>
        /// Host agent entries keyed by HostAgentInfo; since RegisterHostAgent is the only place
        /// that adds to it, each exact machine name has at most one entry.
        /// </summary>
        private readonly Dictionary<HostAgentInfo, TestedCallback<IHostAgent>> registeredHostAgents = new Dictionary<HostAgentInfo, TestedCallback<IHostAgent>>();

        /// <summary>
        /// Per-participant lock objects, keyed by tool identity or host agent machine name;
        /// TestAlive holds one while probing, so probes of the same participant run one at a time.
        /// </summary>
        private readonly Dictionary<string, object> locks = new Dictionary<string, object>();

        /// <summary>
        /// Guards the three dictionaries; it is held only briefly and never across a remote call or
        /// a wait.
        /// </summary>
        private readonly object registrySync = new object();

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        private T TestAlive<T, TKey>(IReadOnlyDictionary<TKey, TestedCallback<T>> entries, TKey key, Action<T> aliveAction, Func<bool> ignoreSilence)
            where T : class
        {
            // Returns the entry's channel once its Alive event is set by Verify, Finish or
            // VerifyHostAgent, and null otherwise. An entry can be tested only if it exists and a
            // lock is stored under key.ToString(); for tool entries that string is the identity
            // Register used.
            TestedCallback<T> tc;
            object keyLock = null;
            bool isTestable;

            lock (this.registrySync)
            {
                isTestable = entries.TryGetValue(key, out tc) && this.locks.TryGetValue(key.ToString(), out keyLock);
            }

            if (isTestable)
            {
                lock (keyLock)
                {
                    // Fast path: if the last message is younger than 2 heartbeats (10 s with a 5 s
                    // heartbeat), the participant is asked to send an alive signal and given 3000
                    // ms to answer.
                    if ((DateTime.Now.Ticks - tc.LastReceived.Ticks) < 2 * this.ConnectionHeartbeat * TimeSpan.TicksPerSecond)
                    {
                        // callback seems recent - verify if alive
                        tc.Alive.Reset();
                        try
                        {
                            aliveAction(tc.Callback);
                            if (tc.Alive.WaitOne(3000))
                            {
                                return tc.Callback;
                            }
                        }
                        catch (Exception)
                        {
                            // it is ok to get channel faults - we are checking all channels in lock - some may be already dead
                        }
                    }

                    // Verify during 3 heartbeats
                    var loopCountDown = this.ConnectionHeartbeat * 3;
                    // Alive is reset again so that only a signal arriving during this loop counts;
                    // each round waits 1000 ms, so a 5 s heartbeat gives 15 rounds.
                    tc.Alive.Reset();
                    while (loopCountDown-- > 0)
                    {
                        if (tc.Alive.WaitOne(1000))
                        {
                            return tc.Callback;
                        }

                        // While ignoreSilence holds, the round just spent is given back, so the
                        // loop runs on as long as that condition stays true.
                        if (ignoreSilence())
                        {
                            loopCountDown++;
                        }

                        bool isRegistered;
                        lock (this.registrySync)
                        {
                            // Re-reading the entry also picks up a replacement made by a later
                            // Register, so later waits use the new entry's Alive event; if the key
                            // is gone, tc becomes null and the loop stops.
                            isRegistered = entries.TryGetValue(key, out tc);
                        }

                        if (!isRegistered)
                        {
                            // the entry has been removed - there is no sense to continue
                            PlatformServiceHub.Instance.Logger.Trace("Registration of {0} is removed", key);
                            break;
                        }
                    }
                }

                // Reached when no alive signal came in time or the entry was removed.
                return null;
            }

            return null;
        }

        public bool IsToolTypeRegistered(string toolType, string machineName, string identity)
        {
            // Matching is by ordinal substring on the registered identities: any other tool whose
            // identity contains both toolType and machineName counts as already in use.
            var isAlreadyUsed = false;
            List<KeyValuePair<string, TestedCallback<IToolConnector>>> tools;
            lock (this.registrySync)
            {
                tools = this.registeredTools.ToList();
            }

            foreach (var tool in tools)
            {
                if (!tool.Key.Equals(identity) && tool.Key.Contains(toolType) && tool.Key.Contains(machineName))
                {
                    isAlreadyUsed = true;
                    break;
                }
            }

            return isAlreadyUsed;
        }

        public bool CanUseTool(IToolConnector sender, string machinename)
        {
            // Only other slots whose identity contains machinename are considered; the result
            // stays true unless a slot that needs a preparation check blocks it, including when no
            // such slot exists.
            var canUse = true;

            var list = ToolSlots.Where(t => t.Identity != sender.GetIdentity()).Where(t => t.Identity.Contains(machinename));
            foreach (var toolSlot in list)
            {
                if (toolSlot.ToolConnector == null)
                {
                    continue;
                }

                if (toolSlot.ToolConnector.PreparationCheckRequired())
                {
                    // A non-empty message from CanExecute(false) means that slot refuses, which
                    // blocks use.
                    if (!string.IsNullOrEmpty(toolSlot.ToolConnector.CanExecute(false)))
                    {
                        canUse = false;
                        break;
                    }

                    // Slots not in Boundary state are passed over, so the first Boundary slot
                    // decides the result.
                    if (toolSlot.State != FoundationEssentials.ResourceState.Boundary)
                    {
                        continue;
                    }

                    Type unused;
                    // A Boundary slot last used from the Client scope without a "PageEditSession"
                    // entry still permits use; any other Boundary slot forbids it.
                    if (toolSlot.LastCallerScope == "Client" && !toolSlot.SessionDataExists("PageEditSession", out unused))
                    {
                        canUse = true;
                        break;
                    }

                    canUse = false;
                    break;
                }
            }

            return canUse;
        }

        public bool RequestRelease(IToolConnector sender, string machinename)
        {
            // Releases at most one other slot on the same machine: one whose connector needs a
            // preparation check, that is in Boundary or Free state, and that runs in the same
            // terminal session as the first process found by the name below.
            var isReleased = false;
            var list = ToolSlots.Where(t => t.Identity != sender.GetIdentity()).Where(t => t.Identity.Contains(machinename));
            foreach (var toolSlot in list)
            {
                if (toolSlot.ToolConnector == null)
                {
                    continue;
                }

                if (toolSlot.ToolConnector.PreparationCheckRequired())
                {
                    if (toolSlot.State != FoundationEssentials.ResourceState.Boundary && toolSlot.State != FoundationEssentials.ResourceState.Free)
                    {
                        continue;
                    }

                    var terminalSession = toolSlot.TerminalSessionId;
                    // GetProcessesByName returns an empty array when no such process runs, which
                    // makes this null.
                    var activeSessions = System.Diagnostics.Process.GetProcessesByName("CitectIDE").FirstOrDefault()?.SessionId;

                    // if the authoring scada tool is in the same session, authoring scada will cancel instead of B2B.
                    if (terminalSession != activeSessions)
                    {
                        continue;
                    }

                    // The connector is stopped first, then the slot is marked used and released,
                    // and the loop ends after this one slot.
                    isReleased = true;
                    toolSlot.StopConnector();
                    toolSlot.MarkUsed();
                    toolSlot.Release();
                    break;
                }
            }

            return isReleased;
        }

        public bool IsOtherToolTypePreparing(string toolType, string machineName, string identity)
        {
            // Identities must contain " session" followed by the session id, e.g. "Tool on host
            // session 3" gives "3"; an identity with nothing after it makes index [1] throw
            // IndexOutOfRangeException.
            var identityArray = identity.Split(new[] { " session" }, StringSplitOptions.RemoveEmptyEntries);
            var currentToolSessionId = identityArray[1].Trim();
            List<KeyValuePair<string, TestedCallback<IToolConnector>>> tools;
            lock (this.registrySync)
            {
                tools = this.registeredTools.ToList();
            }

            foreach (var tool in tools)
            {
                // Every registered key is split the same way, so each of them must follow that
                // pattern too.
                var tArray = tool.Key.Split(new[] { " session" }, StringSplitOptions.RemoveEmptyEntries);
                var tSessionId = tArray[1].Trim();
                // Only tools of the same type on the same machine but in a different session are
                // asked, and the first that reports IsPrepared() == 1 makes the answer true.
                if (tool.Key.Contains(toolType) && tool.Key.Contains(machineName) && currentToolSessionId != tSessionId)
                {
                    try
                    {
                        // These remote calls run on the snapshot, outside registrySync.
                        var t = tool.Value.Callback;
                        if (t?.IsPrepared() == 1)
                        {
                            return true;
                        }
                    }
#pragma warning disable 168
                    catch (Exception ex)
#pragma warning restore 168
                    {
                        // it is ok to get channel faults - we are checking all channels in lock - some may be already dead
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Registry entry for one participant. Alive is set by Verify, Finish or VerifyHostAgent
        /// and reset by TestAlive. LastReceived feeds TestAlive's fast path. Result,
        /// InvocationInProgress and InvocationEvent form the handshake between Execute and Finish;
        /// for host agents they are unused and InvocationEvent is null.
        /// </summary>
        private class TestedCallback<T>
            where T : class
        {
            public T Callback { get; set; }

            public ManualResetEvent Alive { get; set; }

            public DateTime LastReceived { get; set; }

            public ToolCommandResultBase Result { get; set; }

            public bool InvocationInProgress { get; set; }

            public ManualResetEvent InvocationEvent { get; set; }
        }
    }
}
