using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Asks the client to update the password in a default project file on the given server.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class UpdatePasswordInDefaultProjectFeedback : FeedbackRequest
    {
        public UpdatePasswordInDefaultProjectFeedback(object source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets the server project file path. ( i.e eg. server.pex) 
        /// </summary>
        [DataMember]
        public string ServerFilename { get; set; }

        /// <summary>
        /// Gets or sets the connection server adress (i.e 203.0.113.10)
        /// </summary>
        [DataMember]
        public string ConnectionAddress { get; set; }
    }
}
