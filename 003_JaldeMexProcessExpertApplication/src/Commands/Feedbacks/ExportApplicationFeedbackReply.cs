/*
 * Feedback reply that adds one serialized flag, IsPathAvailable, on top of FeedbackReply.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ExportApplicationFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationFeedbackReply : FeedbackReply
    {
       
        /// <summary>
        /// Defaults to false, so a reply whose sender never set it, or whose payload lacks the
        /// member, reads as path unavailable.
        /// </summary>
        private bool _ispathavailable;
        [DataMember(Name = "IsPathAvailable")]
        public bool IsPathAvailable
        {
            get { return _ispathavailable; }
            set { _ispathavailable = value; }
        }
    }
}
