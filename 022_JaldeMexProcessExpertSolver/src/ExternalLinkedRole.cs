namespace JaldeMex.ProcessExpert.Solver
{
    using System;

    /// <summary>
    /// Defines the contract to add links between parameters of a structural object and reference type. 
    /// </summary>
    [Serializable]
    public class ExternalLinkedRole
    {
        /// <summary>
        /// Gets or sets the full path of the Role relative to the root of the solver.
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets or sets the description of the role instance.
        /// </summary>
        public string InstanceDescription { get; set; }

        /// <summary>
        /// Gets or sets the instnace ID of the role instance.
        /// The instance Id is a unique identifier of the role instance.
        /// </summary>
        public long InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the instance identifier of the role instance.
        /// The instance identifier uniquely identifies a role instance in its component instance.
        /// </summary>
        public string InstanceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this role instance is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this role instance is internally connected.
        /// </summary>
        public bool IsInternallyConnected { get; set; }

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        public string TemplateIdentifier { get; set; }
    }
}
