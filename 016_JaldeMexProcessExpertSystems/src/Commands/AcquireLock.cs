namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Command to acquire lock on a system.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class AcquireLock : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets a value indicating why a lock is required.
        /// </summary>
        [DataMember]
        public string Purpose { get; set; }

        /// <summary>
        /// Gets the Source system to be exported.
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
        /// Invoke business domain logic to execute acquire lock command.
        /// </summary>
        /// <returns>Result indicating result of the command execution.</returns>
        public override Result Execute()
        {
            // Purpose is passed through unchanged; a failure to get the lock surfaces as an
            // exception rather than a failed result.
            Domain.AcquireExclusiveSystemAccess(this.System, this.Purpose);
            return new Result() { IsSuccess = true };
        }
    }
}
