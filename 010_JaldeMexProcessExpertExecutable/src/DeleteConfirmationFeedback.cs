/*
 * Declares the serializable pair for a delete confirmation: a FeedbackRequest carrying a Message,
 * and a FeedbackReply whose Confirmed flag holds the answer; both share one data-contract
 * namespace.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Executable {

    [DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class DeleteConfirmationFeedbackReply: FeedbackReply {
        public DeleteConfirmationFeedbackReply() : base() { }

        [DataMemberAttribute]
        public bool Confirmed { get; set; }
    }

    [DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class DeleteConfirmationFeedback : FeedbackRequest {
        public DeleteConfirmationFeedback() { }
        public DeleteConfirmationFeedback(object source) : base(source) { }

        /// <summary>
        /// Only members marked DataMember, such as this one, take part in data-contract
        /// serialization.
        /// </summary>
        [DataMemberAttribute]
        public string Message { get; set; }
    }
}
