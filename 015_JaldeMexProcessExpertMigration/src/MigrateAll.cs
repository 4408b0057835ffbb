/*
 * Runs the whole import from one folder: the global repository, then the template library, then
 * every system. Each step is timed by Measure inside an outer "Migrate" timing, and a warning
 * banner is printed at the end. With no argument, the folder comes from the "templates"/"import"
 * configuration parameter.
 */
using System.ComponentModel.Composition;
using System.IO;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Migration
{
    [Export(typeof(Command))]
    public class MigrateAll : Migrate
    {
        #region Overrides of Command

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate all");
        }

        public override bool Execute(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                // Like MigrateLibrary, a relative configured path is resolved against the
                // assembly folder.
                var configuration = SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValue("templates", "import");
                // Path.Combine returns the configured value unchanged when it is rooted. Otherwise
                // a folder bin and the value ..\Import give bin\..\Import, which GetFullPath
                // normalises to the sibling Import folder.
                args = new[] { Path.GetFullPath(Path.Combine(FoundationUtils.AssemblyHelper.GetPath(typeof(MigrateAll).Assembly), configuration)) };
            }

            Measure("Migrate", () => Internalize(args));

            // The banner is printed only when the import returns without throwing.
            WriteLine(string.Empty);
            WriteLine("------------------------------------------------------------------------------");
            WriteLine("-                                   WARNING                                   -");
            WriteLine("------------------------------------------------------------------------------");
            WriteLine("-                                                                             -");
            WriteLine("- It is recommended to test the built project before deployment to controller -");
            WriteLine("-                                                                             -");
            WriteLine("------------------------------------------------------------------------------");

            return true;
        }
        #endregion

        public void Internalize(string[] arguments)
        {
            Measure("Repository", () => MigrateRepository.Internalize(false, arguments));
            Measure("Library", () => MigrateTemplates.Internalize(arguments));
            // Systems must stay last. MigrateSystems overwrites arguments[0] with each system
            // folder, so anything run after it would read the last system's folder.
            Measure("Systems", () => MigrateSystems.Internalize(arguments));
        }
    }
}
