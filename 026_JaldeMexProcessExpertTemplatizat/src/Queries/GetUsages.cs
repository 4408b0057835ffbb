using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Retrieves the usage of a base template.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUsages : Query<IList<GetUsagesResult>>
    {
        /// <summary>
        /// Evaluates the query.
        /// </summary>
        /// <returns>A list of usages where it is referenced.</returns>
        public override IList<GetUsagesResult> Handle()
        {
            // Target must be a BaseTemplate; the usages are grouped as Root builds them.
            return Root.GetUsages((BaseTemplate)Target);
        }
    }
}
