/*
 * A query whose Execute returns a new, empty string result object. No actions are looked up and
 * Result is left unset, and the class adds no data members of its own to serialise.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetAuthorisedActions : QueryInfo
    {
        /// <summary>
        /// Executes current query.
        /// </summary>
        /// <returns>Result containing string.</returns>
        public override Result Execute()
        {
            return new ResultObject<string>();
        }
    }
}
