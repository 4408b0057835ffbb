/*
 * Serializable feedback reply that carries three choices back to the caller: continue, retry or
 * cancel.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoAssignmentFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// The three flags are independent, so a reply can set more than one.
        /// </summary>
        [DataMember]
        public bool Continue { get; set; }

        [DataMember]
        public bool Retry { get; set; }

        [DataMember]
        public bool IsCancel { get; set; }
    }
}
