using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    /// <summary>
    /// Returns value for a Feedback source requesting to show generate progress pane
    /// </summary>    
    [DataContract(Name="GenerateFeedbackReply", Namespace="JaldeMex.ProcessExpert.Project.Feedback")]
    public class GenerateFeedbackReply : FeedbackReply
    {
        #region Properties
        /// <summary>
        /// Gets or sets whether the generate confirmation dialog is accepted
        /// </summary>        
        [DataMember(Name="Result")]
        public bool Result
        {
            // True means the generate confirmation was accepted. The default, false, reads as
            // declined.
            get;
            set;
        }
        #endregion
    }
}
