/*
 * Drives the server's tool slots end to end through the shared ServerFixture. A HostAgent
 * registers with the server's host agent service, and the test reads the one ToolSlot the resource
 * manager then offers. That slot's machine is then worked through console Vm commands, tool
 * commands run in a server context, and command-service requests sent with server.Send. Console
 * runs a command either directly or through the Shell and returns what it wrote, and WithHostAgent
 * brackets a test body with registration and unregistration. InContext and Answering run work
 * inside a server context, with console answers scripted up front. Tests depend on exactly one
 * ToolSlot existing while an agent is registered and none afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.ToolSlotManager.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Connector;
using JaldeMex.ProcessExpert.VmEssentials.Exceptions;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.VmHost;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The tool slots of the started server: a host agent (the stand-in) registers through the host
    /// agent service the server hosts, and the console's Vm commands work its machines through it.
    /// The commands the shell runs only with the server stopped (OnlyServiceHost) are run by themselves.
    /// </summary>
    public class ToolSlotTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Shared across the class's tests; used to send command-service requests under the
        /// "Global" system.
        /// </summary>
        private readonly ServerFixture server;

        public ToolSlotTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>What a Vm command of the console writes, run by itself (<paramref name="command"/>) or as the shell finds it.</summary>
        private static string Console(Command command, params string[] args)
        {
            // A fresh StringWriter per call, so the returned text holds only what this one command
            // wrote.
            var output = new StringWriter();
            // A null command goes through the shell: "Vm" is put in front of the arguments, so
            // Console(null, "Status", "nowhere") runs "Vm Status nowhere".
            if (command == null)
            {
                Shell.Writer = new ConsoleWriter(output);
                // The shell learns its commands before Execute, so it can resolve "Vm" and its
                // sub-command by name.
                Shell.LearnCommands();
                Shell.Execute(new[] { "Vm" }.Concat(args).ToArray(), null, false);
                // The shell's writer is set back to null after the run, so later shell calls don't
                // write into this call's StringWriter.
                Shell.Writer = null;
                return output.ToString();
            }

            // On the direct path the writer goes on the command instance itself, and the arguments
            // are passed without the "Vm" prefix; the first is usually the Vm identity.
            command.Writer = new ConsoleWriter(output);
            command.Execute(args);
            return output.ToString();
        }

        /// <summary>
        /// Runs the test with the stand-in host agent registered (its configured slot), then unregisters it; its
        /// session stays open until the server stops.
        /// </summary>
        private static void WithHostAgent(Action<HostAgent, ToolSlot> test)
        {
            // The 7 is the terminal session; it comes back as the slot's TerminalSessionId and is
            // passed again to Unregister.
            var host = new HostAgent("localhost", 7);
            // Registers at the address the server's handler publishes for IHostAgentService, under
            // the server name "Server".
            host.Register(Handler.Addresses[typeof(IHostAgentService)], "Server", 5);
            try
            {
                // Single() throws unless the resource manager offers exactly one ToolSlot, so a
                // registration left over from another test fails here rather than later.
                test(host, PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>().Single());
            }
            finally
            {
                // In finally, so the slot is withdrawn even when the test body throws, and the
                // next test's Single() still finds exactly one.
                host.Service.Unregister("Server", host.HostAgentInfo, 7);
            }
        }

        /// <summary>
        /// Registers and unregisters by hand, not through WithHostAgent, so it can assert that the
        /// slot list is empty after unregistering.
        /// </summary>
        [Fact]
        public void ARegisteredHostAgentGetsTheConfiguredSlotsUntilItUnregisters()
        {
            var host = new HostAgent("localhost", 7);
            host.Register(Handler.Addresses[typeof(IHostAgentService)], "Server", 5);
            var slot = Assert.Single(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
            Assert.Equal("ControlExpert", slot.ToolInfo.ToolId);
            Assert.Equal(7, slot.TerminalSessionId);
            Assert.Equal(FoundationEssentials.Resources.ResourcePriority.Normal, slot.ResourcePriority);

            // The slot's machine has no Wrap parameters yet, so Display refuses it.
            Assert.Contains("This Vm doesn't support Wrap protocol", Console(new Display(), slot.VmIdentity));
            // An identity no slot has is reported as not found rather than throwing.
            Assert.Contains("nowhere not found", Console(null, "Status", "nowhere"));
            Assert.Contains(slot.VmIdentity + " is stopped", Console(null, "Status", slot.VmIdentity));
            // The console completes the command's first argument with the Vm.
            Assert.Equal("Vm Status " + slot.VmIdentity, Shell.Complete(new[] { "Vm", "Status" }));

            // Unregistering with the same server name and session 7 withdraws the configured slot.
            host.Service.Unregister("Server", host.HostAgentInfo, 7);
            Assert.Empty(PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>());
        }

        /// <summary>
        /// The refused SendCommand and the refused batch record nothing with the agent, which is
        /// why the sent commands are read at indexes 0 and 1.
        /// </summary>
        [Fact]
        public void AStartedVmTakesCommandsAndBatchesUntilItIsStopped()
        {
            WithHostAgent((host, slot) =>
            {
                var vm = slot.VmIdentity;
                // Sent before Start, so the console refuses it.
                Assert.Contains("The Vm is not started", Console(new SendCommand(), vm, "CopyFrom", "5000", "a", "b"));

                Console(new Start(), vm);
                Assert.Contains(vm + " is running", Console(null, "Status", vm));
                Console(new SendCommand(), vm, "CopyFrom", "5000", "a", "b");
                // A unique temp folder; the "N" format gives 32 hex digits without hyphens.
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                // The folder is still empty, so CopyAndExecBatch finds no Batch.bat and reports
                // it.
                Assert.Contains("File not found", Console(new CopyAndExecBatch(), vm, folder));
                File.WriteAllText(Path.Combine(folder, "Batch.bat"), "echo");
                // A file one folder down, to check that files below the batch folder are listed by
                // their relative path.
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "x")).FullName, "y.txt"), "y");
                Console(new CopyAndExecBatch(), vm, folder);
                Assert.Equal("CopyFrom 5000 a b", host.SentCommands[0]);
                // The batch command is the folder path, a space, then its files, including
                // x\y.txt.
                Assert.StartsWith(folder + " ", host.SentCommands[1]);
                Assert.Contains(Path.Combine("x", "y.txt"), host.SentCommands[1]);

                // Stopped through the shell; Status then reports "not started" instead of
                // "running".
                Console(null, "Stop", vm);
                Assert.Contains(vm + " is not started", Console(null, "Status", vm));
                // The agent gone while its slots stay: its machine can't be reached.
                host.Service.UnregisterHostAgent(host.HostAgentInfo);
                // The slot is still in the resource list, but with no agent behind it the status
                // becomes "unreachable".
                Assert.Contains(vm + " is unreachable", Console(null, "Status", vm));
            });
        }

        /// <summary>
        /// Use looks up the slot's agent, and with none registered it throws, naming the Vm
        /// identity in the message.
        /// </summary>
        [Fact]
        public void ASlotWhoseHostAgentIsGoneIsRefusedWithTheMachineItCannotReach()
        {
            WithHostAgent((host, slot) =>
            {
                host.Service.UnregisterHostAgent(host.HostAgentInfo);

                Assert.Equal("Cannot get HostAgent from " + slot.VmIdentity, Assert.Throws<InvalidOperationException>(() => slot.Use(new List<IConstraint>())).Message);
            });
        }

        /// <summary>What <paramref name="job"/> gives, run in a context of the server's, as a client's request runs.</summary>
        private static T InContext<T>(Func<T> job)
        {
            // Run's callback returns a bool, so the job's value is captured in this local and
            // returned after Run.
            var result = default(T);
            // Runs in the global context with its System set to the global name, as a client's
            // request would; the callback returns true.
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c => { result = job(); return true; });
            return result;
        }

        /// <summary>A console command answered with <paramref name="answers"/>, run in a context of the server's (the display info reads its caller).</summary>
        private static string Answering(Command command, string answers, params string[] args)
        {
            // Set before the run: each prompt reads the next line of answers, so "yes\n" answers
            // the first prompt with yes.
            command.Reader = new ConsoleReader(new StringReader(answers));
            return InContext(() => Console(command, args));
        }

        /// <summary>
        /// Gives the slot's machine Wrap parameters, then checks Display, Edit, Clone, ListClones
        /// and a Start filtered by clone user.
        /// </summary>
        [Fact]
        public void AWrapVmIsDisplayedEditedAndClonedThroughTheViewerAndStartsAsItsClone()
        {
            WithHostAgent((host, slot) =>
            {
                var vm = slot.VmIdentity;
                // A machine whose screen is shown through Wrap, with its credentials, as its configuration gives them.
                foreach (var parameter in new[] { "wrapPortBase=5900", "numScreens=1", "user=pes", "domain=plant", "password=secret" })
                {
                    // Each "key=value" pair is split at '=' into the parameter name and its value.
                    slot.VmInfo.Parameters[parameter.Split('=')[0]] = parameter.Split('=')[1];
                }
                // The agent reports a Wrap display at localhost:5900 for the machine at this
                // slot's index.
                host.Displays[slot.VmIndex] = new WrapInfo { Address = "localhost", Port = 5900 };
                // Display needs the Vm started, even with Wrap configured.
                Assert.Contains("The Vm is not started", Console(new Display(), vm));
                Console(new Start(), vm);
                // With numScreens=1, screen "1" is refused with this range message.
                Assert.Contains("Screen number outside of range: 0-1", Console(new Display(), vm, "1"));
                // Run in a server context because the display info reads its caller; with no
                // screen argument and no answers, it writes nothing.
                Assert.Empty(Answering(new Display(), string.Empty, vm));
                // Stopped before editing and cloning, so the later checks of StartedVms show that
                // neither of them starts it.
                Console(null, "Stop", vm);

                // Edit asks to save, is answered yes, and leaves the machine unstarted.
                Assert.Contains("Do you want to save the Vm changes?", Answering(new Edit(), "yes\n", vm));
                Assert.Empty(host.StartedVms);
                // Saved under other credentials: a blank domain keeps the machine's.
                var cloned = Answering(new Clone(), "yes\n\npes\n\nops\nsecret2\nsecret2\nyes\n", vm);
                // The answers first give the machine's own user, which is refused with this
                // message; later lines give a new user, its password twice, and a final yes.
                Assert.Contains("Cannot use the same credentials, try again.", cloned);
                Assert.Empty(host.StartedVms);
                // The saved clone lists its user as ops and has no domain line, because its domain
                // was left blank.
                var listed = Answering(new ListClones(), string.Empty, vm);
                Assert.Contains("user : ops", listed);
                Assert.DoesNotContain("domain :", listed);

                // Start with a user filter picks a clone; a user no clone has is reported.
                Assert.Contains("No clone matching", Console(new Start(), vm, "user", "nobody"));
                // "OPS" finds the clone saved as "ops", and the agent receives the user as given
                // in the filter.
                Console(new Start(), vm, "user", "OPS");
                Assert.Equal("OPS", host.VmParameters[slot.VmIndex]["user"]);
                Assert.Contains(slot.VmIndex, host.StartedVms);
            });
        }

        /// <summary>
        /// Agent reports resolve their user through a client session on the machine they name.
        /// </summary>
        [Fact]
        public void AHostAgentsReportsGoToTheAuditTrailUnderTheUserOfASessionOnItsMachine()
        {
            WithHostAgent((host, slot) =>
            {
                var session = Guid.NewGuid();
                // A session for the server's own host name, logged in as "operator"; the reports
                // below are attributed to this user.
                ServiceHub.Instance.SessionManager.Add(new ClientSession(session, new UserInfo { LoginId = "operator" }, ClientType.Engineering, Dns.GetHostName(), 0));
                // Taken before the reports, so the trail read below holds only this test's entries
                // and later ones.
                var since = DateTime.Now;
                // Reported under the agent's machine, "localhost": the server's own machine, where the session is.
                var machine = host.HostAgentInfo.MachineName;
                // NotifyStart opens an action, recorded as Running with its message formatted from
                // the arguments.
                host.Service.NotifyStart(machine, "Start", "Starting {0}", slot.VmIdentity);
                host.Service.NotifyEventWithUser(machine, TrailSeverity.Warning, "{0} is slow", slot.VmIdentity);
                // Reported under the Vm's identity: the machine is the part before its session.
                host.Service.NotifyEventWithUser(slot.VmIdentity, TrailSeverity.Warning, "{0} is idle", slot.VmIdentity);
                // NotifyResult closes that action as Completed, under the machine as its entity.
                host.Service.NotifyResult(machine, TrailState.Completed);
                // Removed before the trail is read; the entries already carry the user they were
                // written with.
                ServiceHub.Instance.SessionManager.Remove(session);

                var trail = AuditTrail.Read(since, DateTime.MaxValue);
                Assert.Contains(trail, e => e.User == "operator" && e.Data.State == TrailState.Running && e.Data.Message == "Starting " + slot.VmIdentity);
                Assert.Contains(trail, e => e.User == "operator" && e.Severity == TrailSeverity.Warning && e.Data.Message == slot.VmIdentity + " is slow");
                Assert.Contains(trail, e => e.User == "operator" && e.Data.Message == slot.VmIdentity + " is idle");
                Assert.Contains(trail, e => e.Data.Entity == machine && e.Data.Action == "Start" && e.Data.State == TrailState.Completed);
            });
        }

        /// <summary>
        /// AutoTest on a stopped Vm starts it, sends the test, and stops it again; on a running Vm
        /// it is refused.
        /// </summary>
        [Fact]
        public void AnAutoTestRunsOnAStoppedVmAndStopsItAgainButLeavesARunningVmAlone()
        {
            WithHostAgent((host, slot) =>
            {
                // The agent receives one "autotest <index>" command, and StartedVms is empty
                // afterwards.
                Console(null, "AutoTest", slot.VmIdentity);
                Assert.Equal(new[] { "autotest " + slot.VmIndex }, host.SentCommands);
                Assert.Empty(host.StartedVms);

                Console(new Start(), slot.VmIdentity);
                // Started first, so AutoTest is refused and no second command reaches the agent.
                Assert.Contains("is already started", Console(null, "AutoTest", slot.VmIdentity));
                Assert.Single(host.SentCommands);
            });
        }

        /// <summary>
        /// Watchers and metrics reach agents in IntegratedAgents, without any registration through
        /// the host agent service.
        /// </summary>
        [Fact]
        public void ThePriorityWatcherAndTheMetricsGoToTheHostAgentsRunningInTheServer()
        {
            var host = new HostAgent("localhost", 7);
            // Added directly and removed in finally, so other tests don't see this agent.
            PlatformServiceHub.Instance.IntegratedAgents.Add(host);
            try
            {
                // Priority with no argument starts the priority watcher, and "stop" ends it;
                // Diagnostic start and stop do the same for metrics.
                Console(new Priority());
                Console(null, "Diagnostic", "start", "1000");
                Assert.True(host.PriorityWatched && host.MetricsCollected);

                Console(new Priority(), "stop");
                Console(null, "Diagnostic", "stop");
                Assert.False(host.PriorityWatched || host.MetricsCollected);
            }
            finally
            {
                PlatformServiceHub.Instance.IntegratedAgents.Remove(host);
            }
        }

        /// <summary>
        /// Covers a tool connected to its slot through ToolConnector: display resize, tool
        /// commands, idling, release and a failed stop.
        /// </summary>
        [Fact]
        public void AConnectedToolResizesItsDisplayAndItsIdleSlotIsReleasedThroughIt()
        {
            WithHostAgent((host, slot) =>
            {
                // Built from the slot's own tool and Vm info with session 7, so the server matches
                // the connector to this slot.
                var tool = new ToolConnector(new ConstructorInfo { ToolInfo = slot.ToolInfo, VmInfo = slot.VmInfo, TerminalSessionId = 7, Logger = NLog.LogManager.GetLogger("Tool") });
                // Kept so the test can read the display info that resizes change.
                var windows = new WindowManager();
                var address = Handler.Addresses[typeof(IToolConnectorService)];
                // No ToolConnectorServicePort is configured: the connector takes the service two ports above the server's.
                tool.Connect("Server", new UriBuilder(address) { Port = address.Port - 2, Path = "/" }.ToString(), "localhost", slot.VmIndex, 1);
                // Gives the connector a file transfer and this window manager; the other parts are
                // left null.
                tool.Assign(new FileTransfer(), null, windows, null);
                // Sent through the command service to the slot's identity; the server hands it to
                // the connector, which reports a minimum width of 800.
                var resized = server.Send("Global", s => s.ExecuteCommand(new ResizeDisplayArea { ToolIdentity = slot.Identity, RequestedWidth = 800, RequestedHeight = 600 }));
                Assert.Equal(800, ((ResultObject<DisplayInfo>)resized).Result.MinWidth);

                // Taken as a tool's command takes its slot: the command runs in the machine and answers from there.
                slot.Use(new List<IConstraint>());
                // Echo with text runs in the machine and succeeds.
                Assert.True(InContext(() => slot.Execute(new Echo { Text = "x" })).HasSucceeded);
                // Echo with no text fails, and the failure arrives as an ExecuteException carrying
                // the command's Error.
                Assert.Equal("Nothing to echo", Assert.Throws<ExecuteException>(() => InContext(() => slot.Execute(new Echo()))).Result.Error);
                // Once marked for idle, the slot refuses further tool commands with
                // InvalidOperationException.
                slot.MarkForIdle(EntityStage.None);
                Assert.Throws<InvalidOperationException>(() => InContext(() => slot.Execute(new Echo { Text = "x" })));
                Assert.Contains(slot.Identity + " with Priority Normal", Console(new GetIdleSlots()));
                // Releasing the idle slot frees it, and the connector's display returns to a
                // minimum width of 640.
                Console(new ReleaseToolSlot(), slot.Identity);
                Assert.Equal(ResourceState.Free, slot.State);
                Assert.Equal(640, windows.DisplayInfo.MinWidth);

                // A stop that fails reports the machine failed: its tool is let go, and a command finds none to run on.
                Console(null, "Stop", slot.VmIdentity);
                // The second Stop is on a stopped machine, so it fails; that failure lets the tool
                // go.
                Console(null, "Stop", slot.VmIdentity);
                // The slot is taken again, but with no tool connected the command throws
                // ServerException.
                slot.Use(new List<IConstraint>());
                Assert.Throws<ServerException>(() => InContext(() => slot.Execute(new Echo { Text = "x" })));
            });
        }

        /// <summary>
        /// Unlike the connected case above, a slot with no connector goes straight to Idle when
        /// marked.
        /// </summary>
        [Fact]
        public void ASlotInUseWhoseToolIsNotConnectedIsMarkedIdle()
        {
            WithHostAgent((host, slot) =>
            {
                slot.Use(new List<IConstraint>());
                slot.MarkForIdle(EntityStage.None);
                Assert.Equal(ResourceState.Idle, slot.State);
            });
        }

        /// <summary>A tool command as the tools' parts write theirs: it runs in the machine and answers what it did.</summary>
        [DataContract(Namespace = "urn:pe-tests")]
        public class Echo : ToolCommandBase
        {
            /// <summary>
            /// Serialized with the command, so the text travels to the machine where Execute runs.
            /// </summary>
            [DataMember]
            public string Text { get; set; }

            /// <summary>
            /// Succeeds exactly when Text is non-null, so an empty string still succeeds; a null
            /// Text gives "Nothing to echo".
            /// </summary>
            protected override ToolCommandResultBase Execute() => new ToolCommandResultBase { HasSucceeded = Text != null, Error = Text == null ? "Nothing to echo" : null };
        }

        /// <summary>
        /// A machine with no tool slot is reported as a failed result, not as a fault.
        /// </summary>
        [Fact]
        public void CollectingTheLogsOfAMachineWithoutToolSlotsComesBackFailed()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new CollectVMLogs { MachineName = "nowhere", TempDestinationVmLogPath = Path.GetTempPath() }));

            Assert.False(result.IsSuccess);
            Assert.Null(result.Fault);
        }

        [Fact]
        public void AStartedMachinesLogsAreCopiedIntoTheDestinationAndAStoppedMachineGivesNone()
        {
            WithHostAgent((host, slot) =>
            {
                // A fresh folder for the agent's disks; GuestFile maps a guest path under it.
                host.Disks = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                // The machine's logs, where the command looks for them: the metrics under the server's log path in the machine's profile.
                var metrics = host.GuestFile(slot.VmIndex, @"C:\Users\PES\AppData\Local\JaldeMex\ProcessExpert\Logs\VBoxMetrics.log");
                Directory.CreateDirectory(Path.GetDirectoryName(metrics));
                File.WriteAllText(metrics, "metrics");
                var ucmerr = host.GuestFile(slot.VmIndex, @"C:\ProgramData\JaldeMex\CommonControlExpert\ucmerr.log");
                Directory.CreateDirectory(Path.GetDirectoryName(ucmerr));
                File.WriteAllText(ucmerr, "ucmerr");
                // Put inside the disks folder, so one temp folder holds both the guest files and
                // the copies.
                var destination = Directory.CreateDirectory(Path.Combine(host.Disks, "collected")).FullName;
                var collect = new CollectVMLogs { MachineName = slot.VmIdentity, TempDestinationVmLogPath = destination };
                // While the machine is stopped, the collection comes back as not successful.
                Assert.False(server.Send("Global", s => s.ExecuteCommand(collect)).IsSuccess);

                Console(new Start(), slot.VmIdentity);
                var result = (ResultObject<CollectedVMLogInfo>)server.Send("Global", s => s.ExecuteCommand(collect));
                // Copies are named after the Vm identity, ucmerr.log becomes _UnityUcmErr.log, and
                // the ucmerr copy comes first.
                Assert.Equal(new[] { slot.VmIdentity + "_UnityUcmErr.log", slot.VmIdentity + "_VBoxMetrics.log" }, result.Result.CollectedVMLogs.Select(Path.GetFileName));
                // The contents show that each copy came from its own guest file.
                Assert.Equal(new[] { "ucmerr", "metrics" }, result.Result.CollectedVMLogs.Select(File.ReadAllText));
            });
        }
    }
}
