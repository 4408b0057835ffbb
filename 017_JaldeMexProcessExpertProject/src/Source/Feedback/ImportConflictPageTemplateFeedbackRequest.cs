/*
 * Serializable feedback request that carries a list of page template conflicts found during
 * import.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Source.Feedback
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Feedback")]
    public class ImportConflictPageTemplateFeedbackRequest : FeedbackRequest
    {
        /// <summary>
        /// Creates an empty list so the request starts with no conflicts rather than null; the
        /// public setter still allows replacing it.
        /// </summary>
        public ImportConflictPageTemplateFeedbackRequest()
        {
            ImportConflictObjectInfo = new List<PageTemplateConflict>();
        }

        [DataMember]
        public List<PageTemplateConflict> ImportConflictObjectInfo { get; set; }
    }
}
