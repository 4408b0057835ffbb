using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to validate the name of a container.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ValidateContainerName : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the name of the container to be validated.
        /// </summary>
        [DataMember]
        public string ContainerName { get; set; }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Validates the container name.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must be a VjcProject; any other target throws InvalidCastException.
            VjcProject project = (VjcProject)this.Target;            
            var validationResult = project.ValidateContainer(ContainerName);

            // IsSuccess is always true. The outcome of the check is carried in the returned
            // string, so callers must read Result and not the flag.
            return new ResultObject<string>()
            {
                IsSuccess = true,
                Result = validationResult
            };
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {            
        }
    }
}
