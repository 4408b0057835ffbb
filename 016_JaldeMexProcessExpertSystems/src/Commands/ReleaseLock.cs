namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

    /// <summary>
    /// Command to release system lock.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class ReleaseLock : StaticTargetCommand
    {
        /// <summary>
        /// Gets the Source system to release lock on.
        /// </summary>
        public PeSystem System
        {
            get
            {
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
        /// Invoke business domain logic to execute release lock command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            try
            {
                // Only concurrent-usage errors become a failed result; any other exception
                // propagates to the caller.
                Domain.ReleaseExclusiveAccess(this.System);
                return new Result() { IsSuccess = true };
            }
            catch (ConcurrentUsageException ex)
            {
                // The exception message is returned as the failure reason so the client can show
                // why the lock could not be released.
                return new Result() { IsSuccess = false, ReasonForFailure = ex.Message };
            }
        }
    }
}
