// Stand-in for a tool's connector as it runs inside the tool's virtual machine: it connects to the
// server's tool connector service and runs the commands it is given (ToolConnectorBase does all of
// that); no tool is prepared or stopped, since no tool runs here.
using JaldeMex.ProcessExpert.VmEssentials.Connector;

namespace JaldeMex.VmHost
{
    public class ToolConnector : ToolConnectorBase
    {
        public ToolConnector(ConstructorInfo info) : base(info)
        {
        }

        public bool Stopped { get; private set; }

        public override bool PreparationStage(bool inNormalMode, System.IntPtr handle1, System.IntPtr handle2) => true;

        public override bool StopConnector() => Stopped = true;
    }
}
