namespace JaldeMex.ProcessExpert.Application.KernelCommands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Represents th kernel command class for check template integrity command.
    /// </summary>
    [Export(typeof(Command))]
    [ExportMetadata("CheckDataIntegrity", true)]
    public class CheckTemplateIntegrity : Command
    {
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
                return "CheckTemplateIntegrity";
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
            get { return Prerequisite.ScadaServerExecution; }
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
            // This is the opposite of the instance check: any first argument other than "Global"
            // declines the run, and an empty args array still runs.
            if (args.Length > 0 && !string.Equals("Global", args[0], StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            this.CorruptEntityResults = new List<Dictionary<string, string>>();

            List<Template> corruptTemplates = new List<Template>();
            // The suspicious cross-references can span several systems, so each distinct system
            // gets its own session and execution scope below.
            var suspiciousXreferences = Domain.GetSuspiciousXReferences();

            foreach (var system in suspiciousXreferences.Select(x => x.System).Distinct())
            {
                // A fresh session with a new GUID and a default user is created per system; it is
                // terminated after the request so that sessions do not build up across the loop.
                ClientSession clientSession = new ClientSession(Guid.NewGuid(), new User(), true);

                var contextInfo = new ContextInfo(
                    clientSession,
                    system,
                    string.Empty,
                    new JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.InvocationInfo(),
                    Guid.Empty,
                    Guid.Empty,
                    string.Empty);

                var dataProviderInitializer = new DataProviderInitializer(
                    system,
                    contextInfo);

                var svcExecutionContextScope = new SvcExecutionContextScope(
                    system,
                    contextInfo,
                    PlatformServiceHub.Instance,
                    dataProviderInitializer);

                // Inside this scope, SvcExecutionContext.Current refers to the system being
                // checked, so the Open call resolves against that system's data.
                svcExecutionContextScope.ExecuteRequest(() =>
                    {
                        foreach (var xref in suspiciousXreferences.Where(x => x.System == system))
                        {
                            var actualInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(xref.Entity);
                            // A template is corrupt when the cross-reference records a template
                            // different from the one the stored instance actually has; an instance
                            // that no longer opens is ignored.
                            if (actualInstance != null && actualInstance.Template != xref.Template)
                            {
                                corruptTemplates.Add(xref.Template);
                            }
                        }
                    });

                clientSession.Terminate(true);
            }

            foreach (var corruptTemplate in corruptTemplates.Distinct())
            {
                var validationResult = new Dictionary<string, string>();
                validationResult.Add("EntityName", corruptTemplate.GetType().FullName);
                validationResult.Add("Key", corruptTemplate.Key.ToString());
                validationResult.Add("Identifier", corruptTemplate.Identifier);
                // This runs outside every per-system scope, so it reports the current context's
                // database rather than the system the template came from.
                validationResult.Add("System", SvcExecutionContext.Current.DataProvider.Database);
                validationResult.Add("ErrorMessage", "Template is corrupted.");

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
            return new HelpInfo("Checks the relational integrity of the templates in the given database");
        }
    }
}
