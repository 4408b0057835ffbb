using ConcurrencyMode = System.ServiceModel.ConcurrencyMode;
using InstanceContextMode = System.ServiceModel.InstanceContextMode;
using ServiceBehavior = System.ServiceModel.ServiceBehaviorAttribute;

using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.ToolSlotManager {
  /// <summary>
  /// ToolConnectorService
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  [AutoIntegrate]
  public class ToolConnectorService : IToolConnectorService {
    /// <summary>
    /// Ping
    /// </summary>
    /// <returns>Status</returns>
    public bool Ping() {
      return true;
    }

    /// <summary>
    /// Verify if tool with specific identifier is registered; if not, original verify starts timer
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    public void Verify(string identity) {
      // If the identity is not registered, Extension starts a timer rather than failing the call.
      Extension.Instance.Verify(identity);
    }

    /// <summary>
    /// Called when tool starts to register him
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    public void Register(string identity) {
      // Every call here is forwarded unchanged to the shared Extension instance. Because the
      // service is per-call and allows concurrency, all state lives there.
      Extension.Instance.Register(identity);
    }

    /// <summary>
    /// Called when tool stops to unregister
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    public void Unregister(string identity) {
      Extension.Instance.Unregister(identity);
    }

    /// <summary>
    /// Called when tool sends display info
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    /// <param name="newInfo">DisplayInfo</param>
    public void UpdateDisplayInfo(string identity, DisplayInfo newInfo) {
      Extension.Instance.UpdateDisplayInfo(identity, newInfo);
    }

    /// <summary>
    /// Send event to HA
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    /// <param name="toolEvent">Event</param>
    public void SendEvent(string identity, ToolEventBase toolEvent) {
      Extension.Instance.SendEvent(identity, toolEvent);
    }

    /// <summary>
    /// Called when tool finished work
    /// </summary>
    /// <param name="identity">Identity of tool</param>
    /// <param name="result">Result</param>
    public void Finish(string identity, ToolCommandResultBase result) {
      // The result is passed on for the tool identified by identity. The identity should be one
      // that was registered through Register.
      Extension.Instance.Finish(identity, result);
    }

    /// <summary>
    /// Checks whether tool types registered in toolslotmanager for given machine
    /// </summary>
    /// <param name="toolType">toolType</param>
    /// <param name="machineName">machineName</param>
    /// <param name="identity">identity</param>
    /// <returns>true if registered</returns>
    public bool IsRegisterted(string toolType, string machineName, string identity) {
      // The method name is misspelled, but it is part of the service contract; renaming it would
      // break existing clients.
      return Extension.Instance.IsToolTypeRegistered(toolType, machineName, identity);
    }

    /// <summary>
    /// Checks whether given tool type is preparing already for given machine
    /// </summary>
    /// <param name="toolType">toolType</param>
    /// <param name="machineName">machineName</param>
    /// <param name="identity">identity</param>
    /// <returns>true if another tool type is preparing</returns>
    public bool IsOtherToolTypePreparing(string toolType, string machineName, string identity) {
      // This returns true when a different tool type is already preparing for the machine. Callers
      // use it to avoid preparing concurrently.
      return Extension.Instance.IsOtherToolTypePreparing(toolType, machineName, identity);
    }
  }
}
