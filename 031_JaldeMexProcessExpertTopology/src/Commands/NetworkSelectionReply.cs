/*
 * Client reply to a network selection request: whether the user confirmed and which Ethernet
 * devices were chosen. CreatePhysicalConnection reads SelectedItems only when Confirmed is true.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class NetworkSelectionReply : FeedbackReply
    {
        [DataMember]
        public bool Confirmed { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        public IList<EthernetDeviceInfo> SelectedItems { get; set; }
    }
}
