/*
 * Imports the global template library: the repository content first in global scope, then the
 * templates, each under its own timing. With no argument, the folder is the "templates"/"import"
 * parameter resolved against the executing assembly's folder. Unlike MigrateAll, no systems are
 * migrated.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Migration
{
    [Export(typeof(Command))]
    public class MigrateLibrary : Migrate
    {
        #region Overrides of Command

        public override bool Execute(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                var configuration = SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValue("templates", "import");
                // A rooted configured value is used as is; a relative one is combined with the
                // assembly folder and normalised by GetFullPath.
                var import = Path.GetFullPath(Path.Combine(FoundationUtils.AssemblyHelper.GetPath(Assembly.GetExecutingAssembly()), configuration));

                args = new[] { import };
            }

            Measure("Global Template Library", () => Internalize(args));
            return true;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate library");
        }
        #endregion

        public void Internalize(string[] arguments)
        {
            Measure("Repository", () => MigrateRepository.Internalize(false, arguments));
            Measure("Library", () => MigrateTemplates.Internalize(arguments));
        }
    }
}
