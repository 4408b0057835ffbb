/*
 * Serializable feedback reply with one flag saying whether to continue.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoGenerateFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool Continue { get; set; }
    }
}
