/*
 * Migrates each system folder under Systems. For each one it reads System.xml and adopts the
 * PeSystem into the root. It then runs the local repository, application, project, topology and
 * executable imports for that folder, each in its own scope named by the system's namespace.
 * Afterwards every system with a TempPath is moved into nested groups built from that path.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Migration
{
    [Export(typeof(Command))]
    public class MigrateSystems : Migrate
    {
        #region Overrides of Command

        public override bool Execute(string[] args)
        {
            Measure("Systems", () => Internalize(args));
            return true;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate system");
        }
        #endregion
        
        public static void Internalize(string[] arguments)
        {
            var systems = Path.Combine(arguments[0], "Systems");

            if (!Directory.Exists(systems))
                return;

            // do not worry about cloning, as new members will be added at the end
            foreach (var system in Directory.EnumerateDirectories(systems).ToList())
            {
                PeSystem peSys;
                using (var formatter = new Formatter(system))
                {
                    peSys = (PeSystem) formatter.Deserialize("System.xml");
                    Root.Instance.Adopt(peSys);
                }

                // this is going to reopen but now in the context of a system
                // this requires to override the system argument
                // it may have consequence on all callbacks that are invoked from migration
                arguments[0] = system;

                // The caller's array is changed in place, so after this method arguments[0] holds
                // the last system folder. Each import below gets a separate scope but the same
                // namespace.
                ExecuteInScope(peSys.Namespace, () => MigrateRepository.Internalize(true, arguments));
                ExecuteInScope(peSys.Namespace, () => MigrateApplication.Internalize(arguments));
                ExecuteInScope(peSys.Namespace, () => MigrateProjects.Internalize(arguments));
                ExecuteInScope(peSys.Namespace, () => MigrateTopology.Internalize(arguments));
                ExecuteInScope(peSys.Namespace, () => MigrateExecutable.Internalize(arguments));
            }

            // Systems without a TempPath stay where the first loop's Adopt placed them.
            foreach (var system in SvcExecutionContext.Current.DataProvider.All<PeSystem>().Where(s => !string.IsNullOrWhiteSpace(s.TempPath)))
            {
                var root = (Group)Root.Instance;
                // The first path segment is dropped and slashes become underscores. TempPath
                // "Top\Plant\A/B" yields the groups "Plant" then "A_B", each found by identifier
                // or newly created under the previous group.
                foreach (var token in system.TempPath.Split(new[] {'\\'}, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(t => t.Replace("/", "_")))
                {
                    root = root.Children.OfType<Group>().FirstOrDefault(f => f.Identifier == token) ?? root.CreateGroup();
                    // For a found group this reassigns the same identifier; for a new one it gives
                    // the group its name.
                    root.Identifier = token;
                }

                root.Adopt(system);
            }
        }
    }
}
