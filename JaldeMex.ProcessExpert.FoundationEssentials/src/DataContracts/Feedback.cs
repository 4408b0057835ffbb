using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// A question the server asks the client that sent the running command; the client answers
    /// with a <see cref="FeedbackReply"/>. The client hands it to its subscribers like a
    /// notification; InvocationId names the call that asks.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class FeedbackRequest : NotificationItemBase
    {
        /// <summary>A request whose source is not kept.</summary>
        public FeedbackRequest()
            : this(null)
        {
        }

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

        [DataMember]
        public Guid InvocationId { get; set; }

        /// <summary>The request's id, as the parts name it.</summary>
        public Guid RequestGuid
        {
            get { return this.RequestId; }
            set { this.RequestId = value; }
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class FeedbackReply
    {
        [DataMember]
        public Guid RequestId { get; set; }

        /// <summary>The id of the request answered, as the parts name it.</summary>
        public Guid RequestGuid
        {
            get { return this.RequestId; }
            set { this.RequestId = value; }
        }
    }
}
