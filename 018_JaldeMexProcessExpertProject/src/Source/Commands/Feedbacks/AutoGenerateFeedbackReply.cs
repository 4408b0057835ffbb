/*
 * Reply to an auto-generate feedback request with a single Continue flag.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    #region Feedback_Reply_Classes
    [DataContract (Name="AutoGenerateFeedbackReply",Namespace="JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoGenerateFeedbackReply:FeedbackReply
    {
        /// <summary>
        /// Defaults to false, so a reply that never sets or sends it reads as not continuing.
        /// </summary>
        private bool _continue;

        #region Reply_Class_Properties
        [DataMember (Name = "Continue")]
        public bool Continue
        {
            get { return _continue; }
            set { _continue = value; }
        }
        #endregion Reply_Class_Properties
    }
    #endregion Feedback_Reply_Classes
}
