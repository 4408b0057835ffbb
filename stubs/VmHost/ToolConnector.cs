// Stand-in for a tool's connector as it runs inside the tool's virtual machine: it connects to the
// server's tool connector service and runs the commands it is given (ToolConnectorBase does all of
// that); no tool is prepared or stopped, since no tool runs here. Mono's duplex client runs each call
// of the service on the thread that reads the channel, so the one-way calls after which the connector
// calls the service again (Verify, Finish) run on a thread of their own, or that call's reply could
// not be read.
using System.ServiceModel;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Connector;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.VmHost
{
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ToolConnector : ToolConnectorBase, IToolConnector
    {
        public ToolConnector(ConstructorInfo info) : base(info)
        {
        }

        public bool Stopped { get; private set; }

        public override bool PreparationStage(bool inNormalMode, System.IntPtr handle1, System.IntPtr handle2) => true;

        public override bool StopConnector() => Stopped = true;

        void IToolConnector.AskToSendAlive() => Task.Run(() => AskToSendAlive());

        void IToolConnector.Execute(ToolCommandBase cmd) => Task.Run(() => Execute(cmd));

        void IToolConnector.Release() => Task.Run(() => Release());
    }
}
