using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to add an included project for workspace.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class AddIncludedProject : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the name of the included project to be added in the workspace.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the path of the included supervision project to be added in the workspace
        /// </summary>
        [DataMember]
        public string Filepath { get; set; }

        /// <summary>
        /// Update the workspace to include the external project (located in the filepath) within the workspace
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {            
            // Starts as failed, so a thrown exception inside the transaction never reads as
            // success.
            FoundationEssentials.DataContracts.Result result = new FoundationEssentials.DataContracts.Result();
            VjcProject project = (VjcProject)this.Target;

            result.IsSuccess = false;
           
            // The add runs inside a recorded transaction, so it is logged as one "Create Include
            // Projects" operation.
            using (TransactionRecord t = new TransactionRecord("Create", project.EntityFullPath,
                   string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", "Create", "Include Projects"), 
                   project.EntityType))
            {
                // The boolean from AddIncludeProject becomes the result flag, unlike the remove
                // command, which always reports success.
                result.IsSuccess = project.AddIncludeProject(Identifier, Filepath);               
                // The transaction is marked complete even when AddIncludeProject returns false;
                // only an exception skips it.
                t.Complete = true;
                return result;
            }      
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
