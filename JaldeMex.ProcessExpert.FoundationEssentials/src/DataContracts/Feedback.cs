using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// A question the server asks the client that sent the running command; the client answers
    /// with a <see cref="FeedbackReply"/>.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class FeedbackRequest
    {
        public FeedbackRequest(object source)
        {
            this.Source = source;
            this.RequestId = Guid.NewGuid();
        }

        /// <summary>
        /// The object asking; stays on the server.
        /// </summary>
        public object Source { get; private set; }

        [DataMember]
        public Guid RequestId { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class FeedbackReply
    {
        [DataMember]
        public Guid RequestId { get; set; }
    }
}
