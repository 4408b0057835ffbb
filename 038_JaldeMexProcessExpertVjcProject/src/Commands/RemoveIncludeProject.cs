using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to remove an included project for workspace.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class RemoveIncludeProject : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the name of the included project to be removed.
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
        /// Update the workspace to change the status of the aforementioned included project file to unincluded, pertaining to the whole workspace.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must be a VjcProject, otherwise the cast throws.
            VjcProject project = (VjcProject)this.Target;

            project.RemoveIncludeProject(Identifier);            

            // Always reports success; a failure shows only as an exception from
            // RemoveIncludeProject.
            return new FoundationEssentials.DataContracts.Result() { IsSuccess = true };
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {
            // Enabled at initialization so the command is usable without further conditions.
            this.IsEnabled = true;
        }      
    }
}
