using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.ToolSlotManager.Config;
using JaldeMex.ProcessExpert.VmEssentials;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using ConcurrencyMode = System.ServiceModel.ConcurrencyMode;
using InstanceContextMode = System.ServiceModel.InstanceContextMode;
using ServiceBehavior = System.ServiceModel.ServiceBehaviorAttribute;

namespace JaldeMex.ProcessExpert.ToolSlotManager {
  /// <summary>
  /// HostAgentService
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  [AutoIntegrate]
  public class HostAgentService : IHostAgentService {
    private static readonly ConcurrentDictionary<Tuple<string, string, int>, Tuple<bool, bool>> registeredFlags = new ConcurrentDictionary<Tuple<string, string, int>, Tuple<bool, bool>>();

    /// <summary>
    /// Ping
    /// </summary>
    /// <returns>Status</returns>
    public bool Ping() {
      return true;
    }

    /// <summary>
    /// Register out slots (so slotManager know about it) and tools (requested in config, if they compatible)
    /// </summary>
    /// <param name="toolCreator">Tool name</param>
    /// <param name="info">Config</param>
    /// <param name="heartbeat">Heartbeat restart interval</param>
    /// <param name="isRequestFromRemoteClient">true for remote client otherwise false</param>
    /// <param name="isRequestFromOC">is request from oc</param>
    public void Register(string toolCreator, HostAgentInfo info, int heartbeat, bool isRequestFromRemoteClient, bool isRequestFromOC) {
      // The host agent is registered before its slots are added, so slot creation can refer to a
      // known host agent.
      Extension.Instance.RegisterHostAgent(info, heartbeat);
      registeredFlags[Tuple.Create(toolCreator, info.MachineName, info.TerminalSessionID)] = Tuple.Create(isRequestFromRemoteClient, isRequestFromOC);

      // The terminal session comes from the host agent info itself. isRequestFromClient is false
      // here, so the server-side tool configuration is chosen.
      RegisterTools(toolCreator, info, info.TerminalSessionID, false, isRequestFromRemoteClient, isRequestFromOC);
    }

    /// <summary>
    /// Un-Register out slots (so slotManager know about it) and tools (requested in config, if they compatible)
    /// </summary>
    /// <param name="toolCreator">Tool name</param>
    /// <param name="info">Config</param>
    /// <param name="terminalsessionID">Terminal session id</param>
    public void Unregister(string toolCreator, HostAgentInfo info, int terminalsessionID) {
      // Slots are removed under the same configuration flags RegisterTools used when called from
      // Register (not from a client; remote and OC flags as recorded there), so the identities
      // computed here match the ones added there. If the configuration has changed since
      // registration, some slots are not found.
      Tuple<bool, bool> flags;
      if (!registeredFlags.TryRemove(Tuple.Create(toolCreator, info.MachineName, terminalsessionID), out flags)) {
        flags = Tuple.Create(false, false);
      }
      var vmInfo = GetToolsConfiguration(false, flags.Item1, PlatformServiceHub.Instance.ModeOfServerStart == ServerStartMode.Background, flags.Item2);
      int index = 0;

      foreach (ToolInfo toolInfo in vmInfo.Tools.Values) {
        for (int j = 0; j < toolInfo.MaxInstances; ++j) {
          // The index counts up across all tools, so each instance gets its own identity. The
          // toolCreator, machine name and terminal session ID must match the ones used at
          // registration.
          string instaceID = Constants.ToolIdentity(toolCreator, info.MachineName, toolInfo.ToString(), index, terminalsessionID);

          PlatformServiceHub.Instance.ResourceManager.Remove(instaceID);
          index++;
        }
      }
    }

    /// <summary>
    /// Verify host agent is registered
    /// </summary>
    /// <param name="info">Config</param>
    public void Verify(HostAgentInfo info) {
      Extension.Instance.VerifyHostAgent(info);
    }

