using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    /// <summary>
    /// Represents a request to save changes in a open page.
    /// </summary>    
    [DataContract(Name = "SavePageFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class SavePageFeedback : FeedbackRequest
    {
        /// <summary>
        /// Identifier and Key both name the page to save. Key defaults to zero when it is unset.
        /// </summary>
        string _identifier;
        long _key;
        /// <summary>
        /// This flag tells the dialog whether saving will divide the project.
        /// </summary>
        bool _isprojecttobedivided;

        #region Properties
        /// <summary>
        /// Gets or sets Identifier
        /// </summary>        
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// Gets or sets Key
        /// </summary>        
        [DataMember(Name = "Key")]
        public long Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Gets or sets whether the Project will be divided
        /// </summary>        
        [DataMember(Name = "IsProjectToBeDivided")]
        public bool IsProjectToBeDivided
        {
            get { return _isprojecttobedivided; }
            set { _isprojecttobedivided = value; }
        }
        #endregion
    }
}
