/*
 * Carries the values a connector is constructed with: a logger, the tool and VM descriptions, an
 * index, an instance number, two license flags and a terminal session id.
 */
using NLog;
using JaldeMex.ProcessExpert.VmEssentials.Info;

namespace JaldeMex.ProcessExpert.VmEssentials.Connector
{
    public class ConstructorInfo
    {
        public Logger Logger { get; set; }

        public ToolInfo ToolInfo { get; set; }

        public VmInfo VmInfo { get; set; }

        public int Index { get; set; }

        public int InstanceNumber { get; set; }

        public bool TrailLicenseUsed { get; set; }

        public bool IsLicenseTypeModified { get; set; }

        public int TerminalSessionId { get; set; }
    }
}
