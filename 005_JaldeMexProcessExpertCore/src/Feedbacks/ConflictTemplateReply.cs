/*
 * Reply to a template-conflict request: Confirmed is a yes/no flag, and ResolvedTemplateList holds
 * ConflictTemplateItem entries with their selections. Unlike the request's IList, this list is a
 * concrete List.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class ConflictTemplateReply : FeedbackReply
    {
        [DataMember]
        public bool Confirmed { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public List<ConflictTemplateItem> ResolvedTemplateList { get; set; }
    }
}
