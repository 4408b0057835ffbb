/*
 * Argument object for a move command, carrying a serializable list of MoveOperationItem entries
 * under the data member name MovedItem.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Move command arguments
    /// </summary>
    [DataContract(Name = "MoveArgs", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MoveArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Null until assigned; the setter keeps the caller's list reference, so later changes to
        /// that list show through this property.
        /// </summary>
        private System.Collections.Generic.List<MoveOperationItem> _moveditem;

        /// <summary>
        /// The MoveItem collection
        /// </summary>
        [DataMember(Name = "MovedItem")]
        public System.Collections.Generic.List<MoveOperationItem> MovedItem
        {
            get { return _moveditem; }
            set
            {
                _moveditem = value;
            }
        }
    }
}
