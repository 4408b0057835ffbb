using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// A question the server asks the client that sent the running command; the client answers
    /// with a <see cref="FeedbackReply"/>. The client hands it to its subscribers like a
    /// notification; InvocationId names the call that asks. Mono's WCF gives the callbacks no
    /// known types, so the request and the reply name theirs here.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    [KnownType(nameof(KnownTypes))]
    public class FeedbackRequest : NotificationItemBase
    {
        internal static IEnumerable<Type> KnownTypes() => Services.KnownTypesProvider.GetKnownTypes(null);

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
    [KnownType(nameof(KnownTypes))]
    public class FeedbackReply
    {
        private static IEnumerable<Type> KnownTypes() => FeedbackRequest.KnownTypes();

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
