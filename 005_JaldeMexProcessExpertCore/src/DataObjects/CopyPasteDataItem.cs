/*
 * Serializable description of one item for copy and paste: its key, identifier, version, full
 * path, type, and the system and domain it belongs to. The system is given both by name and by a
 * numeric key, and none of the setters validate their values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.DataObjects")]
    public class CopyPasteDataItem
    {
        [DataMember]
        public long Key { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string FullPath { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Used in many places")]
        public string Type { get; set; }

        [DataMember]
        public string System { get; set; }

        [DataMember]
        public long SystemKey { get; set; }

        [DataMember]
        public string Domain { get; set; }
    }
}
