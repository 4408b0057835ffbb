/*
 * Serializable feedback request naming an item by identifier, version and type. The sender
 * constructor passes its argument on to the base request, and a parameterless constructor is also
 * available.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class ItemNotFound : FeedbackRequest
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Type { get; set; }

        public ItemNotFound(object sender)
            : base(sender) { }

        public ItemNotFound() { }
    }
}
