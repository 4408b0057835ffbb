/*
 * Carries the copied items for SingleTargetPaste as a serialized list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SingleTargetPasteArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Starts with an empty list, so a new instance never has null items; deserialization skips
        /// this constructor, so the list then holds what the message carried.
        /// </summary>
        public SingleTargetPasteArgs()
        {
            this.PasteDataItems = new List<CopyPasteDataItem>();
        }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        public List<CopyPasteDataItem> PasteDataItems { get; set; }
    }
}
