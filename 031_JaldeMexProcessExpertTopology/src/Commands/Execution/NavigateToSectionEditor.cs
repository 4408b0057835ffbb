using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// Navigate to run time section editor
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class NavigateToSectionEditor : StaticTargetCommand
    {       
        /// <summary>
        /// Gets or sets the name of the section.
        /// </summary>
        /// <value>
        /// The name of the section.
        /// </value>
        [DataMember]
        public string SectionName { get; set; }

        /// <summary>
        /// Gets or sets the type of the section.
        /// </summary>
        /// <value>
        /// The type of the section.
        /// </value>
        [DataMember]
        public string SectionType { get; set; }
        
        /// <summary>
        /// Gets or sets the execution service.
        /// </summary>
        /// <value>
        /// The execution service.
        /// </value>
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        /// <summary>
        /// To decided whether to enable the command handler for execution
        /// </summary>
        /// <returns>Always true</returns>
        public override bool CanExecute()
        {
            // Always enabled; the command does not check whether the section exists before opening
            // the editor.
            return true;
        }

        /// <summary>
        /// Override Command in order to Navigate to Run time Section Editor
        /// </summary>
        /// <returns>Task to be executed</returns>
        public override Result Execute()
        {
            // ExecutionService must have been set by the caller, because Initialize leaves it
            // untouched and a null value throws here.
            ExecutionService.NavigateToSectionEditor(this.SectionName, this.SectionType);
            return new Result { IsSuccess = true };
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
