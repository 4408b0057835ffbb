using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
     /// <summary>
    /// Closes Project Advanced settings editor
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class HideProjectAdvancedSettings : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>
        /// Result of command execution.
        /// </returns>
        protected override ToolCommandResultBase Execute()
        {
            // Closes the advanced settings editor held by the installed session.
            VjcSession.Installed.SetupEditor.Close();
            // Only the database counter is ignored; the content counter still applies.
            this.Behavior = Behavior.IgnoreDatabaseCounter;
            return new AccessContentResult
            {
                HasSucceeded = true
            };
        }
    }
}
