namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// Close built project command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class CloseBuiltProject : StaticTargetCommand
    {
        /// <summary>
        /// Execute
        /// </summary>
        /// <returns>Result</returns>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Closing a built project means stopping refinement on a target that must implement
            // IRefinable.
            return ((IRefinable)Target).StopRefinement();
        }

        /// <summary>
        /// Indicates whether or not a command can execute
        /// </summary>
        /// <returns>Boolean that indicates whether or not command can execute</returns>
        public override bool CanExecute()
        {
            // The reason from CanRefine is not stored, so ReasonIfDisabled is not set by this
            // command.
            return ((IRefinable)Target).CanRefine(out string reason);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Close Built Project";
        }
    }
}
