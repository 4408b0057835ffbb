/*
 * Pairs a feedback request about a pending container import with its reply; the request carries
 * one flag and the reply adds nothing beyond its FeedbackReply base.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    #region Feedback_Reply_Classes
    /// <summary>
    /// Empty subclass whose only distinguishing trait is its own contract name and namespace.
    /// </summary>
    [DataContract(Name = "PendingContainerImportFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class PendingContainerImportFeedbackReply:FeedbackReply
    {
    }
    #endregion Feedback_Reply_Classes
    
    #region Feedback_Request_Classes_And_Properties
    [DataContract(Name = "PendingContainerImportFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class PendingContainerImportFeedback:FeedbackRequest
    {
        /// <summary>
        /// Defaults to false when not set or not sent.
        /// </summary>
        private bool _issupervisionparticipants;

        #region Request_Class_Properties

        [DataMember(Name="IsSupervisionParticipants")]
        public bool IsSupervisionParticipants
        {
            get { return _issupervisionparticipants; }
            set { _issupervisionparticipants = value; }
        }

        #endregion Request_Class_Properties
        
    }
    #endregion Feedback_Request_Classes_And_Properties
    
}
