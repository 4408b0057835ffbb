using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    /// <summary>
    /// Returns value for a Feedback source requesting to save changes in a open page.
    /// </summary>    
    [DataContract(Name="SavePageFeedbackReply", Namespace="JaldeMex.ProcessExpert.Project.Feedback")]
    public class SavePageFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// The two flags are independent bools. Both false means neither Yes nor Cancel was
        /// pressed, and nothing here stops both from being true.
        /// </summary>
        bool _isconfirmed;
        bool _iscanceled;

        #region Properties
        /// <summary>
        /// Gets or sets Yes pressed.
        /// </summary>        
        [DataMember(Name = "IsConfirmed")]
        public bool IsConfirmed
        {
            get { return _isconfirmed; }
            set { _isconfirmed = value; }
        }

        /// <summary>
        /// Gets or sets Cancel pressed.
        /// </summary>        
        [DataMember(Name = "IsCanceled")]
        public bool IsCanceled
        {
            get { return _iscanceled; }
            set { _iscanceled = value; }
        }
        #endregion
    }
}
