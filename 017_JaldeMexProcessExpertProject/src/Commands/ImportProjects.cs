namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Project.Helper;

    /// <summary>
    /// The command to import projects from package
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class ImportProjects : StaticTargetCommand
    {
        /// <summary>
        /// Gets/sets the Import file full path
        /// </summary>
        [DataMember]
        public string ImportFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the Selected nodeItem 
        /// </summary>
        [DataMember]
        public NodeItem RootNodeItem
        {
            get;
            set;
        }

        #region Overriden Methods
        /// <summary>
        /// Executes the specified project.
        /// </summary>
        public override Result Execute()
        {
            // The target is cast to ProjectItem and may be null; the selected nodes restrict what
            // is taken from the import file.
            return ExportImportHelper.Import(this.Target as ProjectItem, this.RootNodeItem, this.ImportFile);
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the specified command.
        /// </summary>
        public override void Initialize()
        {
        }
        #endregion Overriden Methods
    }
}
