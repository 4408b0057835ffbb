/*
 * Same shape as the deployed-project confirmation but for a mapped project: a request with a
 * message and a reply with a Confirmed flag, each under its own contract name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    #region Feedback_Reply_Classes
    /// <summary>
    /// The contract name differs from the deployed variant, so the two replies stay distinct on the
    /// wire.
    /// </summary>
    [DataContract(Name = "DeleteMappedProjectConfirmationFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteMappedProjectConfirmationFeedbackReply:FeedbackReply
    {
        /// <summary>
        /// Unset or missing from the payload means false, which reads as no confirmation.
        /// </summary>
        private bool _confirmed;

        #region Reply_Class_Properties
        [DataMember(Name="Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }
        #endregion Reply_Class_Properties
    }
    #endregion Feedback_Reply_Classes
    
    #region Feedback_Request_Classes_And_Properties
    [DataContract(Name = "DeleteMappedProjectConfirmationFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteMappedProjectConfirmationFeedback:FeedbackRequest
    {
        /// <summary>
        /// Plain text passed through unchanged; null when not assigned.
        /// </summary>
        private string _message;

        #region Request_Class_Properties
        [DataMember(Name = "Message")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        #endregion Request_Class_Properties
    }
    #endregion Feedback_Request_Classes_And_Properties
}
