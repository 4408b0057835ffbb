/*
 * Query that returns the references locating a base template, as supplied by the Root for the
 * query Target.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetBaseTemplateLocations : Query<IEnumerable<Reference>>
    {
        /// <summary>
        /// Executes
        /// </summary>
        public override IEnumerable<Reference> Handle()
        {
            // Target must be a BaseTemplate, or the cast throws an InvalidCastException.
            return Root.GetBaseTemplateLocations((BaseTemplate)Target);
        }
    }
}
