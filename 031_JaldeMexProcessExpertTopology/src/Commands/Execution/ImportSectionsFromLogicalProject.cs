using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// Import sections from Logical Project to Run time section editor
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class ImportSectionsFromLogicalProject : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the execution service.
        /// </summary>
        /// <value>
        /// The execution service.
        /// </value>
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        /// <summary>
        /// Execute import
        /// </summary>
        /// <returns>A successful result</returns>
        public override Result Execute()
        {
            // Both ExecutionService and the target engine come from the caller; Initialize sets
            // neither, and a non-engine target is passed on as null.
            ImportSectionFromLogicalProjectHelper.ImportSection(ExecutionService, Target as IEngine);
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// To decided whether to enable the command handler for execution
        /// </summary>
        /// <returns>Always true</returns>
        public override bool CanExecute()
        {
            // Always enabled; whether there is anything to import is left to the helper.
            return true;
        }

        /// <summary>
        /// Initializes this instance. Typically, the fields/members required by the command
        /// are initialized here.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