    /// <summary>
    /// Notify that we started an activity
    /// </summary>
    /// <param name="identifier">Session identifier</param>
    /// <param name="action">Op user tries</param>
    /// <param name="format">Format</param>
    /// <param name="arguments">Arguments</param>
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    public void NotifyStart(string identifier, string action, string format, params object[] arguments) {
      ISvcExecutionContextScope ss = CreateScope(MachineName(identifier));
      // The message is formatted here with the invariant culture. A format string whose
      // placeholders do not match the arguments throws FormatException before any audit is
      // recorded.
      ActionData data = new ActionData { Action = action, Entity = identifier, EntityType = "Vm", Message = string.Format(CultureInfo.InvariantCulture, format, arguments) };

      ss.ExecuteRequest(delegate {
        SvcExecutionContext.Current.AuditProvider.RecordLongOperation(identifier, data);
      });
    }

    /// <summary>
    /// Notify that we got an event
    /// </summary>
    /// <param name="severity">Error level</param>
    /// <param name="format">Format</param>
    /// <param name="arguments">Arguments</param>
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    public void NotifyEvent(TrailSeverity severity, string format, params object[] arguments) {
      // Events without an identifier have no machine, so the scope falls back to the system
      // session unless some session's ClientHostName is empty.
      ISvcExecutionContextScope ss = CreateScope(string.Empty);

      ss.ExecuteRequest(delegate {
        SvcExecutionContext.Current.AuditProvider.RecordEvent(severity, format, arguments);
      });
    }

    /// <summary>
    /// Notify that activity has progress
    /// </summary>
    /// <param name="identifier">Session identifier</param>
    /// <param name="format">Format</param>
    /// <param name="arguments">Arguments</param>
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    public void NotifyProgress(string identifier, string format, params object[] arguments) {
      ISvcExecutionContextScope ss = CreateScope(MachineName(identifier));

      ss.ExecuteRequest(delegate {
        SvcExecutionContext.Current.AuditProvider.ProgressLongOperation(identifier, format, arguments);
      });
    }

    /// <summary>
    /// Notify that activity completes with TrailState
    /// </summary>
    /// <param name="identifier">Session identifier</param>
    /// <param name="state">TrailState</param>
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    public void NotifyResult(string identifier, TrailState state) {
      ISvcExecutionContextScope ss = CreateScope(MachineName(identifier));

      ss.ExecuteRequest(delegate {
        SvcExecutionContext.Current.AuditProvider.CloseLongOperation(identifier, state);
      });
    }

    /// <summary>
    /// Get VM info from HostAgent
    /// </summary>
    /// <param name="name">Name.</param>
    /// <returns>Config</returns>
    public VmInfo GetVmInfo(string name) {
      // This asks the host agent resolved by PlatformServiceHub rather than any registered remote
      // agent.
      return PlatformServiceHub.Instance.GetAgent<IHostAgent>().GetVmInfo(name);
    }

    /// <summary>
    /// Check saved states compatibilty
    /// </summary>
    /// <param name="origin">Current origin</param>
    /// <param name="vmInfo">Virtual session VmInfo</param>
    /// <param name="processorFeatures">Processor Feature identifiers</param>
    /// <returns><c>True</c> - compatible, <c>False</c> - not compatible</returns>
    public bool HasCompatibleSavedStates(string origin, VmInfo vmInfo, string processorFeatures) {
      return PlatformServiceHub.Instance.GetAgent<IHostAgent>().HasCompatibleSavedStates(origin, vmInfo, processorFeatures);
    }

    /// <summary>
    /// Generate VM for Login state creation
    /// </summary>
    /// <param name="vmName">VM.</param>
    /// <param name="refDiskInfo">REF disk. Will be used to create reference configuration</param>
    /// <returns>Name of generated disk</returns>
    public string GenerateLoginStateInServer(string vmName, string refDiskInfo) {
      // Login state generation needs the host agent registered as "localhost" on the server
      // itself.
      var host = Extension.Instance.GetHostAgent("localhost");
      if(host == null) {
        throw new ServerException("Server HostAgent must be started to create login disk");
      }
      return host.GenerateLoginState(vmName, refDiskInfo);
    }

