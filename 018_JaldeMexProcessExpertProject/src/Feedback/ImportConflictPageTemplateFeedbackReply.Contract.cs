using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Project.Feedback
{
    /// <summary>
    /// Returns value for a Feedback source requesting to show the page import wizard
    /// </summary>    
    [DataContract(Name = "ImportConflictPageTemplateFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class ImportConflictPageTemplateFeedbackReply : FeedbackReply
    {
        /// <summary>
        /// Confirmed reports whether the user pressed OK. The list returns the conflicts with
        /// whatever Action values the user chose.
        /// </summary>
        bool _confirmed;
        List<PageTemplateConflict> _importableobjectinfo;

        #region Properties
        /// <summary>
        /// Gets or sets Ok pressed.
        /// </summary>        
        [DataMember(Name = "Confirmed")]
        public bool Confirmed
        {
            get { return _confirmed; }
            set { _confirmed = value; }
        }

        /// <summary>
        /// Gets or sets importable objects.
        /// </summary>        
        [DataMember(Name = "ImportableObjectInfo")]
        public List<PageTemplateConflict> ImportableObjectInfo
        {
            get { return _importableobjectinfo; }
            set { _importableobjectinfo = value; }
        }
        #endregion
    }
}
