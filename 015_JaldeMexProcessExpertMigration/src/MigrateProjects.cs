/*
 * Imports every project file found directly in the Project subfolder of the given folder. Each
 * record is cast to Project, created in the project root folder and committed on its own.
 * MigrateSystems runs it per system inside that system's scope.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateProjects : Migrate
    {
        #region Overrides of Command

        public override bool Execute(string[] args)
        {
            Measure("Project", () => Internalize(args));
            return true;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate project");
        }

        public static void Internalize(string[] arguments)
        {
            var group = Path.Combine(arguments[0], "Project");

            if (!Directory.Exists(group))
                return;

            // Subfolders such as Project\Executables are not entered here; MigrateExecutable reads
            // those.
            foreach (var file in Directory.GetFiles(group))
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info(CultureInfo.InvariantCulture, "Processing: {0}", file);

                using (var formatter = SimpleFormatter.OpenRead(file))
                    foreach (var project in formatter.DeserializeAll().Select(d => (Project.Project) d.Value))
                    {
                        // The factory just returns the already deserialized project.
                        ProjectDomainRoot.LoadRootFolder().Create(x => project);
                        // Commit and clear run after every project, not once per file, so a
                        // failure in a later record leaves earlier projects already committed.
                        SvcExecutionContext.Current.DataProvider.Commit();
                        SvcExecutionContext.Current.DataProvider.Clear();
                    }
            }
        }

        #endregion
    }
}
