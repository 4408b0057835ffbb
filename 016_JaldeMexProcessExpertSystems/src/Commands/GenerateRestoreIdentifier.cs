namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Command to generate restore identifier.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class GenerateRestoreIdentifier : StaticTargetCommand
    {
        /// <summary>
        /// Execution point of command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            // The target must be a string; it is passed to the domain to derive the identifier.
            return new ResultObject<string>() { IsSuccess = true, Result = Domain.GenerateRestoreIdentifier((string)this.Target) };
        }
        
        /// <summary>
        /// Method to check if the command is enabled.
        /// </summary>
        /// <returns>True, if the command is enabled else false.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Method used for command initialization.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
