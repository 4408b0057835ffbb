namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Application;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;

    /// <summary>
    /// Command to Get the supported entity list
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GetSupportedProjects : UserCommand
    {
        /// <summary>
        /// Gets or sets the supported entities.
        /// </summary>
        [DataMember]
        public IList<SupportedProjectInfo> ListOfProjectInfo
        {
            // The private setter means the list is filled only in Initialize, never by a caller.
            get;
            private set;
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
        /// Does the execution.
        /// </summary>
        /// <returns>Result object.</returns>
        public override Result Execute()
        {
            // This command only carries data computed in Initialize and is never executed.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            InstanceFacet instanceFacet = this.Target as InstanceFacet;
            // Starts empty, so a target that is not an InstanceFacet yields an empty list, never
            // null.
            this.ListOfProjectInfo = new List<SupportedProjectInfo>();
            if (instanceFacet != null)
            {
                this.ListOfProjectInfo = ProjectDomainRoot.GetSupportedProjects(instanceFacet);
            }
        }
    }
}
