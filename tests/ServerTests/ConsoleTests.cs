/*
 * Runs the server console's database commands through the kernel shell against separate databases.
 * The tests check the effect in the database and the shell's written output. Each test builds a
 * fresh instance: it points the shell at a StringWriter and teaches it its commands. Dispose
 * undoes that shared static state and removes the databases and the backup file, so tests do not
 * see each other's data.
 */
using System;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Kernel;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The server console's database commands (UiCommands' menu) run through the kernel's shell,
    /// with the server stopped, on databases of their own.
    /// </summary>
    public sealed class ConsoleTests : IDisposable
    {
        /// <summary>
        /// A random path in the temp directory, deleted again in Dispose.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dbk");
        private readonly StringWriter output = new StringWriter();

        public ConsoleTests()
        {
            ServerFixture.UseDatabasesOfItsOwn();
            // Captures what the shell writes, so refusal messages can be asserted.
            Shell.Writer = new ConsoleWriter(output);
            Shell.LearnCommands();
        }

        public void Dispose()
        {
            // Static state is reset, so the next test starts with no current context or writer.
            Context.Current = null;
            Shell.Writer = null;
            Context.DeleteAll(ServerFixture.ConnectionString);
            File.Delete(file);
        }

        private static bool Run(params string[] words)
        {
            // Returns whether the command succeeded.
            return Shell.Execute(words, null, false);
        }

        private static Context Open()
        {
            // Sets the current context, which the tests use to create objects and commit them.
            return Context.Current = new Context(ServerFixture.ConnectionString, "ConsoleTest");
        }

        [Fact]
        public void ABackupRestoredAfterDeleteAllGivesTheSystemsDataBack()
        {
            var context = Open();
            new UsageContainer(null, null, "pump");
            context.Commit();

            Assert.True(Run("Kernel", "BackupDatabase", file));
            Assert.True(Run("Kernel", "DeleteAll"));
            Assert.Empty(Context.Databases(ServerFixture.ConnectionString));
            // The restore takes its path as a quoted PATH= argument, while the backup takes a bare
            // path.
            Assert.True(Run("Kernel", "RestoreDatabase", "PATH=\"" + file + "\""));
            Assert.True(Open().Any<UsageContainer>("UsageDescription = ?", "pump"));
        }

        [Fact]
        public void CreateEmptyDatabaseBacksUpAndLeavesOnlyAnEmptyGlobalDatabase()
        {
            var context = Open();
            new UsageContainer(null, null, "pump");
            context.Commit();

            Assert.True(Run("Kernel", "CreateEmptyDatabase", file));
            // Everything else is gone; only the global database remains.
            Assert.Equal(new[] { "global" }, Context.Databases(ServerFixture.ConnectionString));
            // The backup written before emptying must pass the version check.
            Assert.True(Kernel.Database.BackupRestoreHelper.CheckVersion(file));
        }

        [Fact]
        public void ACommandsLiveTrailEndsInErrorWhenItFails()
        {
            // No file was ever written to this path, so the restore fails.
            Assert.False(Run("Kernel", "RestoreDatabase", file));

            Context.GetLiveTrailsInfo(out var trails, out _, out _);
            // The trail's message is the command's words joined by a space; the last one is this
            // run's.
            var trail = trails.Values.Last(t => t.LiveTrail.Message == "Kernel RestoreDatabase").LiveTrail;
            Assert.Equal(TrailState.Error, trail.State);
            Assert.Equal(System.Net.Dns.GetHostName(), trail.MachineName);
        }

        [Fact]
        public void ACommandItsPermissionDoesNotAllowTheConsoleUserIsRefused()
        {
            // A refusal is written to the shell's output, not thrown, and the command reports
            // failure.
            Assert.False(Run("Migration", "RestoreMigratedDatabase"));
            Assert.Contains("You do not have enough permissions to execute Migration RestoreMigratedDatabase", output.ToString());
        }
    }
}
