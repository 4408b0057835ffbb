/*
 * Request and reply pair for confirming the deletion of a deployed project: the request carries a
 * message string and the reply returns a Confirmed flag.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    #region Feedback_Reply_Classes
    [DataContract(Name = "DeleteDeployedProjectConfirmationFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteDeployedProjectConfirmationFeedbackReply:FeedbackReply
    {
        /// <summary>
        /// Defaults to false, so a reply that leaves it unset reads as not confirmed.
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
    /// <summary>
    /// Its contract name has no "Request" suffix, while the reply's contract name ends in "Reply".
    /// </summary>
    [DataContract(Name = "DeleteDeployedProjectConfirmationFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class DeleteDeployedProjectConfirmationFeedback:FeedbackRequest
    {
        /// <summary>
        /// Free text with no format imposed here; it may be null if the sender does not set it.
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
