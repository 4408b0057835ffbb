using JaldeMex.ProcessExpert.Vjc.Project;
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using System.Data.Entity;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to save the project advanced settings.
    /// </summary>
    public class SaveProjectAdvancedSettings : StaticTargetCommand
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
            // Target must implement ISettings; the result of SaveProjectSettings is passed
            // straight back.
            ISettings project = (ISettings)this.Target;
           return project.SaveProjectSettings();
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = "Save Advanced Settings";
        }
    }
}
