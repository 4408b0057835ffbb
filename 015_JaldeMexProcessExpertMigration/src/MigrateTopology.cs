/*
 * Reads Topology.xml from the Topological subfolder of the given folder and deserializes each
 * record in it as a TopologyRootRecord. It requires a project. MigrateSystems runs it per system
 * inside that system's scope.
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
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateTopology : Migrate
    {
        #region Overrides of Command

        /// <summary>
        /// Define optional commmand condition
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.Project; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate topology");
        }

        public override bool Execute(string[] args)
        {
            Measure("Topology", () => Internalize(args));
            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "OK")]
        public static void Internalize(string[] arguments)
        {
            var file = Path.Combine(arguments[0], "Topological", "Topology.xml");

            // A missing file skips the step silently.
            if (!File.Exists(file))
                return;

            SvcExecutionContext.Current.ServiceHub.Logger.Info(CultureInfo.InvariantCulture, "Processing: {0}", file);

            using (var formatter = SimpleFormatter.OpenRead(file))
                foreach (var topology in formatter.DeserializeAll().Select(d => (TopologyRootRecord)d.Value))
                {
                }
        }

        #endregion
    }
}
