/*
 * Query that returns the first stored Reference whose Target matches the query's Target.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetDefaultReference : Query<Reference>
    {
        [DataMember]
        public BaseTemplate Origin { get; set; }

        /// <summary>
        /// Evaluates the query.
        /// </summary>
        /// <returns>Retrieves the reference.</returns>
        public override Reference Handle()
        {
            // The filter is a parameterized expression, and Target fills its single "?"
            // placeholder.
            return SvcExecutionContext.Current.DataProvider.First<Reference>("Target = ?", Target);
        }
    }
}
