namespace JaldeMex.ProcessExpert.Application.KernelCommands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// Represents th kernel command class for check instance integrity command.
    /// </summary>
    [Export(typeof(Command))]
    [ExportMetadata("CheckDataIntegrity", true)]
    public class CheckInstanceIntegrity : Command
    {
        /// <summary>
        /// Copy of the current database identifier
        /// </summary>
        private string _currentDatabaseIdentifier;

        /// <summary>
        /// Gets the name of the group to which the command belongs to.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        public override string GroupName
        {
            get { return "Database"; }
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public override string Name
        {
            get
            {
                return "CheckInstanceIntegrity";
            }
        }

        /// <summary>
        /// Gets the conditions under which can the commands be executed. 
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public override Prerequisite Condition
        {
            get { return Prerequisite.IsGlobalSystem; }
        }

        /// <summary>
        /// Gets or sets the validation results.
        /// </summary>
        /// <value>
        /// The validation results.
        /// </value>
        public IList<Dictionary<string, string>> CorruptEntityResults { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        /// Returns boolean value indicating whether the command was executed or not
        /// </returns>
        public override bool Execute(string[] args)
        {
            // A first argument of "Global" makes this command decline and return false, so the
            // global-system variant is left to another command; an empty args array runs the
            // check.
            if (args.Length > 0 && string.Equals("Global", args[0], StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Results are reset on every run, so a caller only ever sees findings from the latest
            // execution.
            this.CorruptEntityResults = new List<Dictionary<string, string>>();
            this._currentDatabaseIdentifier = null;

            // Collects every link reachable through an application instance's own InterfaceLinks
            // collection; any link missing from this set is treated as orphaned.
            List<InterfaceLink> linksToApp = new List<InterfaceLink>();
            IEnumerable<ApplicationInstance> allAppInstances = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>();
            foreach (var appInstance in allAppInstances)
            {
                // A failure while loading one instance's links is logged at Trace level and
                // skipped, so one bad instance does not abort the whole scan.
                try
                {
                    if (appInstance.InterfaceLinks != null)
                    {
                        linksToApp.AddRange(appInstance.InterfaceLinks);
                    }
                }
                catch (Exception ex)
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.LogException(NLog.LogLevel.Trace, ex.Message, ex);
                }
            }

            // ToList materializes the query before Except, so the set difference runs in memory
            // against the gathered links and the instances are not queried again.
            IEnumerable<InterfaceLink> linksWithSource =
                SvcExecutionContext.Current.DataProvider.All<InterfaceLink>()
                    .Where(a => a.SourceInstance is ApplicationInstance && a.DestinationInstance is ApplicationInstance)
                    .ToList()
                    .Except(linksToApp);

            List<Instance> corruptInstances = new List<Instance>();
            // Both ends of an orphaned link are flagged, so one stray link yields two corrupt
            // instances.
            foreach (var appLink in linksWithSource)
            {
                corruptInstances.Add(appLink.SourceInstance);
                corruptInstances.Add(appLink.DestinationInstance);
            }

            // The system identifier is looked up only when something is reported, which avoids the
            // lookup on a clean database.
            if (corruptInstances.Count > 0)
            {
                _currentDatabaseIdentifier = Systems.Helper.GetSystemIdentifier(SvcExecutionContext.Current.DataProvider.Database);
            }

            // Distinct keeps an instance that ends several orphaned links to a single result row.
            foreach (var corruptInstance in corruptInstances.Distinct())
            {
                var validationResult = new Dictionary<string, string>();
                validationResult.Add("EntityName", corruptInstance.GetType().FullName);
                validationResult.Add("Key", corruptInstance.Key.ToString());
                validationResult.Add("Identifier", corruptInstance.Identifier);
                // Falls back to the raw database name when no system identifier could be resolved.
                validationResult.Add("System", string.IsNullOrEmpty(_currentDatabaseIdentifier) ? SvcExecutionContext.Current.DataProvider.Database : _currentDatabaseIdentifier);
                validationResult.Add("ErrorMessage", "Instance is corrupted.");

                CorruptEntityResults.Add(validationResult);
            }

            return true;
        }

        /// <summary>
        /// Helps this instance.
        /// </summary>
        /// <returns>
        /// The help info
        /// </returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Checks the relational integrity of instances in the given database");
        }
    }
}
