/*
 * Exercises repository tool commands through a real tool connector that registers with the started
 * server's tool connector service. Sent fills a command with a floating local content holding
 * main.st. Run hands a command to the connector through Extension.Instance and checks the result's
 * type. The nested command classes do the tool's side of the work by writing, removing, exporting
 * or appending to files. One test instead checks how a client copy of LocalProjectContent takes a
 * deserialized flag on Reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.VmHost;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The repository's tool commands, run by a tool connector (the VM's, stubs/VmHost) that has
    /// registered with the started server's tool connector service: the server's tool slot
    /// manager hands the command over and gets the result back through that service.
    /// </summary>
    public sealed class RepositoryTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit constructs the class anew for every test, so each test connects its own connector
        /// in the constructor.
        /// </summary>
        private readonly ToolConnector connector;

        public RepositoryTests(ServerFixture server)
        {
            // The machine's process holds the tool's commands before its connector describes its contracts.
            Assert.NotNull(typeof(IsModified).Assembly);
            // The connector describes itself as a ControlExpert tool on the MockupVm.4.4 machine,
            // logging to the Vm logger.
            connector = new ToolConnector(new VmEssentials.Connector.ConstructorInfo { ToolInfo = new ToolInfo("ControlExpert"), VmInfo = new VmInfo("MockupVm.4.4"), Logger = NLog.LogManager.GetLogger("Vm"), TerminalSessionId = 3 });
            // The connector looks for the tool connector service two ports above the address it is given.
            var service = Handler.Addresses[typeof(IToolConnectorService)];
            // Path is reset to the root, so only scheme, host and the lowered port remain of the
            // service's address.
            connector.Connect("Server", new UriBuilder(service) { Port = service.Port - 2, Path = "/" }.Uri.ToString(), "localhost", 0, 5);
            var transfer = new FileTransfer();
            // The connector gets a file transfer, a provider over that same transfer with a
            // read-only configuration, and a window manager; the last argument is null.
            connector.Assign(transfer, new Provider(transfer, new ReadOnlyConfiguration()), new WindowManager(), null);
        }

        // The connector stays registered until the server stops: its Unregister waits out the
        // send timeout under Mono's net.tcp duplex channel.

        /// <summary>The command as the server sends it: a content of the system's repository with the program in it.</summary>
        private static T Sent<T>(T command) where T : AccessContent
        {
            // The content is created in the RepoTest system's context; the callback attaches it to
            // the command and returns true.
            ServiceHub.Instance.Run("RepoTest", new ContextInfo { System = "RepoTest" }, c =>
            {
                var content = DomainRoot.CreateFloatingLocalContent<LocalContent>();
                // Each call makes a new content whose only file is main.st holding rung 1.
                content.AddFile("main.st", new MemoryStream(Encoding.UTF8.GetBytes("rung 1")));
                command.Content = content;
                return true;
            });
            return command;
        }

        private T Run<T>(ToolCommandBase command) where T : ToolCommandResultBase
        {
            // The command runs under the connector's identity; Assert.IsType fails the test for
            // any other result type and otherwise returns the result typed.
            return Assert.IsType<T>(Extension.Instance.Execute(connector.Identity, () => connector.Execute(command), () => false, () => true));
        }

        [Fact]
        public void IsModifiedTellsWhetherTheToolWroteAFileOfTheCachedContent()
        {
            // A fresh content that the tool never touched reports no change.
            var unchanged = Run<ModifiedResult>(Sent(new IsModified()));
            Assert.True(unchanged.HasSucceeded, unchanged.Error);
            Assert.False(unchanged.Modified);

            // EditProgram rewrites main.st before the check, so the same question must now report
            // a change.
            var written = Run<ModifiedResult>(Sent(new EditProgram()));
            Assert.True(written.HasSucceeded, written.Error);
            Assert.True(written.Modified);
        }

        [Fact]
        public void AFileExportedFromTheMachineIsImportedBack()
        {
            // ExportProgram writes rung 9 on the tool's side; reading ServerFilepath shows the
            // file reached the server.
            var exported = Run<ExportResult>(new ExportProgram());
            Assert.True(exported.HasSucceeded, exported.Error);
            Assert.Equal("rung 9", File.ReadAllText(exported.ServerFilepath));

            // The exported server path is sent back, the tool appends checked, and the server copy
            // shows the file went both ways.
            var imported = Run<ExportResult>(new ImportProgram { ServerFilepath = exported.ServerFilepath });
            Assert.True(imported.HasSucceeded, imported.Error);
            Assert.Equal("rung 9 checked", File.ReadAllText(imported.ServerFilepath));
        }

        [Fact]
        public void RemovingAFileTheContentDoesNotHoldFailsTheCommand()
        {
            // The content holds only main.st, so Remove fails; although Execute would return
            // success, the result reports failure with the remove error.
            var result = Run<AccessContentResult>(Sent(new RemoveProgram()));

            Assert.False(result.HasSucceeded);
            Assert.Contains("The content doesn't have a file with identifier missing.st", result.Error);
        }

        [Fact]
        public void AClientsCopyOfASupervisionProjectContentTakesTheFlagTheServerSentOnReload()
        {
            // The XML is the content as the server serializes it, with IsSubProjectInclude set to
            // true.
            var xml = "<LocalProjectContent xmlns=\"JaldeMex.ProcessExpert.Vjc.Repository\"><IsSubProjectInclude>true</IsSubProjectInclude></LocalProjectContent>";
            var sent = (LocalProjectContent)new DataContractSerializer(typeof(LocalProjectContent)).ReadObject(XmlReader.Create(new StringReader(xml)));
            var copy = new LocalProjectContent();
            var changed = new List<string>();
            copy.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // The copy is reloaded twice from the same source, with a flush after each reload so
            // queued change events reach the handler.
            copy.Reload(sent);
            copy.FlushEventsQueue();
            copy.Reload(sent);
            copy.FlushEventsQueue();

            Assert.True(copy.IsSubProjectInclude);
            // Exactly one notification means the second reload, with an unchanged value, raised
            // nothing.
            Assert.Equal(new[] { "IsSubProjectInclude" }, changed);
        }

        /// <summary>A tool's command that writes the content's program, then asks whether it changed.</summary>
        private class EditProgram : IsModified
        {
            /// <summary>
            /// Writes rung 2 over main.st and moves its write time a minute ahead, then lets
            /// IsModified judge the edited folder.
            /// </summary>
            protected override ToolCommandResultBase Execute()
            {
                File.WriteAllText(Path.Combine(LocalPath, "main.st"), "rung 2");
                File.SetLastWriteTime(Path.Combine(LocalPath, "main.st"), DateTime.Now.AddMinutes(1));
                return base.Execute();
            }
        }

        /// <summary>
        /// Removes a file that content built by Sent never holds.
        /// </summary>
        private class RemoveProgram : AccessContent
        {
            protected override ToolCommandResultBase Execute()
            {
                Remove("missing.st");
                return new AccessContentResult { HasSucceeded = true };
            }
        }

        private class ExportProgram : ExportFile
        {
            protected override ToolCommandResultBase Execute()
            {
                // A GUID name keeps each run's exported file apart.
                LocalFilepath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".st");
                File.WriteAllText(LocalFilepath, "rung 9");
                return new ExportResult { HasSucceeded = true };
            }
        }

        private class ImportProgram : ImportExportFile
        {
            protected override ToolCommandResultBase Execute()
            {
                // The appended text is what the test later finds in the server's copy of the file.
                File.AppendAllText(LocalFilepath, " checked");
                return new ExportResult { HasSucceeded = true };
            }
        }
    }
}
