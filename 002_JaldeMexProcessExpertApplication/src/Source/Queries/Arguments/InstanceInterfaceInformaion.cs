namespace JaldeMex.ProcessExpert.Application.Source.Queries.Arguments
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// Represents a InstanceInterfaceInformation
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Source.Queries.Arguments")]
    public class InstanceInterfaceInformaion
    {
        /// <summary>
        /// Gets or sets the application instance.
        /// </summary>
        /// <value>
        /// The application instance.
        /// </value>
        [DataMember]
        public Instance Instance { get; set; }

        /// <summary>
        /// Gets or sets the interface.
        /// </summary>
        /// <value>
        /// The interface.
        /// </value>
        [DataMember]
        public InstanceInterface InstanceInterface { get; set; }
    }
}
