namespace JaldeMex.ProcessExpert.Topology
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    using JaldeMex.ProcessExpert.ExecutableBaseContract;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Topology.Transient;

    /// <summary>
    /// Server resource is the base for all resources that can be provided by a device. This normally comes from
    /// physical topology that can provide server resource among communication socket and logical profiles such as interfaces, addins etc.
    /// </summary>
    /// <seealso cref="CommunicationResource" />
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class ServerResource : CommunicationResource, ICommunicationMappingServer
    {
        #region Properties

        /// <summary>
        /// Gets the server logical configuration, only if the resource is already configured.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The setter is required to avoid the wcf exception.")]
        public ServerLogicalConfiguration Configuration
        {
            // Not stored; looked up each time among the parent's physical configuration elements
            // that target this resource. Null if not configured.
            get { return Parent.PhysicalConfiguration.Elements.OfType<ServerLogicalConfiguration>().FirstOrDefault(c => c.Target == this); }
            // The empty setter exists only so data contract serialization accepts the member;
            // values set here are discarded.
            set { }
        }

        #endregion Properties
        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="ServerResource"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="Equipment"/> holding the resource.</param>
        protected ServerResource(Equipment parent)
            : base(parent)
        {
        }

        #endregion

        #region ICommMapServer Members

        /// <summary>
        /// Creates communication mapping logical configuration when a connection between a server and client resource is performed.
        /// </summary>
        /// <returns>The communication mapping node.</returns>
        public virtual ServerLogicalConfiguration CreateConfiguration()
        {
            // The base class makes no configuration; subclasses that take part in mapping override
            // this.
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
        /// Reads the communication resource from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);

            // Reads the "Dummy" placeholder that Write emits, keeping both sides of the stream in
            // step; subclasses read their own fields after it.
            reader.Read<string>("Dummy");
        }

        /// <summary>
        /// Write the communication resource using the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            // This placeholder element must stay, or streams written earlier and read later will
            // fall out of step.
            writer.Write<string>("Dummy", string.Empty);
        }

        /// <summary>
        /// This method removes the server logical configuration when the physical connection is deleted.
        /// </summary>
        /// <param name="serverLogicalConfiguration">The server logical nodes.</param>
        public virtual void RemoveAllConfigurationFromServer(ServerLogicalConfiguration serverLogicalConfiguration)
        {
        }

        #endregion ICommMapServer Members
    }
}
