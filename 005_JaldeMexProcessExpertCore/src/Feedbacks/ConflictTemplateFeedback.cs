/*
 * Feedback request listing template conflicts: Conflicts holds ConflictTemplateItem entries and
 * Message holds accompanying text, while the source object goes to the FeedbackRequest base. The
 * constructor sets neither, so both start null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class ConflictTemplateFeedback : FeedbackRequest
    {
        public ConflictTemplateFeedback(object source)
            : base(source)
        {

        }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<ConflictTemplateItem> Conflicts { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
