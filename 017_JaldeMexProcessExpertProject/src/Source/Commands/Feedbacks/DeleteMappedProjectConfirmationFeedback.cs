/*
 * Serializable confirmation request with a message text, constructible with or without a source
 * object.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteMappedProjectConfirmationFeedback : FeedbackRequest
    {
        /// <summary>
        /// Parameterless form leaves the base source unset and Message null until assigned.
        /// </summary>
        public DeleteMappedProjectConfirmationFeedback()
        {
        }

        public DeleteMappedProjectConfirmationFeedback(object source)
            : base(source)
        {
        }
        [DataMember]
        public string Message { get; set; }  
    }
}
