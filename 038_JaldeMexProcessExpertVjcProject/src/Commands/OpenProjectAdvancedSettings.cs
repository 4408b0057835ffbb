using JaldeMex.ProcessExpert.Vjc.Project;
using System.Runtime.Serialization;
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using System.Data.Entity;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to open the project advanced settings.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class OpenProjectAdvancedSettings : StaticTargetCommand
    {
        /// <summary>
        /// Determines whether this instance can execute the supervision command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Perfom the supervision command.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must implement ISettings; the result of OpenProjectSettings is passed on
            // unchanged.
            ISettings project = (ISettings)this.Target;
            return project.OpenProjectSettings();
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = "Open Advanced Settings";
        }
    }
}
