/*
 * Argument object for a single-target paste, carrying one serializable list of CopyPasteDataItem
 * entries. Unlike MultitargetPasteArgs, it has no list of target keys.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Single Target Paste command arguments
    /// </summary>
    [DataContract(Name = "SingleTargetPasteArgs", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SingleTargetPasteArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Null until assigned; the setter stores the caller's list reference, so edits to that
        /// list after assignment remain visible here.
        /// </summary>
        private System.Collections.Generic.List<CopyPasteDataItem> _pastedataitems;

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
    }
}
