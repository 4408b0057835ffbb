namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;

    /// <summary>
    /// The communication resource.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible]
    public abstract class CommunicationResource : PhysicalResource
    {
        #region Associations

        /// <summary>
        /// Gets or sets the <see cref="CommunicationSocket"/> value of the resource.
        /// </summary>
        [Persistent]
        [DataMember(Name = "CommunicationSocket")]
        private Reference<CommunicationSocket> communicationSocket;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationResource"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="Equipment"/> holding the resource.</param>
        protected CommunicationResource(Equipment parent)
            : base(parent)
        {
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The socket is stored as a Reference so the resource points to the socket entity without
        /// owning it.
        /// </summary>
        [Persistent]

        public CommunicationSocket CommunicationSocket
        {
            get
            {
                return communicationSocket;
            }

            set
            {
                // Assigning the current socket again raises no OnModified event.
                if (communicationSocket != value)
                {
                    CommunicationSocket oldValue = communicationSocket;
                    communicationSocket = value;

                    OnModified("CommunicationSocket", value, oldValue);
                }
            }
        }

        #endregion Public Properties
    }
}
