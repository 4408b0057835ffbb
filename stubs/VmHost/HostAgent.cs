// Stand-in for the virtual machines' host agent, which runs on the machine hosting the tools'
// virtual machines (they can't be had here). It registers with the server's host agent service
// like the real agent and keeps what it is told: which machines are started, their resolution,
// the commands sent, the clones saved, the priority watcher and metrics collection, the messages
// for the client. No machine runs; a machine's files are a folder here (Disks), from which
// "CopyFrom" copies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.VmHost
{
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class HostAgent : IHostAgent
    {
        private DuplexChannelFactory<IHostAgentService> factory;

        public HostAgent(string machineName, int terminalSessionId)
        {
            HostAgentInfo = new HostAgentInfo { MachineName = machineName, StartTime = DateTime.Now, TerminalSessionID = terminalSessionId, Creator = "VmHost" };
        }

        public HostAgentInfo HostAgentInfo { get; }

        public IHostAgentService Service { get; private set; }

        public ISet<int> StartedVms { get; } = new HashSet<int>();

        public IDictionary<int, string> Resolutions { get; } = new Dictionary<int, string>();

        public IList<string> SentCommands { get; } = new List<string>();

        public IList<string> ClientMessages { get; } = new List<string>();

        public bool PriorityWatched { get; private set; }

        public bool MetricsCollected { get; private set; }

        /// <summary>How each machine's screen is shown: an embedded window unless it is set here.</summary>
        public IDictionary<int, DisplayInfo> Displays { get; } = new Dictionary<int, DisplayInfo>();

        /// <summary>The clones saved of each machine: the parameters they were stopped with.</summary>
        public IDictionary<int, List<VmInfo>> Clones { get; } = new Dictionary<int, List<VmInfo>>();

        public IDictionary<int, Dictionary<string, string>> VmParameters { get; } = new Dictionary<int, Dictionary<string, string>>();

        /// <summary>Where the machines' drives are kept: C:\x of machine 0 is Disks/0/C/x.</summary>
        public string Disks { get; set; } = Path.Combine(Path.GetTempPath(), "VmHost");

        /// <summary>The file here that holds <paramref name="path"/> (a path in the machine).</summary>
        public string GuestFile(int vmIndex, string path) => Path.Combine(Disks, vmIndex.ToString(CultureInfo.InvariantCulture), path.Replace(":", string.Empty).Replace('\\', '/'));

        /// <summary>Registers with the server's host agent service at the address, as the real agent does.</summary>
        public void Register(Uri serviceAddress, string toolCreator, int heartbeat)
        {
            var configuration = (ServiceConfigurationAttribute)Attribute.GetCustomAttribute(typeof(IHostAgentService), typeof(ServiceConfigurationAttribute));
            factory = new DuplexChannelFactory<IHostAgentService>(new InstanceContext(this), WcfBindingHelper.GetBinding(configuration), new EndpointAddress(serviceAddress));
            Service = factory.CreateChannel();
            Service.Register(toolCreator, HostAgentInfo, heartbeat, false, false);
        }

        public void Initialize() => Initialized = true;

        public void Shutdown()
        {
            factory?.Abort();
            Closing?.Invoke(this, EventArgs.Empty);
        }

        public bool Initialized { get; private set; }

        public event EventHandler<EventArgs> Closing;

        public event EventHandler<EventArgs> Ready;

        public string GetProductName() => "VmHost";

        public string GetProductNameWithVersion() => "VmHost 1.0";

        public string GetProductNameForRegistry() => "VmHost";

        public string GetLicenseServerIpAddress() => string.Empty;

        public bool IsTrialLicenseUsed() => false;

        public bool IsLicenseTypeModified() => false;

        public void AskToSendAlive() => Service?.Verify(HostAgentInfo);

        public bool IsVmStarted(int vmIndex) => StartedVms.Contains(vmIndex);

        public bool StartVm(int vmIndex) => StartedVms.Add(vmIndex) || true;

        public bool StartVmForEdition(int vmIndex) => StartVm(vmIndex);

        public bool StartCloneVm(int vmIndex) => StartVm(vmIndex);

        public bool StopVm(int vmIndex) => StartedVms.Remove(vmIndex);

        public bool StopVmAfterEdition(int vmIndex, bool saveEdition) => StopVm(vmIndex);

        public bool StopCloneVm(int vmIndex, bool saveEdition, Dictionary<string, string> parameters)
        {
            if (saveEdition)
            {
                var clone = new VmInfo(vmIndex + "#" + GetClones(vmIndex).Count());
                foreach (var parameter in parameters)
                {
                    clone.Parameters[parameter.Key] = parameter.Value;
                }
                Clones[vmIndex].Add(clone);
            }
            return StopVm(vmIndex);
        }

        public void ExecuteAutoTests(int vmIndex) => SentCommands.Add("autotest " + vmIndex);

        public string GetVmStatus(int vmIndex) => IsVmStarted(vmIndex) ? "running" : "stopped";

        public bool IsVmUnderHighCpu(int vmIndex) => false;

        public bool KillVm(int vmIndex) => StopVm(vmIndex);

        public string LastFailedReason(int vmIndex) => string.Empty;

        public bool CanReach(IPAddress ipAddress) => IPAddress.IsLoopback(ipAddress);

        public DisplayInfo GetDisplayInfo(int vmIndex, int toolIndex) => Displays.ContainsKey(vmIndex) ? Displays[vmIndex] : new EmbedInfo();

        public void SetScreenResolution(int vmIndex, string resolution) => Resolutions[vmIndex] = resolution;

        public string[] GetSupportedCommand(int vmIndex) => new string[0];

        public string SendCommand(int vmIndex, string[] args)
        {
            SentCommands.Add(string.Join(" ", args ?? new string[0]));
            // CopyFrom <timeout> <path in the machine> <path here>
            if (args != null && args.Length == 4 && args[0] == "CopyFrom" && File.Exists(GuestFile(vmIndex, args[2])))
            {
                File.Copy(GuestFile(vmIndex, args[2]), args[3], true);
            }
            return string.Empty;
        }

        public string CopyAndExecBatch(int vmIndex, string path, IEnumerable<string> files) => SendCommand(vmIndex, new[] { path }.Concat(files ?? new string[0]).ToArray());

        public HostAgentInfo Info() => HostAgentInfo;

        public void RequestRegister()
        {
        }

        public bool IsVmMatching(int vmIndex, Dictionary<string, string> parameters) => true;

        public bool HasCloneMatching(int vmIndex, Dictionary<string, string> parameters) => GetClones(vmIndex).Any(clone => clone.Match(parameters));

        public void SetVmParameters(int vmIndex, Dictionary<string, string> parameters) => VmParameters[vmIndex] = parameters;

        public IEnumerable<VmInfo> GetClones(int vmIndex)
        {
            if (!Clones.ContainsKey(vmIndex))
            {
                Clones[vmIndex] = new List<VmInfo>();
            }
            return Clones[vmIndex];
        }

        public string GetRootCertificateSerialNumber() => string.Empty;

        public VmInfo GetVmInfo(string name) => Service?.GetVmInfo(name);

        public bool HasCompatibleSavedStates(string origin, VmInfo vmInfo, string processorFeatures) => false;

        public void RegisterGuestAgent(string id)
        {
        }

        public string PutFileNewName(string filepath, string knownFolder, string relativePath, string requestedExtension) => filepath;

        public string GenerateLoginState(string vmName, string refDiskInfo) => string.Empty;

        public bool CheckHostEntityCertificate() => true;

        public void OnEntityCertificateNotFound(int vmIndex)
        {
        }

        public string GetCertificateInfo() => string.Empty;

        public bool GetIsValidToolConnector(int vmIndex, ToolInfo toolInfo) => IsVmStarted(vmIndex);

        public bool IsGuestAgentChannelValid(int vmIndex) => IsVmStarted(vmIndex);

        public bool GetIsParticipantProcessAlive(int vmIndex, ToolInfo toolInfo) => IsVmStarted(vmIndex);

        public void UpdateToolConnectorProcessInfo(ToolConnectorProcessInfo processInfo, bool isDelete)
        {
        }

        public void CollectVmMetrics(bool collect, double frequency = 5000) => MetricsCollected = collect;

        public void ChangesProcessPriority(bool watch, double frequency = 30000) => PriorityWatched = watch;

        public string GetSeverMachineName() => "localhost";

        public void RegisterTools(string toolCreator, int clientSessionTerminalId, bool isRequestFromClient, bool isRequestFromOC)
            => Service.RegisterTools(toolCreator, HostAgentInfo, clientSessionTerminalId, isRequestFromClient, false, isRequestFromOC);

        public VmInfo GetToolsConfiguration(bool requestFromClient, bool isRequestFromOC) => Service.GetToolsConfiguration(requestFromClient, false, false, isRequestFromOC);

        public bool IsServerStartedFromService() => false;

        public void NotifyClient(string message) => ClientMessages.Add(message);

        public void Unregister(string toolCreator, int clientSessionTerminalId) => Service.Unregister(toolCreator, HostAgentInfo, clientSessionTerminalId);
    }
}
