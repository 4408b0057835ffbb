/*
 * Reply to an auto-assignment feedback request, carrying three answer flags: continue, retry and
 * cancel.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
        #region Feedback_Reply_Classes
    [DataContract (Name="AutoAssignmentFeedbackReply",Namespace="JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoAssignmentFeedbackReply:FeedbackReply
    {
        /// <summary>
        /// The three flags are separate fields with no code linking them, so any combination can be
        /// sent and a reader must not assume only one is set.
        /// </summary>
        private bool _continue;
        private bool _retry;
        private bool _iscancel;

        #region Reply_Class_Properties
        [DataMember (Name = "Continue")]
        public bool Continue
        {
            get { return _continue; }
            set { _continue = value; }
        }
        [DataMember (Name = "Retry")]
        public bool Retry
        {
            get { return _retry; }
            set { _retry = value; }
        }
        /// <summary>
        /// Serialized as "IsCancel", unlike the other two flags, whose names drop the Is prefix.
        /// </summary>
        [DataMember (Name = "IsCancel")]
        public bool IsCancel
        {
            get { return _iscancel; }
            set { _iscancel = value; }
        }
        #endregion Reply_Class_Properties
    }
    #endregion Feedback_Reply_Classes
}
