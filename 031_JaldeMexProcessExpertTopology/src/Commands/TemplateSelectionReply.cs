/*
 * Client reply to a template selection request, carrying a confirmation flag and the list of
 * templates chosen, both serialized as data members.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    /// <summary>
    /// Mirrors NetworkSelectionReply, with TemplateSelection items in place of Ethernet devices.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class TemplateSelectionReply : FeedbackReply
    {
        [DataMember]
        public bool Confirmed { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        public IList<TemplateSelection> SelectedItems { get; set; }
    }
}
