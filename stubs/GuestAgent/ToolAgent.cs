// Stand-in for the guest agent's ToolAgent (the agent inside a guest machine that hosts the tool
// connectors in the client's panels). No guest machine and no tool connector exist here: the agent
// has no tools, so all of them count as disconnected, and no tool connector is valid or alive.
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.ProcessExpert.GuestAgent
{
    public class ToolAgent : IToolAgent
    {
        public ToolAgent(IntPtr primaryPanelHandle, IntPtr secondaryPanelHandle, bool isOC)
        {
        }

        public void AskToSendAlive() { }

        public void RequestShutdown(bool reboot, VmInfo vmInfo) { }

        public void AfterWakeup(string machineName, int vmIndex, VmInfo vmInfo, string serverAddress) { }

        public void PerformAutoTests() { }

        public void BeforeSleep() { }

        public string ApplyLicenses(VmInfo vmInfo) { return "No guest agent on this machine"; }

        public void ApplyUserExtensions(int vmIndex) { }

        public string CopyAndExecBatch(string path, IEnumerable<string> files) { return string.Empty; }

        public bool AllToolsDisconnected() { return true; }

        public bool GetIsValidToolConnector(ToolInfo toolInfo) { return false; }

        public bool IsParticipantProcessAlive(ToolInfo toolInfo) { return false; }

        public void StartMetricCollection(double frequency) { }

        public void StopMetricCollection(string ipAdress) { }

        public void WatchProcessPriority(double frequency) { }

        public void RemoveProcessPrioritySetter() { }
    }
}
