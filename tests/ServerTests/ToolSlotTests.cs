using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.ToolSlotManager.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.VmHost;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The tool slots of the started server: a host agent (the stand-in) registers through the host
    /// agent service the server hosts, and the console's Vm commands read its slots. (What asks the
    /// agent back, such as Status of a registered machine, waits out the send timeout: when no call
    /// of the agent is in progress, Mono's server side of the net.tcp duplex channel reads the
    /// agent's reply as a new request, "DispatchOperation '*' ... requires Invoker".)
    /// </summary>
    public class ToolSlotTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ToolSlotTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>What a Vm command of the console writes, run by itself (<paramref name="command"/>) or as the shell finds it.</summary>
        private static string Console(Command command, params string[] args)
        {
            var output = new StringWriter();
            if (command == null)
            {
                Shell.Writer = new ConsoleWriter(output);
                Shell.LearnCommands();
                Shell.Execute(new[] { "Vm" }.Concat(args).ToArray(), null, false);
                Shell.Writer = null;
                return output.ToString();
            }

            command.SetReaderWriter(null, new ConsoleWriter(output));
            command.Execute(args);
            return output.ToString();
        }

        [Fact]
        public void ARegisteredHostAgentGetsTheConfiguredSlotsUntilItUnregisters()
        {
            var host = new HostAgent("localhost", 7);
            host.Register(Handler.Addresses[typeof(IHostAgentService)], "Server", 5);
            var slot = Assert.Single(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
            Assert.Equal("ControlExpert", slot.ToolInfo.ToolId);
            Assert.Equal(7, slot.TerminalSessionId);
            Assert.Equal(FoundationEssentials.Resources.ResourcePriority.Normal, slot.ResourcePriority);

            Assert.Contains("This Vm doesn't support Wrap protocol", Console(new Display(), slot.VmIdentity));
            Assert.Contains("nowhere not found", Console(null, "Status", "nowhere"));
            Assert.Contains(slot.VmIdentity + " is stopped", Console(null, "Status", slot.VmIdentity));

            host.Service.Unregister("Server", host.HostAgentInfo, 7);
            Assert.Empty(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
        }

        [Fact]
        public void CollectingTheLogsOfAMachineWithoutToolSlotsComesBackFailed()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new CollectVMLogs { MachineName = "nowhere", TempDestinationVmLogPath = Path.GetTempPath() }));

            Assert.False(result.IsSuccess);
            Assert.Null(result.Fault);
        }
    }
}
