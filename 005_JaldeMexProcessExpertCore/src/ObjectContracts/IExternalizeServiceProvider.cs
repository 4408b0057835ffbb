/*
 * Writes copied items through a formatter into temporary content, with a check that reports why
 * serialization is refused.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Helper interface to serialize an object to temporary content 
    /// </summary>
    public interface IExternalizeServiceProvider
    {
        /// <summary>
        /// Takes the same item list that CanSerialize checks, plus the move flag.
        /// </summary>
        Result SerializeToTemporary(IFormatter formatter, IList<CopyPasteDataItem> copyPasteDataItems, bool move);

        bool CanSerialize(IList<CopyPasteDataItem> copyPasteDataItems, out string reason);
    }
}
