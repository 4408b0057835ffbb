/*
 * The reply data contract for a page template import conflict. It serializes whether the user
 * confirmed, along with the list of PageTemplateConflict entries.
 */
namespace JaldeMex.ProcessExpert.Project.Feedback
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Feedback")]
    public class ImportConflictPageTemplateFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool Confirmed { get; set; }

        [DataMember]
        public List<PageTemplateConflict> ImportableObjectInfo { get; set; }
    }
}
