namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.ExecutableBaseContract;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Topology.Transient;

    /// <summary>
    /// Client resource is the base for all resources that can be required by a device. This normally comes from
    /// physical topology that can be required by communication socket and logical profiles such as interfaces, addins etc.
    /// </summary>
    /// <seealso cref="CommunicationResource" />
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class ClientResource : CommunicationResource, ICommunicationMappingClient
    {
        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="ClientResource"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="Equipment"/> holding the resource.</param>
        protected ClientResource(Equipment parent)
            : base(parent)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates communication mapping logical configuration when a connection between a server and client resource is performed.
        /// </summary>
        /// <returns>The communication mapping client logical configuration.</returns>
        public virtual ClientLogicalConfiguration CreateConfiguration()
        {
            // Returning null means this client type makes no logical configuration unless
            // overridden.
            return null;
        }

        /// <summary>
        /// Updates the mapping on connection, disconnection and modification.
        /// </summary>
        /// <param name="mappingInfo">The mapping information.</param>
        public virtual void UpdateCommunicationConfiguration(CommunicationMappingInfo mappingInfo)
        {
        }

        /// <summary>
        /// This method removes the client logical configuration when the physical connection is deleted.
        /// </summary>
        /// <param name="clientConfiguration">The client configuration for the resource.</param>
        public virtual void RemoveAllConfigurationFromClient(ClientLogicalConfiguration clientConfiguration)
        {
        }
        #endregion

        /// <summary>
        /// Gets the client resource identifier.
        /// </summary>
        /// <value>The client resource identifier.</value>
        public string ClientResourceIdentifier
        {
            // The parent equipment's identifier, not an identifier of the resource itself.
            get { return this.Parent.Identifier; }
        }
    }
}
