using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.VmHost;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The tool slots of the started server: a host agent (the stand-in) registers through the host
    /// agent service the server hosts, and the console's Vm commands read its slots.
    /// </summary>
    public class ToolSlotTests : IClassFixture<ServerFixture>
    {
        /// <summary>Runs a Vm command of the console (they are not MEF exports, so the shell doesn't list them).</summary>
        private static string Console(Command command, params string[] args)
        {
            var output = new StringWriter();
            command.SetReaderWriter(null, new ConsoleWriter(output));
            command.Execute(args);
            return output.ToString();
        }

        [Fact]
        public void ARegisteredHostAgentGetsTheConfiguredSlotsAndStatusReportsThem()
        {
            var host = new HostAgent("localhost", 7);
            // Off the test's synchronization context, as the agent's own process would register.
            Task.Run(() => host.Register(Handler.Addresses[typeof(IHostAgentService)], "Server", 5)).Wait();
            var slot = Assert.Single(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
            Assert.Equal("ControlExpert", slot.ToolInfo.ToolId);
            Assert.Equal(7, slot.TerminalSessionId);
            Assert.Equal(FoundationEssentials.Resources.ResourcePriority.Normal, slot.ResourcePriority);

            Assert.Contains(slot.VmIdentity + " is not started", Console(new Status(), slot.VmIdentity));
            host.StartVm(slot.VmIndex);
            var status = Console(new Status(), slot.VmIdentity);
            Assert.Contains(slot.VmIdentity + " is running", status);
            Assert.Contains(slot.Identity + " is " + slot.State, status);
            Assert.Contains("This Vm doesn't support Wrap protocol", Console(new Display(), slot.VmIdentity));
            Assert.Contains("nowhere not found", Console(new Status(), "nowhere"));

            host.Service.Unregister("Server", host.HostAgentInfo, 7);
            Assert.Empty(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
        }
    }
}
