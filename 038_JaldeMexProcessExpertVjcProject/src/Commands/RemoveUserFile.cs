using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;
using FoundationServices = JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to remove a user file from a VjcProject.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class RemoveUserFile : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the name of the user file to be removed from the VjcProject.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Remove the User File from Project.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must be a VjcProject, otherwise the cast throws.
            VjcProject project = (VjcProject)this.Target;

            project.RemoveUserFile(Identifier);            

            // Success is reported whenever RemoveUserFile returns without throwing.
            return new FoundationEssentials.DataContracts.Result() { IsSuccess = true };
        }

        /// <summary>
        /// Enables the command.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
