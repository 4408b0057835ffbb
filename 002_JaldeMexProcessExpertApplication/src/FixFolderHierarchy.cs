namespace JaldeMex.ProcessExpert.Application
{
    using System.ComponentModel.Composition;

    using FoundationEssentials;
    using FoundationEssentials.KernelCommands;
    using FoundationEssentials.Services;

    /// <summary>
    /// Command used to fix Folder Hierarchy in instances
    /// </summary>
    [Export(typeof(Command))]
    [KernelCommandPermission(Allow = TerminalUserRoles.All)]
    public class FixFolderHierarchy : Command
    {
        /// <summary>
        /// Returns the group name of the command
        /// </summary>
        public override string GroupName
        {
            get
            {
                return "FixInstances";
            }
        }

        /// <summary>
        /// Returns the prerequisite for this command
        /// </summary>
        public override Prerequisite Condition
        {
            get
            {
                // Needs a running application and server with a data storage namespace selected,
                // because instances are read from the current data provider.
                return Prerequisite.ApplicationRunning | Prerequisite.DataStorageNamespaceSelected | Prerequisite.SmartServerRunning;
            }
        }

        /// <summary>
        /// Fixes FolderHierarchy property for all instances.
        /// </summary>
        /// <param name="args">Command arguments list</param>
        /// <returns>false, if executed with error</returns>
        public override bool Execute(string[] args)
        {
            // Instances without a parent are skipped, since their hierarchy has no folder to
            // derive from.
            foreach (var instance in SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>())
            {
                if (instance.Parent != null)
                {
                    instance.UpdateFolderHierarchy(instance.Parent);
                }
            }

            // Always reports success; an exception from an instance ends the run and leaves the
            // later instances unprocessed.
            return true;
        }

        /// <summary>
        /// Provides the help information for the command
        /// </summary>
        /// <returns>Provides help information</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Fixes FolderHierarchy property of instances");
        }
    }
}
