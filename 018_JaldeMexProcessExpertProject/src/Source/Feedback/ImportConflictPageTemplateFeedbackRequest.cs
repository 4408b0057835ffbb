/*
 * Feedback request raised on import that carries a list of PageTemplateConflict entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Feedback
{
    #region Feedback_Request_Classes_And_Properties
    [DataContract(Name = "ImportConflictPageTemplateFeedbackRequest", Namespace = "JaldeMex.ProcessExpert.Project.Source.Feedback")]
    public class ImportConflictPageTemplateFeedbackRequest : FeedbackRequest
    {
        /// <summary>
        /// Serialized as "ImportConflictObjectInfo" though it holds PageTemplateConflict items; it
        /// is null unless assigned, and an empty list means no conflicts were listed.
        /// </summary>
        private List<PageTemplateConflict> _importconflictobjectinfo;

        #region Request_Class_Properties
        [DataMember(Name = "ImportConflictObjectInfo")]
        public List<PageTemplateConflict> ImportConflictObjectInfo
        {
            get { return _importconflictobjectinfo; }
            set { _importconflictobjectinfo = value; }
        }

        #endregion Request_Class_Properties
    }
    #endregion Feedback_Request_Classes_And_Properties
}
