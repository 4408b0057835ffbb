namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    /// Command to export project metadata to XML 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class ExportProjects : StaticTargetCommand
    {
        /// <summary>
        /// Gets/sets the nodes to be exported as part of this command
        /// </summary>
        [DataMember]
        public NodeItem RootNodeItem
        {
            get;
            set;
        }

        #region Overriden Methods
        /// <summary>
        /// Executes the specified folder.
        /// </summary>
        public override Result Execute()
        {
            // Exports the node tree chosen by the caller; the target is passed as is, with no type
            // check here.
            return ExportImportHelper.Export(this.RootNodeItem, this.Target);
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
