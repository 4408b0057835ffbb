namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Topology.Commands.Execution;

    /// <summary>
    /// Implements the command which allows the Backup Data related to the target supplied
    /// </summary>
    public abstract class BackupDataWrapper : StaticTargetCommand, IWellKnownCommandHolder
    {

        /// <summary>
        /// Executes logic to determine whether this command can be executed in the current state or for the current user.
        /// </summary>
        /// <returns>
        /// True if this command can be executed; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Always enabled. Execute does nothing itself, and the work is left to InnerCommand.
            return true;
        }

        /// <summary>
        /// Executes the logic for a user command.
        /// </summary>
        /// <returns>
        /// Result of the execution of the Command.
        /// </returns>
        public override Result Execute()
        {
            // Returns null, not a Result, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Initializes command properties that are statically defined or anything that can be defined outside the context of a domain process.
        /// </summary>
        public override void Initialize()
        {
            // Target must be an IViewModel, or the cast throws. The backup command is aimed at its
            // model, not at the view model.
            this.InnerCommand = new BackupEngineData
            {
                Target = ((IViewModel)this.Target).Model
            };
        }

        /// <summary>
        /// Gets or sets the command that does the Backup of data
        /// </summary>
        public UserCommand InnerCommand { get; set; }
    }
}
