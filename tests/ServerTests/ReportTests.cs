/*
 * Drives the server's report generation end to end. Each test creates a fresh system through the
 * console, may seed it with an application folder, a topology station or a supervision project,
 * and fetches report data the way the client does. It then sends a GenerateReport command whose
 * feedback request is answered with a reply naming a temporary PDF path. Finally it checks the
 * written file's text for the header and the domain section. Tests share only the started server,
 * since every test works on a system it created itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// One ServerFixture is shared by all tests of the class, so the server starts once and each
    /// test adds its own system to it.
    /// </summary>
    public class ReportTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ReportTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>The report's details as the client's report dialog fills them in.</summary>
        private static SystemReportDetails Details(string name, string file) =>
            new SystemReportDetails { FileFormat = "pdf", FileName = file, SystemName = name, Author = "tester", PageSize = "A4", PageOrientation = "Portrait", Header = "Plant report", ImageLogo = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "ZallanexLogo.jpg") };

        [Fact]
        public void ASystemsReportIsWrittenAsPdf()
        {
            // The console's output carries the new system's identifier after its first colon;
            // element one of the split, trimmed, is that identifier, and output without a colon
            // would make the index fail.
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            // The system is looked up in the global namespace by identifier; its Namespace then
            // addresses every later command.
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);
            // A random file name under the temp folder keeps reports of different tests and runs
            // apart.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            var reply = new ReportFeedbackReply
            {
                SystemReportDetails = Details(name, file)
            };

            // The answering lambda plays the client. It replies to the server's feedback request
            // with success and the same path the details name, while the command carries the
            // prepared reply as its input.
            var result = ApplicationTests.SendAnswering(server, system.Namespace, r => new GenerateReportFeedbackReply { IsSuccess = true, PathInfo = file }, s => s.ExecuteCommand(new GenerateReport { Target = system, Reply = reply }));

            // The failure reason becomes the assertion message, so a failed generation shows why.
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The PDF is read as plain text; the checks below need the header text to appear in it
            // literally.
            var pdf = File.ReadAllText(((GenerateReportResult)result).ReportPath);
            // Every PDF file begins with the %PDF marker.
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Plant report", pdf);
        }

        [Fact]
        public void AnApplicationsFoldersAsTheClientFetchesThemAreReported()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);
            // The application root is created only when the system has none, and inside the
            // system's own context, so it lands in that namespace.
            ServiceHub.Instance.Run(system.Namespace, new ContextInfo { System = system.Namespace }, c => { if (!c.DataProvider.All<ApplicationRoot>().Any()) ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
            var root = new Context(ServerFixture.ConnectionString, system.Namespace).First<ApplicationRoot>();
            // The folder is made through the same command the client uses, and the test stops here
            // if that fails.
            Assert.True(server.Send(system.Namespace, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Pumps" })).IsSuccess);

            // Folder records come from the fetch the client makes with the application explorer
            // chosen, so the reply carries records in the server's own shape.
            var folders = ((FetchReportDataResult)server.Send(system.Namespace, s => s.ExecuteCommand(new FetchReportData { Target = system, PeSystem = system, IsAppExplorerSelected = true }))).ApplicationReportItems.FolderRecords;
            // Only top-level folders and their direct subfolders are searched; a Pumps folder two
            // levels deep would be missed and the selection would be empty.
            var pumps = folders.Concat(folders.SelectMany(f => f.SubfolderInfo)).Where(f => f.Identifier == "Pumps").ToList();
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            var reply = new ReportFeedbackReply
            {
                SystemReportDetails = Details(name, file),
                ApplicationReply = new ApplicationExplorerReply { SelectedFolderRecords = pumps }
            };

            var result = ApplicationTests.SendAnswering(server, system.Namespace, r => new GenerateReportFeedbackReply { IsSuccess = true, PathInfo = file }, s => s.ExecuteCommand(new GenerateReport { Target = system, Reply = reply }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var pdf = File.ReadAllText(((GenerateReportResult)result).ReportPath);
            // The section title shows the application domain was reported, and the folder name
            // shows the selected record was rendered.
            Assert.Contains("Application Domain", pdf);
            Assert.Contains("Pumps", pdf);
        }

        [Fact]
        public void AStationOfTheTopologyAsTheClientFetchesItIsReported()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);
            ServiceHub.Instance.Run(system.Namespace, new ContextInfo { System = system.Namespace }, c =>
            {
                // The topology root is created only if missing; a station is then created under a
                // new folder of that root.
                if (!c.DataProvider.All<Topology.DomainRoot>().Any()) Topology.DomainRoot.CreateRootOnSystemCreation(null, null);
                Topology.DomainRoot.Instance.Create(folder => Topology.StationNode.Create());
                return true;
            });
            // The station is read back through a separate context, so the test uses its stored key
            // and identifier.
            var station = new Context(ServerFixture.ConnectionString, system.Namespace).First<Topology.StationNode>();

            var catalog = ((FetchReportDataResult)server.Send(system.Namespace, s => s.ExecuteCommand(new FetchReportData { Target = system, PeSystem = system, IsTopoExplorerSelected = true }))).TopologyCatalog;
            // This only checks that the station appears somewhere in the catalog's text form.
            Assert.Contains(station.Identifier, catalog.ToString());
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // The station record is built by hand from the stored key and identifier, with
            // ShowStationNode set.
            var reply = new ReportFeedbackReply
            {
                SystemReportDetails = Details(name, file),
                TopologyReply = new TopologyExplorerReply { ShowStationNode = true, SelectedStationNodeRecords = new List<StationNodeRecord> { new StationNodeRecord { Id = station.Key, StationNodeName = station.Identifier } } }
            };

            var result = ApplicationTests.SendAnswering(server, system.Namespace, r => new GenerateReportFeedbackReply { IsSuccess = true, PathInfo = file }, s => s.ExecuteCommand(new GenerateReport { Target = system, Reply = reply }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var pdf = File.ReadAllText(((GenerateReportResult)result).ReportPath);
            Assert.Contains("Topology Domain", pdf);
            Assert.Contains(station.Identifier, pdf);
        }

        [Fact]
        public void ASupervisionProjectAsTheClientFetchesItIsReported()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);
            // The project root is created only when the system has none, in the system's own
            // context.
            ServiceHub.Instance.Run(system.Namespace, new ContextInfo { System = system.Namespace }, c => { if (!c.DataProvider.All<Project.ProjectDomainRoot>().Any()) Project.ProjectDomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            var root = new Context(ServerFixture.ConnectionString, system.Namespace).First<Project.ProjectDomainRoot>();
            // This creates the one supervision project that the Assert.Single below expects.
            Assert.True(server.Send(system.Namespace, s => s.ExecuteCommand(new CreateSupervision { Target = root })).IsSuccess);

            // The project records come from the fetch with the project explorer chosen, as the
            // client would send them back.
            var projects = ((FetchReportDataResult)server.Send(system.Namespace, s => s.ExecuteCommand(new FetchReportData { Target = system, PeSystem = system, IsProjExplorerSelected = true }))).ProjectReportItems.SupervisionProjectRecords;
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            var reply = new ReportFeedbackReply
            {
                SystemReportDetails = Details(name, file),
                ProjectReply = new ProjectExplorerReply { SelectedSupervisionProjectRecords = projects }
            };

            var result = ApplicationTests.SendAnswering(server, system.Namespace, r => new GenerateReportFeedbackReply { IsSuccess = true, PathInfo = file }, s => s.ExecuteCommand(new GenerateReport { Target = system, Reply = reply }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var pdf = File.ReadAllText(((GenerateReportResult)result).ReportPath);
            Assert.Contains("Project Domain", pdf);
            // Assert.Single fails unless exactly one project was fetched, and that project's
            // identifier must follow the Supervision Project label.
            Assert.Contains("Supervision Project: " + Assert.Single(projects).Identifier, pdf);
        }
    }
}
