/*
 * Runs the console's migration commands against the data store that the shared server fixture
 * started, each inside a platform context of the global system. xUnit makes a new instance for
 * every test, so each test builds its input in its own temporary export folder: the constructor
 * creates the folder with a Repository subfolder, and Dispose deletes it with everything in it.
 * Results are checked by opening new contexts on the fixture's connection string and querying the
 * stored entities. The last test calls a cluster's migration method directly instead of going
 * through a command.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Migration;
using JaldeMex.ProcessExpert.Repository;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The console's migration commands on the started server, run as the shell runs a command on
    /// the data store: the schema check, and a library export migrated into the global system.
    /// </summary>
    public class MigrationTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// A random name under the temp folder. The folder only exists once the constructor creates
        /// it, and the first test also writes a zip beside it under the same name.
        /// </summary>
        private readonly string export = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ServerFixture server;

        public MigrationTests(ServerFixture server)
        {
            this.server = server;
            // The Repository subfolder has to exist before a test extracts parts into it. Creating
            // it for every test also lets Dispose delete without checking.
            Directory.CreateDirectory(Path.Combine(export, "Repository"));
        }

        public void Dispose()
        {
            // The recursive delete also removes any Systems folder a test added to the export.
            Directory.Delete(export, true);
        }

        private static bool Run(FoundationEssentials.KernelCommands.Command command, params string[] args)
        {
            // Executes the command in a global context with no context info and returns what Run
            // returns. The tests assert that value as true for success.
            return PlatformServiceHub.Instance.Run(Context.GlobalName, null, context => command.Execute(args));
        }

        private static bool Migrate(params string[] args)
        {
            // The export folder is always the first argument; one call adds a flag after it.
            return Run(new MigrateLibrary(), args);
        }

        [Fact]
        public void CheckSchemaRunsAndMigrateLibraryThenMigrateAllStoreTheExportedContentsOnce()
        {
            // The schema check must succeed before anything is migrated.
            Assert.True(Run(new CheckSchema()));

            // A fresh signature keeps this content apart from rows other tests leave in the shared
            // global database.
            var signature = Guid.NewGuid();
            var zip = export + ".zip";
            // The formatter writes the content into a zip entry named by the signature. Extracting
            // the zip below makes it a Repository part with that name, which the migration needs
            // (a part named otherwise fails, see the third test).
            using (var formatter = new Formatter(zip))
            {
                formatter.Serialize(signature.ToString(), new GlobalContent { Identifier = "Pump.Faceplate", Version = "1.0", Signature = signature });
            }
            ZipFile.ExtractToDirectory(zip, Path.Combine(export, "Repository"));
            File.Delete(zip);

            Assert.True(Migrate(export, "-fast"));
            // The migrated content is found again by its signature. Its parent being GlobalContent
            // shows it was placed under its type's hierarchy.
            var stored = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<GlobalContent>("Signature = ?", signature);
            Assert.Equal("Pump.Faceplate", stored.Identifier);
            Assert.Equal("GlobalContent", stored.Parent.Identifier);
            // A system of the export with a supervision project: the project migrated gets its executable group.
            var system = Directory.CreateDirectory(Path.Combine(export, "Systems", "Migrated")).FullName;
            // The part names its object by PeSystem's full type name, so the migration reads it as
            // a system called Migrated.
            File.WriteAllText(Path.Combine(system, "System.xml.part"), "<Part><Object id=\"1\" type=\"" + typeof(Systems.PeSystem).FullName + "\" Identifier=\"Migrated\" /></Part>");
            Directory.CreateDirectory(Path.Combine(system, "Project"));
            // One part, P1, holding a supervision project with an empty Clusters element.
            File.WriteAllText(Path.Combine(system, "Project", "Projects.xml"), "<Formatter><Part name=\"P1\"><Object id=\"1\" type=\"" + typeof(Vjc.Project.VjcProject).FullName + "\" Identifier=\"P1\"><Clusters /></Object></Part></Formatter>");
            // MigrateAll reads the same export again, its Repository included.
            Assert.True(Run(new MigrateAll(), export));
            // Single, not merely present: content migrated a second time must not be stored twice.
            Assert.Single(new Context(ServerFixture.ConnectionString, Context.GlobalName).Where<GlobalContent>("Signature = ?", signature));
            // The migrated system's namespace selects its own database, where its project and
            // executable group live.
            var migrated = new Context(ServerFixture.ConnectionString, new Context(ServerFixture.ConnectionString, Context.GlobalName).All<Systems.PeSystem>().Single(s => s.Identifier == "Migrated").Namespace);
            // Both Single calls also require exactly one project and exactly one executable group.
            Assert.Equal(migrated.All<Vjc.Project.VjcProject>().Single().Key, Assert.Single(migrated.All<Executable.ExecutableGroup>()).TargetProject.Key);
        }

        [Fact]
        public void RestoreMigratedDatabaseRunsTheDomainsMigrationsFromTheVersionThePreMigrationRecorded()
        {
            // A template's include block in its 4.6.1 form (deferred filtered), in a global database stamped 4.6.1 as the pre-migration stamps it.
            PlatformServiceHub.Instance.Run(Context.GlobalName, null, c => Templatization.Root.GetOrCreateRoot() != null);
            // Each call creates a new Application template, so the include below joins two
            // different templates.
            Func<Templatization.BaseTemplate> template = () => ((FoundationEssentials.DataContracts.ResultObject<Templatization.BaseTemplate>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateTemplate { Type = typeof(Templatization.Composites.Application).FullName }))).Result;
            server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateInclude { Aggregate = template(), BaseTemplate = template(), Position = new Templatization.Position(100, 100) }));
            // The assignment inside All evaluates to true, so All visits every block and marks
            // each one deferred filtered.
            PlatformServiceHub.Instance.Run(Context.GlobalName, null, c => c.DataProvider.All<Templatization.Block>().All(b => b.IsDeferredFiltered = true));
            using (var global = new Context(ServerFixture.ConnectionString, Context.GlobalName))
            {
                // The version stamp is what the restore reads to decide from which version to run
                // the domains' migrations.
                global.SetVersion(new Version(4, 6, 1), Context.GlobalName);
                global.Commit();
            }

            Assert.True(Run(new RestoreMigratedDatabase()));
            var migrated = new Context(ServerFixture.ConnectionString, Context.GlobalName);
            // This check keeps the DoesNotContain below from passing on an empty table.
            Assert.NotEmpty(migrated.All<Templatization.Block>());
            Assert.DoesNotContain(migrated.All<Templatization.Block>(), b => b.IsDeferredFiltered);
        }

        [Fact]
        public void APartNotNamedByASignatureFailsTheMigrationAndTheDatabaseIsRepairedAfter()
        {
            // The part's name is not a GUID signature.
            File.WriteAllText(Path.Combine(export, "Repository", "readme.part"), "<Part />");

            // The migration throws rather than returning false. The restore afterwards must still
            // succeed on the database that failure left behind.
            Assert.Throws<FormatException>(() => Migrate(export));
            Assert.True(Run(new RestoreMigratedDatabase()));
        }

        [Fact]
        public void MigratingAClustersEquipmentDataReadsItsHierarchyFileAndRefusesAFileHoldingAnotherType()
        {
            // The body asserts everything itself, so Run's result is not checked.
            PlatformServiceHub.Instance.Run(Context.GlobalName, null, context =>
            {
                // A new supervision project comes with a cluster, and the first cluster is the one
                // migrated.
                var cluster = new Vjc.Project.VjcProject("Plant").Clusters.First();
                // Writes a serialized object as the cluster's "Data" file, then clears the
                // hierarchy already in memory so the migration has to read it from that file.
                Action<object> store = data =>
                {
                    using (var file = new MemoryStream())
                    {
                        new BinaryFormatter().Serialize(file, data);
                        // Serialize leaves the stream positioned at its end; without rewinding,
                        // the copy would read nothing.
                        file.Seek(0, SeekOrigin.Begin);
                        cluster.DataFile.UnsafeCopyStream("Data", file);
                    }
                    cluster.EquipHierarchyData = null;
                };
                var hierarchy = new Vjc.Project.ClusterEquipHierarchyData();
                hierarchy.InstanceFolderMap.Add("1", new Vjc.Project.Helpers.EquipmentElementInformation(1, "Pump"));
                store(hierarchy);
                cluster.MigrateClusterEquipmentData();
                Assert.Equal("Pump", cluster.EquipHierarchyData.InstanceFolderMap["1"].Name);

                // A Version serializes fine but is not hierarchy data, so reading it back as
                // hierarchy data must fail.
                store(new Version(1, 0));
                // The serialization error arrives wrapped as the inner exception of an
                // AggregateException.
                Assert.IsType<System.Runtime.Serialization.SerializationException>(Assert.Throws<AggregateException>(() => cluster.MigrateClusterEquipmentData()).InnerException);
                // The returned value only satisfies the lambda's bool type.
                return false;
            });
        }
    }
}
