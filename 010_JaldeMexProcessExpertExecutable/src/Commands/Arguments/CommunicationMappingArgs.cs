/*
 * Carries the communication mapping entries for a command as a serializable argument. The list is
 * a data member with a public setter so the data contract serializer can assign it.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Executable.Commands.Arguments
{
    /// <summary>
    /// Arguement for Exexecutable Mapping Communication Command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands.Arguments")]
    public class CommunicationMappingArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CommunicationMappingArgs()
        {
            // The list starts empty so code that builds this object can add entries at once. The
            // data contract serializer does not run constructors, so a deserialized instance gets
            // its list from the payload instead.
            CommunicationMappingInfo = new List<CommunicationMappingInfo>();
        }

        /// <summary>
        /// Communication mapping Info.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public IList<CommunicationMappingInfo> CommunicationMappingInfo { get; set; }
    }
}
