namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System.ComponentModel.Composition;
    using FoundationEssentials.KernelCommands;

    /// <summary>
    /// Clear command
    /// </summary>
    [Export(typeof(Command))]
    public class Clear : Command
    {
        /// <summary>
        /// Gets the name of the group the command belongs to
        /// </summary>
        public override string GroupName => string.Empty;

        /// <summary>
        /// Gets the condition required for the command to execute
        /// </summary>
        public override Prerequisite Condition => Prerequisite.None;

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="args">command line arguments</param>
        /// <returns>true if success, else false</returns>
        public override bool Execute(string[] args)
        {
            ((Terminal)Writer).ClearAllLines();

            // Assumes Writer is a Terminal; with any other writer the cast throws
            // InvalidCastException.
            return true;
        }

        /// <summary>
        /// Provides help on how to use the command
        /// </summary>
        /// <returns>help information</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Clear the terminal");
        }
    }
}
