namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System.ComponentModel.Composition;
    using FoundationEssentials.KernelCommands;
    using Kernel;

    /// <summary>
    /// The Maintenance command
    /// </summary>
    [Export(typeof(Command))]
    [KernelCommandPermission(Allow = TerminalUserRoles.All)]
    public class Maintenance : Command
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
        /// Puts the terminal in/out of diagnostic mode
        /// </summary>
        /// <param name="args">Arguments</param>
        public override bool Execute(string[] args)
        {
            // A user already in the mode (any role but the logged-off User) is logged off, leaving
            // the mode; the logged-off User gets the password prompt.
            if (Shell.MaintenanceUser != TerminalUserRoles.User)
            {
                Shell.LogOffCurrentUser();
            }
            else
            {
                WriteLine(Resources.Messages.EnterMaintenanceMode);
                // The password is checked by Shell; a failed check only prints a message, and the
                // command still returns true.
                if (Shell.LoginUser(Reader.ReadPassword()))
                {
                    WriteLine(string.Empty);
                    WriteLine(Resources.Messages.EnteringMaintenance);
                    WriteLine(string.Empty);
                    WriteColorLine("#008200", Resources.Messages.PressTabForHelp);
                }
                else
                {
                    WriteLine(Resources.Messages.WrongPassword);
                }
            }

            return true;
        }

        /// <summary>
        /// Provides help on how to use the command
        /// </summary>
        /// <returns>help information</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Enter/Leave diagnostic mode");
        }
    }
}
