/*
 * Runs the kernel shell as the console does. LearnCommands registers the available commands, then
 * Execute takes a group, a command name and its arguments and reports whether the command ran. The
 * audit export is judged by the CSV file it writes to a random temporary path, which the finally
 * block always deletes.
 */
using System.IO;
using JaldeMex.ProcessExpert.Kernel;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class KernelConsoleTests
    {
        [Fact]
        public void TheConsoleRunsACommandOfTheDomainByItsGroupAndName()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            // Commands must be learned before Execute can find them by group and name.
            Shell.LearnCommands();
            try
            {
                Assert.True(Shell.Execute(new[] { "Audit", "AuditExport", file }, null, false));
                Assert.True(File.Exists(file));
                // An unknown name in a known group makes Execute return false rather than throw.
                Assert.False(Shell.Execute(new[] { "Audit", "NoSuchCommand" }, null, false));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
