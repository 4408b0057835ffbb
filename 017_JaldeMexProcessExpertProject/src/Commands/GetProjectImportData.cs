namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Project.Helper;

    /// <summary>
    /// Command to read project metadata for import to XML 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GetProjectImportData : StaticTargetCommand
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

        #region Overriden Methods
        /// <summary>
        /// Executes the specified folder.
        /// </summary>
        public override Result Execute()
        {
            // A non-domain-root target is passed on as null; the import file is read and turned
            // into a node tree without starting a transaction here.
            return new ResultObject<NodeItem>()
            {
                IsSuccess = true,
                Result = ExportImportHelper.GetImportData(this.Target as ProjectDomainRoot, this.ImportFile),
            };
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
