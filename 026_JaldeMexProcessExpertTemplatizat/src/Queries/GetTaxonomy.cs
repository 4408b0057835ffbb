/*
 * Query returning the taxonomy entities of the target base template. Target must be a
 * BaseTemplate, or the cast throws.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    public class GetTaxonomy
        : Query<IEnumerable<Data.Entity>>
    {
        /// <summary>
        /// Executes the query.
        /// </summary>
        public override IEnumerable<Data.Entity> Handle()
        {
            return ((BaseTemplate)Target).GetTaxonomy();
        }
    }
}
