namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// CancelBackup Command is used to cancel backup Process .
    /// </summary>
    public class CancelBackup : StaticTargetCommand
    {
        /// <summary>
        /// Gets the Source system on import is cancelled.
        /// </summary>
        public PeSystem System
        {
            get
            {
                // The target must be a PeSystem; any other target throws an invalid cast when this
                // property is read.
                return (PeSystem)this.Target;
            }
        }

        /// <summary>
        /// Method that gets called when the declaring class is instantiated.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Method to check if Peconfig can execute the command.
        /// </summary>
        /// <returns>Flag indicating whether the Peconfig can execute the command or not.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Invoke business domain logic to execute Backup Cancel operation.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            // Always reports success; errors from the domain cancel call propagate as exceptions.
            Domain.CancelBackup();
            return new Result() { IsSuccess = true };
        }
    }
}
