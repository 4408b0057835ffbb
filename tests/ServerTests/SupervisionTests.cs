/*
 * Supervision projects are exercised at two levels: directly, on project folders and .ctz archives
 * written to a temporary folder (table updates, pages, backups, ini merges), and through the
 * server's command and query services, in the systems "VjcProj", "VjcItems" and "Global". The
 * ServerFixture is shared by every test of the class, and so are the systems' databases, so
 * helpers pick the project they just made by the highest key, and counts are taken relative to one
 * object's key. Store hands out a fresh data context on each read and disposes the one before it.
 * The constructor creates the project and executable roots before each test, and Dispose deletes
 * the temporary folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.Tools;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The supervision system's tools (part 045) as the server side runs them (the server started with
    /// its extensions), on project folders the test writes.
    /// </summary>
    public sealed class SupervisionTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Unique for each test instance, because xunit builds a new instance for each test. It is
        /// created only by the tests that need it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "vjc_" + Guid.NewGuid().ToString("N").Substring(0, 8));
        private readonly ServerFixture server;

        /// <summary>
        /// The system in which the supervision projects and their executables are created.
        /// </summary>
        private const string Sys = "VjcProj";

        /// <summary>
        /// Runs before every test: it creates the project root and the executable root of Sys
        /// inside the server's own context, as the server does for a new system.
        /// </summary>
        public SupervisionTests(ServerFixture server)
        {
            this.server = server;
            // What the server does when a system is created (NewSystemCreated): the project and executable roots.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); Executable.DomainRoot.CreateRootOnSystemCreation(null, null); return true; });
        }

        /// <summary>
        /// Holds the last context Store returned, so that the next read can dispose it.
        /// </summary>
        private static Context store;

        /// <summary>A fresh view of the system; the one before it gives its connection back (the data store's pool is shared with the server).</summary>
        private static Context Store
        {
            // Each read disposes the context the previous read returned. An entity or context kept
            // from an earlier read therefore belongs to a disposed context, which is why the code
            // reads Store again at every lookup.
            get
            {
                store?.Dispose();
                return store = new Context(ServerFixture.ConnectionString, Sys);
            }
        }

        /// <summary>A supervision project created as the client creates one, under the project root.</summary>
        private Vjc.Project.VjcProject CreateSupervision()
        {
            // The command is sent with the fixture's session and the Sys header, targeting the
            // first project root of the system. On failure its reason becomes the assert's
            // message.
            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateSupervision { Target = Store.First<ProjectDomainRoot>() }));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The system keeps the projects of earlier tests, so the newest one (the highest key)
            // is the one just created.
            return Store.All<Vjc.Project.VjcProject>().OrderBy(p => p.Key).Last();
        }

        /// <summary>
        /// Recursive delete. The check is needed because many tests never create the folder.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A supervision project in directory form: a folder holding its PROJECT.CIT.</summary>
        private VjcProject Project(string name)
        {
            // A folder holding an empty PROJECT.CIT is enough for the project to read as being in
            // directory form, as the assert checks.
            var location = Path.Combine(folder, name);
            Directory.CreateDirectory(location);
            File.WriteAllBytes(Path.Combine(location, VjcProject.ProjectCitFileName), new byte[0]);
            var project = new VjcProject(name, location);
            Assert.Equal(ProjectState.Directory, project.State);
            return project;
        }

        /// <summary>
        /// Builds a table whose key column is named by key. Each row array gives the key value at
        /// index 0 and the TITLE at index 1; for example, Table("equip", "SOCOID", new[] { "1",
        /// "Pump" }) holds one record with SOCOID "1" and TITLE "Pump". With no rows it only names
        /// a table, which is how DeleteAllRows is told which table to empty.
        /// </summary>
        private static UpdateTable Table(string name, string key, params string[][] rows)
        {
            var table = new UpdateTable(name) { TableKey = key };
            foreach (var row in rows)
            {
                table.UpdateRecords.Add(new Dictionary<string, string> { { key, row[0] }, { "TITLE", row[1] } });
            }
            return table;
        }

        [Fact]
        public void AProjectTableUpdateReplacesTheRowsOfTheSameKeyAndAddsTheOthers()
        {
            // The first update writes rows 1=Pump and 2=Valve. The second sends 1=Pump_A and
            // 3=Tank: row 1 is replaced, row 2 stays and row 3 is added, giving the three rows
            // asserted below.
            var project = Project("Plant");
            project.UpdateProject(new[] { Table("equip", "SOCOID", new[] { "1", "Pump" }, new[] { "2", "Valve" }) });
            project.UpdateProject(new[] { Table("equip", "SOCOID", new[] { "1", "Pump_A" }, new[] { "3", "Tank" }) });

            // Sorted by key, so the comparison does not depend on the order in which the records
            // are stored.
            var rows = project.ListRecords("equip").OrderBy(r => r["SOCOID"]).Select(r => r["SOCOID"] + "=" + r["TITLE"]);
            Assert.Equal(new[] { "1=Pump_A", "2=Valve", "3=Tank" }, rows);
        }

        [Fact]
        public void DeletingAllRowsOfATableLeavesItEmptyAndTheOtherTablesWhole()
        {
            var project = Project("Plant");
            project.UpdateProject(new[] { Table("changes", "NAME", new[] { "equip", "Equipment" }), Table("equip", "SOCOID", new[] { "1", "Pump" }) });

            // The empty "changes" table names the only table to clear. The single "equip" row must
            // survive.
            project.DeleteAllRows(new[] { Table("changes", "NAME") });

            Assert.Empty(project.ListRecords("changes"));
            Assert.Single(project.ListRecords("equip"));
        }

        [Fact]
        public void APageIsRenamedWithItsFilesAndItsRows()
        {
            var project = Project("Plant");
            // The page exists both as its drawing file Main.ctg and as a row of the pages table.
            File.WriteAllText(Path.Combine(project.Location, "Main.ctg"), "page");
            project.UpdateProject(new[] { Table("pages", "NAME", new[] { "Main", "Main page" }) });

            // Per the asserts, the rename moves the file, changes the row's NAME, and changes
            // "Main" in the row's TITLE as well: "Main page" becomes "Overview page".
            new Page(project, "Main").Rename("Overview");

            Assert.Equal(new[] { "Overview" }, project.EnumeratePages().Select(p => p.Name));
            Assert.Equal(new[] { "Overview:Overview page" }, project.ListRecords("pages").Select(r => r["NAME"] + ":" + r["TITLE"]));
        }

        [Fact]
        public void AnImportedPageBringsItsFilesAndReplacesOnlyItsOwnRows()
        {
            // The source holds rows for Main and Other, and the target already holds an older Main
            // row. Only Main is imported.
            var source = Project("Library");
            File.WriteAllText(Path.Combine(source.Location, "Main.ctg"), "new page");
            source.UpdateProject(new[] { Table("pages", "NAME", new[] { "Main", "New main" }, new[] { "Other", "Other page" }) });
            var target = Project("Plant");
            target.UpdateProject(new[] { Table("pages", "NAME", new[] { "Main", "Old main" }) });

            // Per the asserts, the target gets the source's file content, its old Main row is
            // replaced, and the source's Other row is not brought across.
            target.ImportPage(new Page(source, "Main"));

            Assert.Equal("new page", File.ReadAllText(Path.Combine(target.Location, "Main.ctg")));
            Assert.Equal(new[] { "Main:New main" }, target.ListRecords("pages").Select(r => r["NAME"] + ":" + r["TITLE"]));
        }

        [Fact]
        public void APageCannotBeRenamedOverAnotherPage()
        {
            // Both drawings exist, so renaming Main to Overview would overwrite a page.
            var project = Project("Plant");
            File.WriteAllText(Path.Combine(project.Location, "Main.ctg"), "page");
            File.WriteAllText(Path.Combine(project.Location, "Overview.ctg"), "page");

            // Any exception type is accepted. What matters is that Main.ctg keeps its content
            // after the refusal.
            Assert.ThrowsAny<Exception>(() => new Page(project, "Main").Rename("Overview"));
            Assert.Equal("page", File.ReadAllText(Path.Combine(project.Location, "Main.ctg")));
        }

        [Fact]
        public void AProjectBackedUpToACtzIsExtractedUnderANewNameWithItsTables()
        {
            // CreateExtracted with no argument creates an empty project at the location. It is
            // then given one equip row and backed up to a .ctz in a subfolder.
            var source = new VjcProject("Plant", Path.Combine(folder, "Plant"));
            source.CreateExtracted();
            source.UpdateProject(new[] { Table("equip", "SOCOID", new[] { "1", "Pump" }) });
            var ctz = Path.Combine(folder, "backup", "Plant.ctz");
            source.BackupProject(ctz);

            var copy = new VjcProject("Copy", Path.Combine(folder, "Copy"));
            // Extracting the backup under a different name and location: the copy reads back as a
            // directory project, its project info carries the new name "Copy", and the equip row
            // comes across with it.
            copy.CreateExtracted(ctz);

            Assert.Equal(ProjectState.Directory, copy.State);
            Assert.Equal("Copy", copy.ReadProjectInfo().Name);
            Assert.Equal(new[] { "1=Pump" }, copy.ListRecords("equip").Select(r => r["SOCOID"] + "=" + r["TITLE"]));
        }

        [Fact]
        public void AProjectIsNotExtractedOverOneThatExists()
        {
            // The folder already holds PROJECT.CIT and a table, so extracting there must throw
            // with the exact message and leave the existing row alone.
            var project = Project("Plant");
            project.UpdateProject(new[] { Table("equip", "SOCOID", new[] { "1", "Pump" }) });

            var error = Assert.Throws<InvalidOperationException>(() => project.CreateExtracted());

            Assert.Equal("Cannot create a project at a location where one already exists.", error.Message);
            Assert.Single(project.ListRecords("equip"));
        }

        [Fact]
        public void AnIncludedProjectsIniParametersAreMergedIntoTheProjectsCitectIniOverItsOwn()
        {
            // The project's own ini has Title=Plant and Port=1 under [General]. The included
            // archive's ini sets Port=2 and adds an [Alarm] section.
            var project = Project("Plant");
            var ini = Path.Combine(project.Location, VjcProject.CitectIni);
            File.WriteAllText(ini, "[General]\r\nTitle=Plant\r\nPort=1\r\n");
            var ctz = Path.Combine(folder, "Include.ctz");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry(VjcProject.CitectIni, "[General]\r\nPort=2\r\n[Alarm]\r\nHeartbeat=5\r\n");
                zip.Save(ctz);
            }

            // Merged over the project's own values: Title is kept, Port becomes 2, and the [Alarm]
            // section with Heartbeat=5 is added, in the order asserted below.
            project.ImportIniParameters(ctz);

            // Spaces are removed and blank lines dropped, so only section and key order and values
            // are compared, not how the writer formats the lines.
            var lines = File.ReadAllLines(ini).Select(l => l.Replace(" ", "")).Where(l => l.Length > 0);
            Assert.Equal(new[] { "[General]", "Title=Plant", "Port=2", "[Alarm]", "Heartbeat=5" }, lines);
        }

        [Fact]
        public void TheUserFilesOfAProjectCtzAreTheFilesDirectlyInItsUserFilesFolder()
        {
            // Built here because no Project call creates the folder in this test.
            Directory.CreateDirectory(folder);
            var ctz = Path.Combine(folder, "Include.ctz");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // Each entry's content is its own path, so the text read back shows which entry a
                // returned file came from. Only the first entry sits directly in $UserFiles; the
                // second is nested one folder deeper, and the third is at the archive's root.
                foreach (var name in new[] { "$UserFiles/logo.bmp", "$UserFiles/old/logo.bmp", "pages.DBF" })
                {
                    zip.AddEntry(name, name);
                }
                zip.Save(ctz);
            }

            // Opens the project from the .ctz path itself. Each returned file is disposed once its
            // stream is read. The query runs lazily, when the assert enumerates it.
            var files = new VjcProject(ctz).ExtractUserFiles().Select(f => { using (f) { return f.Name + "=" + new StreamReader(f.Stream).ReadToEnd(); } });

            // Only the entry directly under $UserFiles is returned, named without its folder.
            Assert.Equal(new[] { "logo.bmp=$UserFiles/logo.bmp" }, files);
        }

        [Fact]
        public void AnIncludeProjectRemovedFromASupervisionProjectTakesItsUserFilesOutOfTheGeneratedProject()
        {
            // A supervision project made through the server, and an archive holding an ini and one
            // user file to include in it.
            var project = CreateSupervision();
            Directory.CreateDirectory(folder);
            var ctz = Path.Combine(folder, "Conveyors.ctz");
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry(VjcProject.CitectIni, "[General]\r\nPort=2\r\n");
                zip.AddEntry("$UserFiles/conveyor.bmp", "conveyor");
                zip.Save(ctz);
            }
            // Per the next assert, adding the include copies its user file into the project's
            // generated files.
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new AddIncludedProject { Target = project, Identifier = "Conveyors", Filepath = ctz })).IsSuccess);
            // Read back by key through a fresh Store, so the check sees what the server stored and
            // not the earlier copy.
            Assert.Contains("conveyor.bmp", Store.First<Vjc.Project.VjcProject>("%ID = ?", project.Key).Generated.Files);

            // Removing the include by its identifier must also take conveyor.bmp out of the
            // generated files.
            var result = server.Send(Sys, s => s.ExecuteCommand(new RemoveIncludeProject { Target = project, Identifier = "Conveyors" }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.DoesNotContain("conveyor.bmp", Store.First<Vjc.Project.VjcProject>("%ID = ?", project.Key).Generated.Files);
        }

        [Fact]
        public void AnIncludeProjectCannotBeCreatedUnderTheNameOfOneTheRepositoryHolds()
        {
            // Creates a repository content named "Pumps" in the Global system, under the
            // Templatization base hierarchy.
            PlatformServiceHub.Instance.Run("Global", null, context =>
            {
                var hierarchy = DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent));
                return DomainRoot.CreateGlobalContent<GlobalProjectContent>("Pumps", "1.0", hierarchy) != null;
            });

            // Sends the query through the query channel in the Global system, asserts it
            // succeeded, and returns its boxed result.
            Func<string, object> canCreate = name =>
            {
                var result = server.Send(server.Queries, "Global", q => q.ExecuteQuery(new CanCreateIncludeProject { ProjectName = name }));
                Assert.True(result.IsSuccess, result.ReasonForFailure);
                return ((ResultObject<object>)result).Result;
            };
            // "pumps" is refused although it differs from "Pumps" only in case, so the name check
            // ignores case. "Valves" is free.
            Assert.Equal(false, canCreate("pumps"));
            Assert.Equal(true, canCreate("Valves"));
        }
    
        [Fact]
        public void ASupervisionProjectIsCreatedWithADefaultClusterAndItsPageStyles()
        {
            // A new supervision project's identifier begins with "Supervision_". It has exactly
            // one cluster, and "Classic Template" is among its page styles, marked as the default.
            var project = CreateSupervision();

            Assert.StartsWith("Supervision_", project.Identifier);
            Assert.Single(project.Clusters);
            Assert.Contains(project.PageStyleSettings, style => style.PageStyleIdentifier == "Classic Template" && style.IsDefault);
        }
    
        /// <summary>
        /// Sends a create command of type T for the services of the given cluster. The target is a
        /// VjcServices that carries only the cluster's key. The result is returned unchecked, so
        /// each caller decides what it expects.
        /// </summary>
        private Result CreateService<T>(Vjc.Project.Cluster cluster) where T : FoundationEssentials.Commands.StaticTargetCommand, new()
        {
            var command = new T();
            command.Target = new Vjc.Project.VjcServices { TargetKey = cluster.Key };
            return server.Send(Sys, s => s.ExecuteCommand(command));
        }

        [Fact]
        public void AClusterRenameThatItsIdentifierRulesRefuseRecordsNoRename()
        {
            // The start time bounds the audit trail read at the end of the test.
            var cluster = CreateSupervision().Clusters.Single();
            var start = DateTime.Now;

            // Recorded at once, as a paste or a move records, so that what the refused rename recorded shows.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                // With queueing off, audit entries are written as they happen rather than held
                // back, so anything the refused update recorded shows up in the trail.
                c.AuditProvider.QueueNotifications = false;
                // Runs in the server's own context on the stored cluster. "Cluster-A" breaks the
                // identifier rules, so Update must throw IdentifierNotValidException.
                Assert.Throws<Core.Exceptions.IdentifierNotValidException>(() => c.DataProvider.Open<Vjc.Project.Cluster>(cluster.Key).Update(new Core.UpdateArgs { Expression = "Identifier", NewValue = "Cluster-A" }));
                return true;
            });

            // The read window runs from the test's start to one second past now. No entry in it
            // may report the cluster's identifier as updated.
            Assert.DoesNotContain(AuditTrail.Read(start, DateTime.Now.AddSeconds(1)), e => e.Data.Message == cluster.Identifier + " (Identifier) is updated");
        }

        [Fact]
        public void AnAlarmServerIsCreatedInAClusterAsItsPrimary()
        {
            // The cluster's first alarm server is created as its primary.
            var cluster = CreateSupervision().Clusters.Single();

            var result = CreateService<CreateAlarmServer>(cluster);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var alarmServer = Store.All<Vjc.Project.AlarmServer>().Single(a => a.Parent.Key == cluster.Key);
            Assert.Equal(Vjc.Project.Mode.Primary, alarmServer.Mode);
        }

        [Fact]
        public void AClusterRefusesAThirdAlarmServer()
        {
            // Two alarm servers are created first. Their results are not checked, because the
            // count assert below covers them.
            var cluster = CreateSupervision().Clusters.Single();
            CreateService<CreateAlarmServer>(cluster);
            CreateService<CreateAlarmServer>(cluster);

            // The third creation must fail with the limit message and leave the count at 2.
            var third = CreateService<CreateAlarmServer>(cluster);

            Assert.False(third.IsSuccess);
            Assert.Equal("At most 2 alarm servers allowed per cluster.", third.ReasonForFailure);
            Assert.Equal(2, Store.All<Vjc.Project.AlarmServer>().Count(a => a.Parent.Key == cluster.Key));
        }
    
        [Fact]
        public void AnIoServerHoldsTheBoardThePortAndTheIoDeviceCreatedUnderIt()
        {
            // The IO server is created under the cluster's services and then found by its parent's
            // key.
            var cluster = CreateSupervision().Clusters.Single();
            Assert.True(CreateService<CreateIoServer>(cluster).IsSuccess);
            var ioServer = Store.All<Vjc.Project.IoServer>().Single(s => s.Parent.Key == cluster.Key);

            var board = server.Send(Sys, s => s.ExecuteCommand(new CreateBoard { Target = new Vjc.Project.Boards { TargetKey = ioServer.Key } }));
            // The port goes on the communication board just created. Single() expects exactly one
            // board in the whole system.
            var port = server.Send(Sys, s => s.ExecuteCommand(new CreatePort { Target = Store.All<Vjc.Project.CommunicationBoard>().Single() }));
            var device = server.Send(Sys, s => s.ExecuteCommand(new CreateIoDevice { Target = new Vjc.Project.IoDevices { TargetKey = ioServer.Key } }));

            Assert.True(board.IsSuccess && port.IsSuccess && device.IsSuccess, board.ReasonForFailure + port.ReasonForFailure + device.ReasonForFailure);
            // Read again by key, because the earlier copy was read before the board, port and
            // device were created.
            ioServer = Store.All<Vjc.Project.IoServer>().Single(s => s.Key == ioServer.Key);
            Assert.Single(ioServer.CommunicationBoards.Single().CommunicationPorts);
            Assert.Single(ioServer.IoDevices);
        }
    
        [Fact]
        public void AGeneratedProjectHoldsItsAlarmServerInTheAlarmServerTable()
        {
            // A project whose cluster has an alarm server, generated through the server's Generate
            // command.
            var project = CreateSupervision();
            CreateService<CreateAlarmServer>(project.Clusters.Single());

            var result = server.Send(Sys, s => s.ExecuteCommand(new Generate { Target = project }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var rows = new List<string>();
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                // Inside the server's context, the generated content gives the real file behind
                // almsrv.DBF. Its folder is opened as a directory project so that the table's rows
                // can be listed.
                var generated = c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).Generated.GetFile("almsrv.DBF");
                rows.AddRange(new VjcProject(generated.DirectoryName, ProjectState.Directory).ListRecords("almsrv").Select(r => r["CLUSTER"] + "/" + r["NAME"]));
                return true;
            });
            // Exactly one alarm server row: cluster Cluster_1, name Alarm_1_P.
            Assert.Equal(new[] { "Cluster_1/Alarm_1_P" }, rows);
        }
    
        [Fact]
        public void AClientTakesANetworkAddressSlotSoTheServiceAfterItGetsTheNext()
        {
            // The client is created before the alarm server, so by the test's name it takes the
            // first network address slot.
            var project = CreateSupervision();
            CreateService<CreateClient>(project.Clusters.Single());
            CreateService<CreateAlarmServer>(project.Clusters.Single());

            var result = server.Send(Sys, s => s.ExecuteCommand(new Generate { Target = project }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var rows = new List<string>();
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                var generated = c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).Generated.GetFile("netaddr.DBF");
                rows.AddRange(new VjcProject(generated.DirectoryName, ProjectState.Directory).ListRecords("netaddr").Select(r => r["NAME"] + "/" + r["ADDRESS"]));
                return true;
            });
            // Only one netaddr row is written: the alarm server's, at the second address, NETADDR2
            // / 127.0.0.2. The client's slot appears in no row.
            Assert.Equal(new[] { "NETADDR2/127.0.0.2" }, rows);
        }

        [Fact]
        public void AClusterIsAddedToASupervisionProject()
        {
            // CreateCluster is sent with the project itself as its target.
            var project = CreateSupervision();

            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateCluster { Target = project }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Counted by parent key, so only this project's clusters count: the default cluster
            // plus the new one.
            Assert.Equal(2, Store.All<Vjc.Project.Cluster>().Count(c => c.Parent.Key == project.Key));
        }

        [Fact]
        public void TheLastClusterOfASupervisionProjectCannotBeDeleted()
        {
            // A new project has exactly one cluster, so deleting it must be refused.
            var cluster = CreateSupervision().Clusters.Single();

            var result = server.Send(Sys, s => s.ExecuteCommand(new Core.Commands.Delete { Target = cluster }));

            Assert.False(result.IsSuccess);
            Assert.Equal("There must be atleast 1 cluster in a supervision project", result.ReasonForFailure);
            // The refusal leaves the cluster in the store.
            Assert.Single(Store.All<Vjc.Project.Cluster>().Where(c => c.Key == cluster.Key));
        }
    
        [Fact]
        public void APageCreatedInAProjectIsListedInItsPagesTable()
        {
            // A page created in the project is expected as the only row of the generated pages
            // table.
            var project = CreateSupervision();

            var result = server.Send(Sys, s => s.ExecuteCommand(new CreatePage { Target = project }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var page = Store.All<Vjc.Project.Page>().Single(p => p.ParentProject.Key == project.Key);
            var names = new List<string>();
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                var pages = c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).Generated.GetFile("pages.DBF");
                names.AddRange(new VjcProject(pages.DirectoryName, ProjectState.Directory).ListRecords("pages").Select(r => r["NAME"]));
                return true;
            });
            // The table's NAME is the page's identifier.
            Assert.Equal(new[] { page.Identifier }, names);
        }

        [Fact]
        public void AnUpdateOfAPagesRefinementWithNothingPendingSucceeds()
        {
            // The page to update, created first. Its creation must succeed.
            var project = CreateSupervision();
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreatePage { Target = project })).IsSuccess);
            var page = Store.All<Vjc.Project.Page>().Single(p => p.ParentProject.Key == project.Key);

            // Nothing has been changed on the page, so the update of its refinement has nothing
            // pending to apply and must still succeed.
            var result = server.Send(Sys, s => s.ExecuteCommand(new UpdatePageRefinement { ProjectKey = project.Key, ContainerKey = page.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
        }
    
        [Fact]
        public void ATagContainerIsAddedToAClusterUnderANameOfItsOwn()
        {
            // Tag containers of every earlier test remain in the system, so the identifiers
            // already present are noted first.
            var cluster = CreateSupervision().Clusters.Single();
            var before = Store.All<Vjc.Project.TagContainer>().Select(t => t.Identifier).ToList();

            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateTagContainer { Target = new Vjc.Project.Tags { TargetKey = cluster.Key } }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The new container is the only one whose identifier was not present before. It must
            // sit under the cluster.
            var added = Store.All<Vjc.Project.TagContainer>().Single(t => !before.Contains(t.Identifier));
            Assert.Equal(cluster.Key, added.Parent.Key);
        }

        [Fact]
        public void AClientIsAddedToTheServicesOfACluster()
        {
            // The client is created under the services of the project's single cluster, and must
            // be that cluster's only client.
            var cluster = CreateSupervision().Clusters.Single();

            var result = CreateService<CreateClient>(cluster);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Single(Store.All<Vjc.Project.Client>().Where(c => c.Parent.Key == cluster.Key));
        }

        /// <summary>An executable of a new supervision project, created as the client creates one, in its project's group.</summary>
        private Vjc.Executable.VjcExecutable CreateExecutable()
        {
            // A fresh supervision project, whose executable group is made next in the server's
            // context.
            var project = CreateSupervision();
            // What the executables' root does when a project is created (CreateOrDeleteExecutableGroup): the project's group.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                // Makes sure the executable root exists before a group is asked of it.
                Executable.DomainRoot.CreateRootOnSystemCreation(null, null);
                // Gets the project's group, or creates it, for the project found by its identifier
                // in the server's own data provider.
                Executable.DomainRoot.Instance.GetOrCreateGroup(c.DataProvider.First<Vjc.Project.VjcProject>("Identifier = ?", project.Identifier));
                return true;
            });
            // The group is found by its target project's key through a fresh context.
            var group = Store.All<Executable.ExecutableGroup>().First(g => g.TargetProject.Key == project.Key);

            // The executable is created under the group, as the client asks for it.
            var result = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.CreateExecutable { Target = group }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Assert.Single both checks that the group holds exactly one executable and returns
            // it.
            return Assert.Single(Store.All<Vjc.Executable.VjcExecutable>().Where(e => e.Parent.Key == group.Key));
        }

        [Fact]
        public void AnExecutableOfASupervisionProjectIsAVjcExecutable()
        {
            // A new executable starts out not built.
            Assert.Equal(Executable.BuiltState.NotBuilt, CreateExecutable().BuiltState);
        }

        [Fact]
        public void AnExecutableMappedToNoServiceIsNotBuilt()
        {
            var executable = CreateExecutable();

            // BuildAll of an executable whose services are mapped to no station fails with the
            // mapping message.
            var result = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.BuildAll { Target = executable }));

            Assert.False(result.IsSuccess);
            Assert.Equal("Service Mapping is not performed", result.ReasonForFailure);
        }

        /// <summary>An include project in the repository, its catalog listing genie 'motor' of library 'lib' (as the genie extraction writes it).</summary>
        private static Repository.Content IncludeProject(string name)
        {
            // Set inside the callback, which runs in the Global system, and returned after Run.
            Repository.Content content = null;
            PlatformServiceHub.Instance.Run("Global", null, context =>
            {
                // A new content under the given name, version "1.0", in the Templatization base
                // hierarchy.
                content = DomainRoot.CreateGlobalContent<GlobalProjectContent>(name, "1.0", DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent)));
                // The catalog declares library "lib" with genie "motor" and its two properties,
                // EQUIP and Speed. SetGenie refers to these names.
                content.AddFile("catalog.xml", new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Catalog><Library Identifier='lib'><Genie Identifier='motor'><Property Identifier='EQUIP'/><Property Identifier='Speed'/></Genie></Library></Catalog>")));
                // The project archive is taken from a file found by a path relative to the test
                // assembly's base folder.
                content.AddFile("project.ctz", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SupervisionTool/Resources/Blank.ctz"));
                return true;
            });
            return content;
        }

        /// <summary>A new genie template given the genie of an include project, as the template editor sends it.</summary>
        private Result SetGenie(Repository.Content content, out Templatization.BaseTemplate genie)
        {
            // The templatization root of Global must exist before a template can be created there.
            ServiceHub.Instance.Run("Global", new ContextInfo { System = "Global" }, c => Templatization.Root.GetOrCreateRoot() != null);
            // Creates a Genie template and hands it to the caller through the out parameter. The
            // result is cast to ResultObject<BaseTemplate> without a check.
            var created = genie = ((ResultObject<Templatization.BaseTemplate>)server.Send("Global", s => s.ExecuteCommand(new Templatization.Commands.CreateTemplate { Type = typeof(Vjc.Templatization.Genie).FullName }))).Result;
            // Points the template at genie "motor" of library "lib" in the content's catalog, with
            // EQUIP as its equipment parameter. The caller gets this command's result.
            return server.Send("Global", s => s.ExecuteCommand(new Vjc.Templatization.Commands.SetGenieElement { Aggregate = created, Content = content, Library = "lib", Genie = "motor", EquipmentParameter = "EQUIP" }));
        }

        [Fact]
        public void AGenieTemplateTakesItsGenieFromAnIncludeProjectsCatalogWithItsEquipmentParameterMarked()
        {
            // Read back from a fresh Global context by the template's key.
            var result = SetGenie(IncludeProject("Motors"), out var genie);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Built from the content identifier, the library and the genie, the element reads
            // "Motors/lib/motor".
            var element = new Context(ServerFixture.ConnectionString, "Global").First<Vjc.Templatization.Genie>("%ID = ?", genie.Key).GenieElement;
            Assert.Equal("Motors/lib/motor", element.Catalog + "/" + element.Library + "/" + element.Genie);
            // Of the catalog's two properties, only EQUIP is marked as equipment.
            Assert.Equal(new[] { "EQUIP" }, element.GenieParameters.Where(p => p.IsMarkedAsEquipment).Select(p => p.ParameterIdentifier));
        }

        [Fact]
        public void TheTemplateCatalogCarriesAGeniesElementType()
        {
            // The Genie template is exported by the GetCatalog query as an XElement.
            SetGenie(IncludeProject("Pumps"), out var genie);
            // The export must contain a Template element whose GenieElementType attribute reads
            // "Pumps/lib/motor".
            var exported = ((ResultObject<System.Xml.Linq.XElement>)server.Send(server.Queries, "Global", q => q.ExecuteQuery(new Templatization.Queries.GetCatalog()))).Result;
            Assert.Contains(exported.Descendants("Template"), t => (string)t.Attribute("GenieElementType") == "Pumps/lib/motor");
        }

        [Fact]
        public void AnIncludeProjectIsRemovedOnlyWhileNoGenieUsesIt()
        {
            // Two include projects: a genie template is set on "Drives", and none on "Sensors".
            var used = IncludeProject("Drives");
            var unused = IncludeProject("Sensors");
            SetGenie(used, out var genie);
            // The Global system's RemoveIncludeProject command, sent with the content to remove.
            Func<Repository.Content, Result> remove = content => server.Send("Global", s => s.ExecuteCommand(new Vjc.Templatization.Commands.RemoveIncludeProject { Content = content }));

            // The content that a genie uses is refused with the target message. The unused one is
            // removed.
            Assert.Equal("RemoveIncludeProject cannot be executed on this target.", remove(used).ReasonForFailure);
            Assert.True(remove(unused).IsSuccess);
            // A fresh Global context lists what remains: Drives stays and Sensors is gone.
            var left = new Context(ServerFixture.ConnectionString, "Global").All<GlobalProjectContent>().Select(c => c.Identifier).ToList();
            Assert.Contains("Drives", left);
            Assert.DoesNotContain("Sensors", left);
        }

        // A system of its own: the instance's assignment adds tag containers and IO devices the tests above count.
        private const string Items = "VjcItems";

        /// <summary>
        /// Sends a command in Global and asserts success. It returns the command's Result when the
        /// result is a ResultObject&lt;T&gt;, and default(T) otherwise, which is how
        /// Global&lt;object&gt; is used for commands whose typed result is not needed.
        /// </summary>
        private T Global<T>(FoundationEssentials.Commands.CommandInfo command)
        {
            var result = server.Send("Global", s => s.ExecuteCommand(command));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            return result is ResultObject<T> ? ((ResultObject<T>)result).Result : default(T);
        }

        /// <summary>
        /// An instance of a template including a data facet of calculated variables whose item names are one
        /// parameter's value, made as the template editor makes them and put in place behind the licence as ProjectTests' NewInstance.
        /// </summary>
        private Application.ApplicationInstance InstanceOf(string name, params string[] tags)
        {
            // Makes sure the templatization root exists, then builds a Data template through the
            // Global helpers.
            ServiceHub.Instance.Run("Global", new ContextInfo { System = "Global" }, c => Templatization.Root.GetOrCreateRoot() != null);
            Func<Type, Templatization.BaseTemplate> create = type => Global<Templatization.BaseTemplate>(new Templatization.Commands.CreateTemplate { Type = type.FullName });
            var data = create(typeof(Vjc.Templatization.Data));
            // The parameter "Item". Its default value, set below to FT101, becomes each variable's
            // item name.
            var item = Global<Templatization.Element>(new Templatization.Commands.CreateParameter { Aggregate = data, Identifier = "Item", Position = new Templatization.Position(10, 10) });
            Global<object>(new Templatization.Commands.Generic.UpdateElementProperty { Aggregate = data, Element = item, Property = "DefaultValue", Value = "FT101" });
            foreach (var tag in tags)
            {
                // One CalculatedVariable element for each tag name given.
                var variable = Global<Templatization.Element>(new Templatization.Commands.Generic.CreateElement { Aggregate = data, Type = typeof(Vjc.Templatization.CalculatedVariable).FullName, Identifier = tag, Position = new Templatization.Position(100, 10) });
                // The new element's members are read from a fresh Global context by its key.
                var members = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Templatization.Block>("%ID = ?", variable.Key).Members;
                // Binds Item to the variable's ItemName member. Every tag therefore takes the same
                // item name, FT101, so two tags collide on it.
                Global<object>(new Templatization.Commands.CreateBinding { Aggregate = data, Source = (Templatization.IBindable)item, Destination = (Templatization.IBindable)members.First(m => m.Identifier == "ItemName") });
            }

            // The Data template is saved as name + "Data" and included in a new application
            // template named name.
            return InstanceIncluding(name, Save(data, name + "Data"));
        }

        private Templatization.BaseTemplate Save(Templatization.BaseTemplate template, string name, Templatization.StateType? state = null)
        {
            // Saves the template under the new name at version 1.0.0. The state is kept unless one
            // is given; for example, the genie tests pass Approved.
            var saved = Global<Templatization.Commands.SaveTemplateResult>(new Templatization.Commands.SaveTemplate { Target = template, Original = template, Locations = new List<Entity>(), NewIdentifier = name, NewVersion = new Version(1, 0, 0), NewState = state ?? template.State, OldState = template.State }).BaseTemplate;
            // The saved template is unlocked once the save is done.
            server.Send("Global", s => s.ExecuteCommand(new Templatization.Commands.UnlockTemplate { Target = saved }));
            return saved;
        }

        /// <summary>An instance of an application template including the given template, always, bound to its $InstanceID.</summary>
        private Application.ApplicationInstance InstanceIncluding(string name, Templatization.BaseTemplate part)
        {
            // Creates the project, application and executable roots of Items before anything is
            // made in that system.
            ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); Application.ApplicationRoot.CreateRootOnSystemCreation(null, null); Executable.DomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            var application = Global<Templatization.BaseTemplate>(new Templatization.Commands.CreateTemplate { Type = typeof(Templatization.Composites.Application).FullName });
            // Includes the given template in a new Application template.
            var include = Global<Templatization.Element>(new Templatization.Commands.CreateInclude { Aggregate = application, BaseTemplate = part, Position = new Templatization.Position(100, 100) });
            var store = new Context(ServerFixture.ConnectionString, Context.GlobalName);
            // The application's $InstanceID parameter, read from a fresh Global context.
            var source = store.First<Templatization.Template>("%ID = ?", application.Key).Elements.OfType<Templatization.Parameter>().First(p => p.Identifier == "$InstanceID");
            // Bound to the $InstanceID parameter exposed by the include's members, so the included
            // template receives the instance's identifier.
            Global<object>(new Templatization.Commands.CreateBinding { Aggregate = application, Source = source, Destination = Templatization.Helper.Collect<Templatization.ExposedParameter>(store.First<Templatization.Include>("%ID = ?", include.Key).Members).First(p => p.Identifier == "$InstanceID") });
            // The include is made Always, so each instance carries the included template.
            Global<object>(new Templatization.Commands.UpdateRuleableProperty { Aggregate = application, Ruleable = store.First<Templatization.Include>("%ID = ?", include.Key), Property = "Always", Value = Core.Enums.RuleType.Always });
            Save(application, name);
            long key = 0;
            // Creates the instance under the application root at version 1.0.0. The key is
            // captured, and the callback reports success only when it is positive.
            ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c => (key = c.DataProvider.First<Application.ApplicationRoot>().CreateInstance(name, "1.0.0").Key) > 0);
            // Read back by key from a fresh Items context.
            return new Context(ServerFixture.ConnectionString, Items).First<Application.ApplicationInstance>("%ID = ?", key);
        }

        /// <summary>The instance assigned to a new supervision project of its own system (its genie facet to the project's page) and its facet's container generated, as the client sends it.</summary>
        private Result Generate(Application.ApplicationInstance instance, Context store, bool onPage = false, string pageFile = null)
        {
            // Every call makes a new supervision project in Items. The newest one, by key, is
            // taken as its own.
            server.Send(Items, s => s.ExecuteCommand(new CreateSupervision { Target = store.First<ProjectDomainRoot>() }));
            var project = store.All<Vjc.Project.VjcProject>().OrderBy(p => p.Key).Last();
            // The page that the genie tests assign the facet to.
            server.Send(Items, s => s.ExecuteCommand(new CreatePage { Target = project }));
            // Moves the instance under the project. It is used when the instance is assigned to
            // the project itself.
            var args = new Core.Commands.MoveArgs { MovedItem = new List<Core.DataObjects.MoveOperationItem> { new Core.DataObjects.MoveOperationItem { MovedEntity = instance, LatestParent = project } } };
            // With onPage set, the facets are assigned to the project's single page in the
            // server's context. Otherwise the Assign command is sent with the move arguments.
            if (onPage)
            {
                // What the page does once the genie is placed on it (Page.CreateFacet): the instance's facet assigned to the page.
                ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c => c.DataProvider.Open<Vjc.Project.Page>(store.All<Vjc.Project.Page>().Single(p => p.ParentProject.Key == project.Key).Key).Assign(c.DataProvider.Open<Application.ApplicationInstance>(instance.Key).Facets) != null);
            }
            else
            {
                ServiceHub.Instance.Run(Items, null, c => server.Send(Items, s => s.ExecuteCommand(new Assign { Target = project, ProjectKey = project.Key, Arguments = args })) == null);
            }
            // Used only by the genie tests. The facet is given animation object 1, and the page
            // gets the drawing file named by the caller.
            if (pageFile != null)
            {
                // What the page's save left once its genie was placed (the builder's page file, Page.UpdateProjectFacets): the page's file and the facet's animation object 1.
                ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c =>
                {
                    var facet = c.DataProvider.All<Vjc.Project.GenieProjectFacet>().Single(f => f.InstanceKey == instance.Key);
                    // Set through reflection: the facet's animation objects become {1}, the number
                    // that the page file's object must carry.
                    typeof(Vjc.Project.GenieProjectFacet).GetProperty("AnimationObjects").SetValue(facet, new List<short> { 1 });
                    ((Vjc.Project.Page)facet.Parent).Parent.Generated.AddFile(facet.Parent.Identifier + ".ctg", new MemoryStream(System.Text.Encoding.UTF8.GetBytes(pageFile)));
                    return true;
                });
            }
            // The container to generate is the parent of the facet that the assignment gave the
            // instance. Single() expects exactly one such facet.
            var container = store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key).Parent;
            // GenerateContainer names both the project and the container. The caller receives its
            // result unchecked.
            return server.Send(Items, s => s.ExecuteCommand(new GenerateContainer { Target = container, ProjectKey = project.Key, ContainerKey = container.Key }));
        }

        [Fact]
        public void ADataFacetWhoseTwoTagsTakeOneItemNameIsNotGenerated()
        {
            // Two tags, Flow and Level, whose item names are both bound to FT101.
            var instance = InstanceOf("ItemPump", "Flow", "Level");
            var store = new Context(ServerFixture.ConnectionString, Items);

            var result = Assert.IsType<GenerationResult>(Generate(instance, store));

            // Generation reports the duplicate item name as a validation error.
            Assert.Contains(result.ValidationResults.SelectMany(v => v.ValidationErrorMessages), m => m.Contains("Value: 'FT101' is not unique"));
            // The facet is left not generated.
            Assert.NotEqual(GenerationState.Generated, store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key).GenerationState);
        }

        [Fact]
        public void AGeneratedDataFacetWritesItsCalculatedVariableOnItsCicodeDeviceAndItsEquipment()
        {
            // A single tag, so its item name FT101 is unique.
            var instance = InstanceOf("FlowPump", "Flow");
            var store = new Context(ServerFixture.ConnectionString, Items);

            var result = Assert.IsType<GenerationResult>(Generate(instance, store));

            Assert.Empty(result.ValidationResults.SelectMany(v => v.ValidationErrorMessages));
            // Collects the variable rows as EQUIP/ITEMNAME/UNIT, then this instance's equip row as
            // NAME/CLUSTER.
            var rows = Records(store, "variable").Select(r => r["EQUIP"] + "/" + r["ITEMNAME"] + "/" + r["UNIT"])
                .Concat(Records(store, "equip").Where(r => r["NAME"] == "FlowPump_1").Select(r => r["NAME"] + "/" + r["CLUSTER"]));
            // The equipment is named after the instance, FlowPump_1. The variable sits on
            // Cicode_IODevice_1, and the equipment is in Cluster_1.
            Assert.Equal(new[] { "FlowPump_1/FT101/Cicode_IODevice_1", "FlowPump_1/Cluster_1" }, rows);
        }

        /// <summary>The rows of a table the last supervision project of the store generated.</summary>
        [Fact]
        public void AGeneratedDataFacetUnassignedLeavesTheVariableTableWhenItsContainerIsGeneratedAgain()
        {
            // Generated once, so that the variable row exists before the unassign.
            var instance = InstanceOf("DropPump", "Drop");
            var store = new Context(ServerFixture.ConnectionString, Items);
            Generate(instance, store);
            var facet = store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key);
            Assert.Contains(Records(store, "variable"), r => r["EQUIP"] == "DropPump_1");
            // Unassigns the facet from its project.
            server.Send(Items, s => s.ExecuteCommand(new Unassign { AllTargets = new List<object> { facet }, ProjectKey = facet.ProjectKey }));

            // Regenerating the container that held the facet must drop the variable row it wrote.
            var result = server.Send(Items, s => s.ExecuteCommand(new GenerateContainer { Target = facet.Parent, ProjectKey = facet.ProjectKey, ContainerKey = facet.Parent.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // No facet is left for the instance.
            Assert.Empty(store.All<ProjectFacet>().Where(f => f.InstanceKey == instance.Key));
            Assert.DoesNotContain(Records(store, "variable"), r => r["EQUIP"] == "DropPump_1");
        }

        /// <summary>
        /// Lists a table generated in the newest Items project, by way of the real file behind
        /// table + ".DBF" and the directory project that holds it.
        /// </summary>
        private static ICollection<IDictionary<string, string>> Records(Context store, string table)
        {
            ICollection<IDictionary<string, string>> rows = null;
            ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c =>
            {
                var file = c.DataProvider.Open<Vjc.Project.VjcProject>(store.All<Vjc.Project.VjcProject>().OrderBy(p => p.Key).Last().Key).Generated.GetFile(table + ".DBF");
                rows = new VjcProject(file.DirectoryName, ProjectState.Directory).ListRecords(table);
                return true;
            });
            return rows;
        }

        /// <summary>
        /// A free supervision tool slot: the stand-in host agent registered under a configuration that declares one slot of
        /// the supervision tool, as the server reads its tool slots.
        /// </summary>
        private ToolSlotManager.ToolSlot SupervisionSlot()
        {
            // The tool id is taken from the ToolConnector attribute on the supervision connector.
            var toolId = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<VmEssentials.Connector.ToolConnectorAttribute>(typeof(Vjc.Connector.ToolConnector)).ToolId;
            // Starts from the test assembly's own configuration file.
            var xml = System.Xml.Linq.XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // The mockupVm configuration names its tool after the supervision tool id, so the slot
            // it declares is a supervision slot.
            xml.Root.Element("mockupVm").Element("configData").Element("tool").SetAttributeValue("name", toolId);
            Directory.CreateDirectory(folder);
            xml.Save(Path.Combine(folder, "slots.config"));
            var configuration = PlatformServiceHub.Instance.Configuration;
            // The edited configuration is in place only while the host agent registers. The
            // original one is put back right after.
            PlatformServiceHub.Instance.Configuration = new FoundationUtils.Configuration.ConfigurationFile(false, Path.Combine(folder, "slots.config"));
            // Registers a host agent for "localhost" at the server's host agent service address,
            // so that the server reads the slots of the current configuration.
            new VmHost.HostAgent("localhost", 9).Register(Kernel.Handler.Addresses[typeof(VmEssentials.Services.IHostAgentService)], "Server", 5);
            PlatformServiceHub.Instance.Configuration = configuration;
            // Exactly one supervision tool slot is expected.
            return Assert.Single(Vjc.Connector.VmCommands.VjcToolConnector.GetAllScadaToolSlots());
        }

        [Fact]
        public void AGenieFacetOfAPageIsNotGeneratedInASupervisionToolSlotWhoseToolIsNotConnected()
        {
            // A Genie template, saved as Approved, is included in the application template of a
            // new instance.
            SetGenie(IncludeProject("Valves"), out var genie);
            var instance = InstanceIncluding("ValvePanel", Save(genie, "ValveGenie", Templatization.StateType.Approved));
            var store = new Context(ServerFixture.ConnectionString, Items);
            // A slot is registered, but no tool is connected to it.
            var slot = SupervisionSlot();

            Result result;
            try
            {
                // The facet is assigned to the project's page.
                result = Generate(instance, store, true);
            }
            finally
            {
                // The slot is removed even when Generate throws, so later tests do not find it.
                PlatformServiceHub.Instance.ResourceManager.Remove(slot.Identity);
            }

            Assert.False(result.IsSuccess);
            Assert.Equal("Unable to perform the action in the Participant. Please contact JaldeMex support.", result.ReasonForFailure);
            // The failure leaves the facet not generated.
            Assert.NotEqual(GenerationState.Generated, store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key).GenerationState);
        }

        [Fact]
        public void AGenieFacetOfAPageIsGeneratedInASupervisionToolSlotWhoseToolIsConnected()
        {
            // The same setup as the test above, but the generation runs while a supervision
            // machine is up.
            SetGenie(IncludeProject("Heaters"), out var genie);
            var instance = InstanceIncluding("HeaterPanel", Save(genie, "HeaterGenie", Templatization.StateType.Approved));
            var store = new Context(ServerFixture.ConnectionString, Items);

            // The machine of the refinement tests (ProjectTests): the tool installed, its slot registered and its connector connected.
            Result result;
            // Generate runs while the machine exists, and the machine is disposed right after.
            using (Machine())
            {
                result = Generate(instance, store, true);
            }

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var facet = new Context(ServerFixture.ConnectionString, Items).All<Vjc.Project.GenieProjectFacet>().Single(f => f.InstanceKey == instance.Key);
            // The facet is generated, and both its generated instance identifier and its equipment
            // name are the instance's name plus "_1".
            Assert.Equal(new object[] { GenerationState.Generated, "HeaterPanel_1", "HeaterPanel_1" }, new object[] { facet.GenerationState, facet.GeneratedInstanceIdentifier, facet.EquipmentName });
        }

        /// <summary>ProjectTests' supervision machine, the graphics program an earlier machine of this process left running (its connector's release starts it again) shut first.</summary>
        private static ProjectTests.SupervisionMachine Machine()
        {
            // The installed session is shut down before a new machine is made.
            VjcSession.Installed.ShutdownSession();
            // The caller disposes the machine, normally in a using block.
            return new ProjectTests.SupervisionMachine();
        }

        [Fact]
        public void AGenieFacetGeneratedOntoItsPageReplacesTheGeniePlacedThereWithItsOwnTaggedWithItsInstance()
        {
            // The same Approved genie setup, this time for MixerPanel.
            SetGenie(IncludeProject("Mixers"), out var genie);
            var instance = InstanceIncluding("MixerPanel", Save(genie, "MixerGenie", Templatization.StateType.Approved));
            var store = new Context(ServerFixture.ConnectionString, Items);

            IDictionary<short, Vjc.Connector.VmCommands.InstanceInfo> genies = null;
            // Assigned inside the machine's block and read after the block.
            using (var machine = Machine())
            {
                // The instance's genie placed on the page earlier, of the genie's former type, tagged as PasteGenie tags it.
                var result = Generate(instance, store, true, "<Page><Object AN='1' Class='Genie' X='40' Y='60' ExtentX='0' ExtentY='0'><Metadata Name='_PSX_GenieRef_' Value='Mixers/lib/pump'/><Metadata Name='_PSX_InstID_' Value='MixerPanel_1'/><Metadata Name='_PSX_Template_' Value='MixerGenie'/></Object></Page>");
                Assert.True(result.IsSuccess, result.ReasonForFailure);

                // The page read back in the machine's tool as the console's PageInfo reads it: its genies, through the graphics builder.
                ServiceHub.Instance.Run(Items, new ContextInfo { System = Items }, c =>
                {
                    // The newest Items project, opened in the server's context.
                    var project = c.DataProvider.Open<Vjc.Project.VjcProject>(store.All<Vjc.Project.VjcProject>().OrderBy(p => p.Key).Last().Key);
                    // Asks the machine's tool slot for the genie info of the project's only page,
                    // using the project's generated content and no includes.
                    var read = machine.Slot.Execute(new Vjc.Connector.VmCommands.CollectGenieInfo { ProjectName = project.Identifier, Pages = new List<string> { project.Pages.Single().Identifier }, Content = project.Generated, Includes = new List<Vjc.Connector.VmCommands.IncludeInfo>() });
                    // The genies of the single page, keyed by animation number.
                    genies = ((Vjc.Connector.VmCommands.PageGenieResult)read).PageGenieInfo.Single().GenieInfo;
                    return true;
                });
            }

            // The placed genie has replaced the old one rather than being added beside it.
            var placed = Assert.Single(genies);
            // Animation number 2 holds the catalog's motor genie. Its reference reads as the
            // instance name, then the template and the instance in brackets.
            Assert.Equal(new object[] { (short)2, "Mixers/lib/motor", "MixerPanel_1 (MixerGenie, MixerPanel_1)" }, new object[] { placed.Key, placed.Value.TypeReference, placed.Value.Reference.ToString() });
            // The facet's animation object swapped in place (VjcBulkUpdate's SwapValues) is stored.
            Assert.Equal(new short[] { 2 }, new Context(ServerFixture.ConnectionString, Items).All<Vjc.Project.GenieProjectFacet>().Single(f => f.InstanceKey == instance.Key).AnimationObjects);
        }

        [Fact]
        public void AGenieFacetWhoseGenieIsNoLongerOnItsPageIsReportedWithItsAnimationObject()
        {
            // The same Approved genie setup, for BlenderPanel.
            SetGenie(IncludeProject("Blenders"), out var genie);
            var instance = InstanceIncluding("BlenderPanel", Save(genie, "BlenderGenie", Templatization.StateType.Approved));
            var store = new Context(ServerFixture.ConnectionString, Items);

            Result result;
            using (Machine())
            {
                // The page file is written, but it holds none of the facet's objects, while
                // Generate records animation object 1 for the facet.
                result = Generate(instance, store, true, string.Empty);
            }

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Generation still succeeds, with a single warning.
            var warning = Assert.Single(((GenerationResult)result).ValidationResults.SelectMany(v => v.ValidationWarningMessages));
            Assert.Equal("The following objects could not be updated in page 'Page_1':\n  BlenderPanel_1:  AN1", warning);
        }

        [Fact]
        public void AStoppedSupervisionParticipantGivesItsToolSlotBack()
        {
            // A supervision project to stop the participant of.
            var project = CreateSupervision();
            using (var machine = Machine())
            {
                // Run in this process: the slot's release waits on the machine's connector longer than a client's call may last under Mono.
                var result = BackupTests.Run(server, new StopParticipant { Target = project }, Sys);

                // StopParticipant is run in this process by BackupTests.Run, with Sys.
                Assert.True(result.IsSuccess, result.ReasonForFailure);
                // The machine's slot is Free again.
                Assert.Equal(FoundationEssentials.ResourceState.Free, machine.Slot.State);
            }
        }

        /// <summary>An executable of a new supervision project whose cluster's client is mapped to a station, as the client maps it.</summary>
        private Vjc.Executable.VjcExecutable MappedExecutable()
        {
            // A new executable, then the single cluster of its project.
            var executable = CreateExecutable();
            var cluster = Store.All<Vjc.Project.Cluster>().Single(c => c.Parent.Key == Store.All<Executable.ExecutableGroup>().Single(g => g.Key == executable.Parent.Key).TargetProject.Key);
            // The client that gets mapped below.
            CreateService<CreateClient>(cluster);
            // A station of the topology (the system's first) and a supervision hardware template, as the template editor makes it, to map the client to.
            var station = Store.All<Topology.StationNode>().FirstOrDefault();
            // The topology is built once per fixture: later calls reuse the first station.
            if (station == null)
            {
                // Runs in Sys with a session carrying the fixture's session id.
                ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys, Session = new ClientSession(server.SessionId, null, ClientType.Engineering, "localhost", 0) }, c =>
                {
                    Topology.DomainRoot.CreateRootOnSystemCreation(null, null);
                    Templatization.Root.GetOrCreateRoot();
                    // A generic facet template, $Supervision, created as Approved.
                    var template = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$Supervision", new Version(1, 0, 0), Templatization.StateType.Approved, "Create", "Supervision");
                    template.CreateAttribute("Hardware Family", "Supervision");
                    // Publishing the created template with Compile set compiles it, as the
                    // template editor's save would.
                    c.ServiceHub.MessageBus.Publish(Templatization.Root.Instance, new Templatization.Events.TemplateCreatedEvent(new List<Templatization.BaseTemplate> { template }, Templatization.TemplateAction.Create) { Compile = true });
                    // A station node created at the topology root.
                    station = (Topology.StationNode)Topology.DomainRoot.Instance.Create(folder => Topology.StationNode.Create());
                    return true;
                });
                // A supervision service on the only computer hardware. Single() expects exactly
                // one in the system.
                server.Send(Sys, s => s.ExecuteCommand(new Callenix.Topology.Commands.CreateSupervisionService { Target = Store.All<Topology.ComputerHardware>().Single() }));
            }
            // Maps the cluster's only client to the station, fetched by key through a fresh
            // context.
            var mapped = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.MapService { Target = executable, Engine = Store.First<Topology.StationNode>("%ID = ?", station.Key), Service = Store.All<Vjc.Project.Client>().Single(c => c.Parent.Key == cluster.Key) }));
            Assert.True(mapped.IsSuccess, mapped.ReasonForFailure);
            return executable;
        }

        private Result GenerateAndBuild(Vjc.Executable.VjcExecutable executable)
        {
            // GenerateAndBuild names the executable both as its target and by its key.
            return server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.GenerateAndBuild { Target = executable, ExecutableKey = executable.Key }));
        }

        [Fact]
        public void AGenerateAndBuildOfAMappedSupervisionExecutableIsRefusedWhileNoSupervisionParticipantIsFree()
        {
            // The executable is mapped, but no machine is running, so no supervision participant
            // can be free.
            var executable = MappedExecutable();

            var result = GenerateAndBuild(executable);

            Assert.False(result.IsSuccess);
            // The refusal's reason.
            Assert.Equal("No supervision participant is free.", result.ReasonForFailure);
            Assert.Equal(Executable.BuiltState.NotBuilt, Store.First<Vjc.Executable.VjcExecutable>("%ID = ?", executable.Key).BuiltState);
        }

        /// <summary>
        /// A generate and build of the executable in the slot of a supervision machine (ProjectTests), whose tool's compiler is the
        /// stand-in; the rows of the errlog table it wrote in the project it compiled (the executable's project and name), as the
        /// tool's master.dbf links it.
        /// </summary>
        private Result GenerateAndBuildInATool(Vjc.Executable.VjcExecutable executable, out ICollection<IDictionary<string, string>> errlog)
        {
            // The project compiled in the tool is named after the target project's identifier, an
            // underscore and the executable's identifier.
            var name = Store.First<Executable.ExecutableGroup>("%ID = ?", executable.Parent.Key).TargetProject.Identifier + "_" + executable.Identifier;
            using (Machine())
            {
                var result = GenerateAndBuild(executable);
                // The tool's User folder, under the temporary folder.
                var user = Path.Combine(Path.GetTempPath(), "vjc_tool", "User");
                // The master.dbf row with NAME equal to the compiled project's name. It gives the
                // folder of that project.
                var linked = new Vjc.Tools.Dbf.SupervisionDbf(user).GetDataTable(Path.Combine(user, "master.dbf"), false).FirstOrDefault(r => r["NAME"] == name);
                // Stays null when there is no linked row or no errlog.dbf. It is read before the
                // machine is disposed.
                errlog = linked != null && File.Exists(Path.Combine(linked["PATH"], "errlog.dbf")) ? new VjcProject(linked["PATH"], ProjectState.Directory).ListRecords("errlog") : null;
                return result;
            }
        }

        [Fact]
        public void AMappedSupervisionExecutableIsGeneratedAndBuiltInAConnectedSupervisionToolSlot()
        {
            // The start of the window for the audit trail.
            var executable = MappedExecutable();
            var start = DateTime.Now;

            // Builds inside the machine's slot, and collects the errlog rows that the build wrote.
            var result = GenerateAndBuildInATool(executable, out var errlog);

            Assert.True(result is Executable.Commands.GenerateAndBuildResult, result.ReasonForFailure);
            // Reads the trail from the start to one second past now.
            var trail = AuditTrail.Read(start, DateTime.Now.AddSeconds(1));
            // The BuildAll messages, trimmed, must match these steps in this order.
            Assert.Equal(new[] { "Building the mapping information...", "Generating mapping of service Client_1 to StationNode_1", "Processed mapping(s)", "Compiling the Project...", "Project compiled successfully" },
                trail.Where(e => e.Data.Action == "BuildAll").Select(e => e.Data.Message.Trim()));
            // The last entry that has a state reports Completed.
            Assert.Equal("Completed", trail.Last(e => e.State != null).State);
            var built = Store.First<Vjc.Executable.VjcExecutable>("%ID = ?", executable.Key);
            Assert.Equal(Executable.BuiltState.Built, built.BuiltState);
            var files = new List<string>();
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                var content = c.DataProvider.Open<Vjc.Executable.VjcExecutable>(executable.Key).Content;
                // The built content's files other than the DBF and NDX tables.
                files.AddRange(content.Files.Where(f => !f.EndsWith("DBF") && !f.EndsWith("NDX")));
                // The signature file's text is added after the file names.
                files.Add(File.ReadAllText(content.GetFile("Executable_Signature.xml").FullName));
                return true;
            });
            // The signature file holds exactly the executable's Guid as text.
            Assert.Equal(new[] { "PROJECT.CIT", "Citect.ini", "CtPsx.dll", "PSX_Messaging.ci", "Executable_Signature.xml", built.ExecutableGuid.ToString() }, files);
            // The errlog exists and is empty.
            Assert.Empty(Assert.IsAssignableFrom<ICollection<IDictionary<string, string>>>(errlog));
        }

        [Fact]
        public void ASupervisionExecutableWhosePageTheCompilerFindsNoFileForFailsItsBuildWithTheCompilersError()
        {
            var executable = MappedExecutable();
            // The executable's target project, to which a page is added below.
            var project = Store.First<Executable.ExecutableGroup>("%ID = ?", executable.Parent.Key).TargetProject;
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreatePage { Target = project })).IsSuccess);
            // The identifier of the project's only page.
            var page = Store.All<Vjc.Project.Page>().Single(p => p.ParentProject.Key == project.Key).Identifier;
            // The page's drawing gone from the project's generated files, its row left in the pages table.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).Generated.RemoveFile(page + ".ctg"); return true; });

            // Builds in the tool, so that the compiler meets a pages row with no drawing file.
            var result = GenerateAndBuildInATool(executable, out var errlog);

            Assert.Equal("Build is Unsuccessful", result.ReasonForFailure);
            // The fault carries the compiler's error messages.
            var fault = Assert.IsType<Executable.GenerateAndBuildFault>(result.Fault);
            // The compiler error names the page, the pages table and the page again.
            Assert.Contains(fault.BuildResult.ErrorMessages, m => m.StartsWith("Page not found (E2019) " + page + " Table:pages.DBF Page:" + page));
            Assert.Equal(Executable.BuiltState.NotBuilt, Store.First<Vjc.Executable.VjcExecutable>("%ID = ?", executable.Key).BuiltState);
            // The errlog has a single ERROR row for the page.
            Assert.Equal(new[] { "ERROR:" + page }, errlog.Select(r => r["E_TYPE"] + ":" + r["E_PAGE"]));
        }

        /// <summary>
        /// An OFS service on the station's hardware and a Modbus TCP device of the topology at 127.0.0.2, from templates as the template
        /// editor makes them (TopologyTests); the device's Modbus TCP server (the one made before, if any).
        /// </summary>
        private Topology.MbTcpServer OfsTopology()
        {
            // Reuses the Modbus TCP server made by an earlier test, if there is one.
            // SingleOrDefault throws if there are more than one.
            var made = Store.All<Topology.MbTcpServer>().SingleOrDefault();
            if (made != null)
            {
                return made;
            }

            // Runs in Sys with the fixture's session.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys, Session = new ClientSession(server.SessionId, null, ClientType.Engineering, "localhost", 0) }, c =>
            {
                var ethernet = (Templatization.Interface)Templatization.Root.CreateTemplate(null, typeof(Templatization.Interface).FullName, "$EthernetDevice", new Version(1, 0, 0), Templatization.StateType.Approved, "Create", "Ethernet");
                // The $EthernetDevice interface is given the Modbus TCP interface type.
                ethernet.UpdateType(Core.Enums.InterfaceType.TcpIpModbus);
                var template = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$ModbusTCPDevice", new Version(1, 0, 0), Templatization.StateType.Approved, "Create", "Modbus TCP Device");
                template.CreateAttribute("Hardware Family", "Modbus TCP Device");
                // The device template includes the interface as its role A.
                template.CreateInclude(ethernet, null, new Templatization.Position(0, 0), Core.Enums.RoleType.A);
                template.CreateParameter(new Templatization.Position(0, 60), null, Core.Enums.CanonicalType.String, "IPAddress", null, "Parameter", false, true);
                var ofs = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$OFS", new Version(1, 0, 0), Templatization.StateType.Approved, "Create", "OFS");
                ofs.CreateAttribute("Hardware Family", "OFS");
                // All three templates are published together with Compile set.
                c.ServiceHub.MessageBus.Publish(Templatization.Root.Instance, new Templatization.Events.TemplateCreatedEvent(new List<Templatization.BaseTemplate> { ethernet, template, ofs }, Templatization.TemplateAction.Create) { Compile = true });
                return true;
            });
            // An OFS service on the only computer hardware. It expects the hardware that
            // MappedExecutable created.
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new Topology.Commands.CreateOfsService { Target = Store.All<Topology.ComputerHardware>().Single() })).IsSuccess);
            // The Modbus TCP device is created at the topology root.
            var device = server.Send(Sys, s => s.ExecuteCommand(new Topology.Commands.CreateModbusTcpDevice { Target = Store.First<Topology.DomainRoot>() }));
            Assert.True(device.IsSuccess, device.ReasonForFailure);
            // Sets the device's IPAddress parameter to 127.0.0.2.
            var address = server.Send(Sys, s => s.ExecuteCommand(new Core.Commands.Update { Target = Store.All<Topology.ModbusTcpDevice>().Single(), Arguments = new Topology.Commands.Arguments.UpdateParameterArgs { Expression = "Expression", ParameterName = "IPAddress", NewValue = "127.0.0.2" } }));
            Assert.True(address.IsSuccess, address.ReasonForFailure);
            return Store.All<Topology.MbTcpServer>().Single();
        }

        [Fact]
        public void AnOfsIoDeviceMappedToAModbusDeviceIsWrittenToTheOfsConfigurationOfItsBuiltExecutable()
        {
            // A mapped executable and the single cluster of its project.
            var executable = MappedExecutable();
            var cluster = Store.All<Vjc.Project.Cluster>().Single(c => c.Parent.Key == Store.First<Executable.ExecutableGroup>("%ID = ?", executable.Parent.Key).TargetProject.Key);
            CreateService<CreateIoServer>(cluster);
            var ioServer = Store.All<Vjc.Project.IoServer>().Single(s => s.Parent.Key == cluster.Key);
            // An IO device under the IO server, found next by its parent's key.
            server.Send(Sys, s => s.ExecuteCommand(new CreateIoDevice { Target = new Vjc.Project.IoDevices { TargetKey = ioServer.Key } }));
            // The tag container "OfsTags" is linked to the device below.
            server.Send(Sys, s => s.ExecuteCommand(new CreateTagContainer { Target = cluster, NewTagContainerName = "OfsTags" }));
            var device = Store.All<Vjc.Project.IoDevice>().Single(d => d.Parent.Key == ioServer.Key);
            // The cluster's single tag container is linked to the IO device.
            server.Send(Sys, s => s.ExecuteCommand(new LinkIoDeviceTagContainer { Target = Store.All<Vjc.Project.TagContainer>().Single(t => t.Parent.Key == cluster.Key), SelectedDevices = new List<Vjc.Project.IoDevice> { device } }));
            // The topology side: an OFS service, and a Modbus TCP device at 127.0.0.2.
            var modbus = OfsTopology();
            var station = Store.All<Topology.StationNode>().First();
            // Maps the IO server to the station.
            var io = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.MapService { Target = executable, Engine = station, Service = ioServer }));
            Assert.True(io.IsSuccess, io.ReasonForFailure);
            // The IO device is mapped to the Modbus TCP server of the topology.
            var info = new Topology.Transient.IoDeviceCommunicationMappingInfo { Client = device, Server = modbus };
            // Sent in the MapCommunication command's list of mappings.
            var mapped = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.MapCommunication { Target = executable, MappingInfo = new List<Topology.Transient.CommunicationMappingInfo> { info } }));
            Assert.True(mapped.IsSuccess, mapped.ReasonForFailure);

            var result = GenerateAndBuildInATool(executable, out _);

            Assert.True(result is Executable.Commands.GenerateAndBuildResult, result.ReasonForFailure);
            var files = new List<string>();
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                // The OFS files, then the device's row in the units table beside them in the executable's content.
                var built = c.DataProvider.Open<Vjc.Executable.VjcExecutable>(executable.Key);
                // Each OFS file is listed as its name, a colon and its text, with carriage returns
                // removed so that the comparison sees only \n line ends.
                files.AddRange(built.OfsContent.Files.Select(f => f + ":" + File.ReadAllText(built.OfsContent.GetFile(f).FullName).Replace("\r", "")));
                var units = built.Content.GetFile("units.DBF");
                // Each units row is listed as NAME=PROTOCOL:ADDR.
                files.AddRange(new VjcProject(units.DirectoryName, ProjectState.Directory).ListRecords("units").Select(r => r["NAME"] + "=" + r["PROTOCOL"] + ":" + r["ADDR"]));
                return true;
            });
            Assert.Equal(new[] { station.Key + ".ofs.txt:[Node " + station.Key + "]\nOptimizeModbus=0\n" + device.Address + "=OFSOPC:127.0.0.2/U port=" + station.TcpListeningPort + "\n", device.Identifier + "=OFSOPC:" + device.Address }, files);
        }

        [Fact]
        public void AModbusTcpMappingOfAnExecutableThatHoldsAnIoDeviceMappingIsCreated()
        {
            // A mapped executable, with an IO server and an IO device added.
            var executable = MappedExecutable();
            var cluster = Store.All<Vjc.Project.Cluster>().Single(c => c.Parent.Key == Store.First<Executable.ExecutableGroup>("%ID = ?", executable.Parent.Key).TargetProject.Key);
            CreateService<CreateIoServer>(cluster);
            var ioServer = Store.All<Vjc.Project.IoServer>().Single(s => s.Parent.Key == cluster.Key);
            server.Send(Sys, s => s.ExecuteCommand(new CreateIoDevice { Target = new Vjc.Project.IoDevices { TargetKey = ioServer.Key } }));
            var device = Store.All<Vjc.Project.IoDevice>().Single(d => d.Parent.Key == ioServer.Key);
            var modbus = OfsTopology();
            var info = new Topology.Transient.IoDeviceCommunicationMappingInfo { Client = device, Server = modbus };
            // The IO device mapping is made first, and must succeed.
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.MapCommunication { Target = executable, MappingInfo = new List<Topology.Transient.CommunicationMappingInfo> { info } })).IsSuccess);

            // A Modbus TCP mapping of the same pair, with a read size of 1.
            var modbusInfo = new Topology.Transient.MbTcpMappingInfo { Client = device, Server = modbus, ReadSize = 1 };
            var mapped = server.Send(Sys, s => s.ExecuteCommand(new Executable.Commands.MapCommunication { Target = executable, MappingInfo = new List<Topology.Transient.CommunicationMappingInfo> { modbusInfo } }));

            Assert.True(mapped.IsSuccess, mapped.ReasonForFailure);
        }
    }
}
