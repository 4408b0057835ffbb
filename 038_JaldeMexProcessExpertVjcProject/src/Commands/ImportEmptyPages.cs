using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Import Empty Pages Command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ImportEmptyPages : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the import CSV file.
        /// </summary>
        /// <value>
        /// The import CSV file.
        /// </value>
        [DataMember]
        public string ImportCsvFile { get; set; }

        /// <summary>
        /// Execute the command if can execute return value is true
        /// </summary>
        /// <returns>
        /// Returns the result of the command
        /// </returns>
        public override Result Execute()
        {
            // The cast uses 'as', so a target that is not a VjcProject gives a null project and
            // the next line throws.
            VjcProject project = Target as VjcProject;
            // The project builds the result of the import, which can be a PageImportSummaryResult
            // carrying info, warning and error messages.
            return project.ImportPagesBasedOnCsvFile(ImportCsvFile);
        }

        /// <summary>
        /// To determine if command is valid for execution 
        /// </summary>
        /// <returns>
        /// Returns true value if command is valid for execution 
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
