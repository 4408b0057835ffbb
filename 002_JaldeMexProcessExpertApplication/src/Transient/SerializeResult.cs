/*
 * Groups the copy-paste items reported as deleted, locked and moved during serialization.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Application.Transient
{ 
    public class SerializeResult
    {
        public SerializeResult(List<CopyPasteDataItem> deletedItems, List<CopyPasteDataItem> lockedItems, List<CopyPasteDataItem> movedItems)
        {
            DeletedItems = deletedItems;
            LockedItems = lockedItems;
            MovedItems = movedItems;
        }

        /// <summary>
        /// Leaves all three lists null; they have private setters, so only the other constructor
        /// sets them.
        /// </summary>
        public SerializeResult()
        {
        }

        public List<CopyPasteDataItem> DeletedItems { get; private set; }

        public List<CopyPasteDataItem> MovedItems { get; private set; }

        public List<CopyPasteDataItem> LockedItems { get; private set; }
    }
}
