/*
 * Serializable feedback request, built from a source object, that carries one text member listing
 * locked supervision projects.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoAssignmentFeedbackRequest : FeedbackRequest
    {
        /// <summary>
        /// A single string, not a collection; its format is set by whoever fills it.
        /// </summary>
        [DataMember]
        public string LockedSupervisionProjects { get; set; }

        public AutoAssignmentFeedbackRequest(object source)
            : base(source)
        {
        }
    }
}
