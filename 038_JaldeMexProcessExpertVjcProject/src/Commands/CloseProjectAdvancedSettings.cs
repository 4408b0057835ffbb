using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to Close the Project Advanced Settings
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CloseProjectAdvancedSettings : StaticTargetCommand
    {
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Performs the task of closing the Project Advanced Settings.
        /// </summary>
        /// <returns>
        /// Result of the command
        /// </returns>
        public override Result Execute()
        {
            // The target must implement ISettings; any other target throws InvalidCastException on
            // this cast.
            ISettings target = (ISettings)this.Target;
            // Whatever Result CloseProjectSettings produces is returned to the caller unchanged.
            return target.CloseProjectSettings();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Close Advanced Settings";
        }
    }
}
