namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Repository;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialized payloads depend on this namespace. Changing it breaks deserialization of existing
    /// messages.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class AddGlobalInclude : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the GCD data
        /// </summary>
        [DataMember]
        public GlobalProjectContent GlobalInclude { get; set; }

        /// <summary>
        /// Add the global include to the project
        /// </summary>
        /// <returns>Result with success status</returns>
        public override Result Execute()
        {
            // Target must be a VjcProject, or the cast throws.
            VjcProject project = (VjcProject)this.Target;
            // The single include is passed as a one-element list.
            project.AddIncludes(new List<Content>() { GlobalInclude });
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Determines if the command can be executed (always true)
        /// </summary>
        /// <returns>True</returns>
        public override bool CanExecute()
        {
            // No precondition is checked. Execute runs whatever the target state.
            return true;
        }

        /// <summary>
        /// Empty initialize function
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
