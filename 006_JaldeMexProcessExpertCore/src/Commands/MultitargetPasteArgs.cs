/*
 * Argument object pairing a list of CopyPasteDataItem entries with a list of long target keys.
 * Both lists are serialized under their data member names and stored as given, and nothing here
 * links an item to a key.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Multitarget Paste command arguments
    /// </summary>
    [DataContract(Name = "MultitargetPasteArgs", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetPasteArgs : CommandTriggerArgs
    {
        private System.Collections.Generic.List<CopyPasteDataItem> _pastedataitems;
        /// <summary>
        /// The two lists are independent fields: their counts are not compared, and either may be
        /// null or empty.
        /// </summary>
        private System.Collections.Generic.List<long> _targetkeys;

        /// <summary>
        /// The Paste Data Items collection
        /// </summary>
        [DataMember(Name = "PasteDataItems")]
        public System.Collections.Generic.List<CopyPasteDataItem> PasteDataItems
        {
            get { return _pastedataitems; }
            set
            {
                _pastedataitems = value;
            }
        }

        /// <summary>
        /// The Target keys collection
        /// </summary>
        [DataMember(Name = "TargetKeys")]
        public System.Collections.Generic.List<long> TargetKeys
        {
            get { return _targetkeys; }
            set
            {
                // Keeps the caller's list reference rather than a copy.
                _targetkeys = value;
            }
        }
    }
}
