/*
 * Reads temporary content back through a formatter into the objects with the given keys.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Helper interface to deserialize the object from serialized content
    /// </summary>
    public interface IInternalizeServiceProvider
    {
        Result DeserializeFromTemporary(IFormatter formatter, IList<long> targetKeys);
        /// <summary>
        /// Checks by path string, not by formatter, and reports a reason when it returns false.
        /// </summary>
        bool CanDeserialize(string path, out string reason);
    }
}