    /// <summary>
    /// MachineName
    /// </summary>
    /// <param name="identifier">Identifier</param>
    /// <returns>Identity</returns>
    private static string MachineName(string identifier) {
      string machineName = Constants.MachineFromVmIdentity(identifier);
      // Identities built with "localhost" are mapped to the real host name so they match
      // ClientHostName of sessions on this machine.
      if(machineName == "localhost") {
        machineName = System.Net.Dns.GetHostName();
      }
      return machineName;
    }

    /// <summary>
    /// Create scope for invoking HostAgent operation
    /// </summary>
    /// <param name="machineName">Machine name</param>
    /// <returns>Context</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "false")]
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    private static ISvcExecutionContextScope CreateScope(string machineName) {
      // Audit calls always run against the "Global" database with empty GUIDs, whatever the caller
      // is.
      var dataContextSetup = new InvocationInfo() { InMemoryLongEditionId = Guid.Empty, Database = "Global" };
      var contextInfo = new ContextInfo(
        PlatformServiceHub.Instance.SessionManager.ActiveSessions.FirstOrDefault(x => x.ClientHostName == machineName && x.ClientType != ClientType.ToolSlotManager && x.IsClientConnected)
        ?? PlatformServiceHub.Instance.SystemSession, "Global", "Global", dataContextSetup, Guid.Empty, Guid.Empty, machineName);

      return PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global", contextInfo);
    }


