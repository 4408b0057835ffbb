/*
 * Loads the single Application.xml from the Application subfolder of the given folder into the
 * ApplicationRoot singleton. It requires the Project prerequisite. MigrateSystems also calls it
 * once per system, inside that system's scope.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateApplication : Migrate
    {
        #region Overrides of Migrate

        /// <summary>
        /// Define optional commmand condition
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.Project; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate application");
        }

        public override bool Execute(string[] args)
        {
            Measure("Application", () => Internalize(args));
            return true;
        }

        public static void Internalize(string[] arguments)
        {
            // arguments must hold at least one element. Execute passes args through with no
            // default, so an empty array throws here.
            var file = Path.Combine(arguments[0], "Application", "Application.xml");
            // A missing file is not an error; the step is simply skipped.
            if (!File.Exists(file))
                return;

            SvcExecutionContext.Current.ServiceHub.Logger.Info(CultureInfo.InvariantCulture, "Processing: {0}", file);

            var folder = ApplicationRoot.Instance;
            using (var formatter = SimpleFormatter.OpenRead(file))
                folder.DeserializeFromTemporary(formatter, null);
        }

        #endregion
    }
}
