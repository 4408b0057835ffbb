namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.VmEssentials.Commands;
    using Vjc.Tools;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class StoreProjectAdvancedSettings : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }


        /// <summary>
        /// Execute this command.
        /// </summary>
        protected override ToolCommandResultBase Execute()
        {
            AccessContentResult result = new AccessContentResult();

            // Save writes the settings back to the file opened by the show command.
            VjcSession.Installed.SetupEditor.Save();

            // Modify this command's behavior
            this.Behavior = ProcessExpert.RepositoryCache.Behavior.DeclareDeleteFolderContent | ProcessExpert.RepositoryCache.Behavior.OverrideExisting;
            // The declared behavior replaces the stored folder content with what is in the local
            // path now.
            result.HasSucceeded = true;

            return result;
        }
    }
}
