namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// CancelRestore Command is used to cancel Restore Process .
    /// </summary>
    public class CancelRestore : StaticTargetCommand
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
        /// Invoke business domain logic to execute Restore Cancel operation.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            // Always reports success; failures inside the domain cancel call surface as
            // exceptions.
            Domain.CancelRestore();

            return new Result() { IsSuccess = true };
        }
    }
}
