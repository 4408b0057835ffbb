/*
 * One conflict entry, typed as a FeedbackReply, with a part number, the candidate template names
 * in Templates, and SelectedTemplate for the chosen one. Nothing here checks that SelectedTemplate
 * is one of Templates.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Feedbacks")]
    public class ConflictTemplateItem : FeedbackReply
    {
        [DataMember]
        public string PartNo { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<string> Templates { get; set; }

        [DataMember]
        public string SelectedTemplate { get; set; }
    }
}