    /// <summary>
    /// Notify that we got an event
    /// </summary>
    /// <param name="identifier">Session identifier</param>
    /// <param name="severity">Error level</param>
    /// <param name="format">Format</param>
    /// <param name="arguments">Arguments</param>
    [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Should use service user")]
    public void NotifyEventWithUser(string identifier, TrailSeverity severity, string format, params object[] arguments) {
      ISvcExecutionContextScope ss = CreateScope(MachineName(identifier));

      ss.ExecuteRequest(delegate {
        SvcExecutionContext.Current.AuditProvider.RecordEvent(severity, format, arguments);
      });
    }

    /// <summary>
    /// Give License Manager Ip Address
    /// </summary>
    /// <returns>License Manager address</returns>
    public string GetLicenseManagerIpAddress() {
      string LMServerAddress = string.Empty;
      //Get the FLM address from License Manager.
      string serverAddress = PlatformServiceHub.Instance.LicenseManager.GetFlmIpaddress("EUS_BAS_Server", "04.70");

      LMServerAddress = serverAddress;
      string[] serverAddressList = { serverAddress };
      int loc = 0;

      // The list is split only when it holds both a loopback entry and a ';' separator. A single
      // entry stays as a one-element list at position 0 and is still checked for loopback below.
      if (serverAddress.Contains("127.0.0.1") && serverAddress.Contains(";")) {
        serverAddressList = serverAddress.Split(';');
        string nonLocalhostFlmAddress = serverAddressList.FirstOrDefault(i => i.Contains("127.0.0.1"));
        loc = Array.IndexOf(serverAddressList, nonLocalhostFlmAddress);
      }

      //Idenetified that the FLM address is with loop back address, replacing it with the host machine IP address
      if (loc < 0) {
        LMServerAddress = "";
      } else {
        var lastIp = serverAddressList[loc].Split('@');
        string portnumber = lastIp[0];

        IPAddress localHostIp;
        // Only a parsable loopback address is replaced. Any other entry leaves LMServerAddress as
        // the unmodified string returned by the license manager.
        if (IPAddress.TryParse(lastIp[1], out localHostIp) && IPAddress.IsLoopback(localHostIp)) {
          var hostUsingIp = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

          var ipString = (from _ip in hostUsingIp.AddressList where _ip.AddressFamily == AddressFamily.InterNetwork select portnumber + "@" + _ip).ToList();
          string strFLMHostMachineIP = string.Join(";", ipString.ToArray());

          //Replacing the loopback address with the FLM address, and joining them back together with the ';' seperator string
          LMServerAddress = string.Join(";", serverAddressList).Replace(serverAddressList[loc], strFLMHostMachineIP).TrimEnd(';');
        }
      }

      return LMServerAddress;
    }

    /// <summary>
    /// RegisterTools
    /// </summary>
    /// <param name="toolCreator">Tool Creator</param>
    /// <param name="info">HostAgentInfo</param>
    /// <param name="clientSessionTerminalId">terminal session id of client</param>
    /// <param name="isRequestFromClient">true when request from client false for server request</param>
    /// <param name="isRequestFromRemoteClient">is remote client</param>
    /// <param name="isRequestFromOC">is request from oc</param>
    public void RegisterTools(string toolCreator, HostAgentInfo info, int clientSessionTerminalId, bool isRequestFromClient, bool isRequestFromRemoteClient, bool isRequestFromOC) {
      int index = 0;
      int slotIndex = 0;

      bool isStartedViaService = PlatformServiceHub.Instance.ModeOfServerStart == ServerStartMode.Background;

      VmInfo config = GetToolsConfiguration(isRequestFromClient, isRequestFromRemoteClient, isStartedViaService, isRequestFromOC);

      foreach(ToolInfo toolInfo in config.Tools.Values) {
        // A tool with MaxInstances of 0 or less contributes no slots.
        for(int j = 0; j < toolInfo.MaxInstances; ++j) {
          // The index argument stays 0 for every slot, while slotIndex increases for each instance
          // across all tools. Unregister recomputes identities using its own running counter, so
          // the two numbering schemes must stay consistent.
          var t = new ToolSlot(toolCreator, toolInfo, slotIndex, info, config, index, clientSessionTerminalId);
          PlatformServiceHub.Instance.ResourceManager.Add(t);

          slotIndex++;
        }
      }
    }

    /// <summary>
    /// GetToolsConfiguration
    /// </summary>
    /// <param name="requestFromClient">true if request from client otherwise false</param>
    /// <param name="remoteClient">true if client is remote client otherwise false</param>
    /// <param name="isStartedViaService">whether toolslotmanager started as service or not</param>
    /// <param name="isRequestFromOC">is from oc</param>
    /// <returns>VmInfo</returns>
    public VmInfo GetToolsConfiguration(bool requestFromClient, bool remoteClient, bool isStartedViaService, bool isRequestFromOC) {
      XmlNode configNode;
      IConfiguration config = PlatformServiceHub.Instance.Configuration;

      // The configuration section depends on the registered product brand: toolAgent for Bas,
      // mockupVm for any other product.
      if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.Bas.ToString())) {
        configNode = config.GetNode("/configuration/toolAgent");
      } else {
        configNode = config.GetNode("/configuration/mockupVm");
      }

      List<VmInfo> configuration = Reader.GetToolsConfiguration(config,
                                                                configNode,
                                                                requestFromClient,
                                                                remoteClient,
                                                                isStartedViaService,
                                                                isRequestFromOC);

      // A null list from the reader is passed through as null. An empty list also yields null
      // through FirstOrDefault. Callers that iterate Tools will throw NullReferenceException in
      // either case.
      if (configuration == null) {
        return null;
      }

      return configuration.FirstOrDefault();
    }

    /// <summary>
    /// UnregisterHostAgent
    /// </summary>
    /// <param name="info">HostAgentInfo</param>
    public void UnregisterHostAgent(HostAgentInfo info) {
      Extension.Instance.UnregisterHostAgent(info);
    }

  }
}
