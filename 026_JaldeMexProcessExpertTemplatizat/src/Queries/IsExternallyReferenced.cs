using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Determines if a template can be deleted.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class IsExternallyReferenced : QueryValue<bool>
    {
        /// <summary>
        /// Template to evaluate.
        /// </summary>
        [DataMember]
        public Template Aggregate { get; set; }

        /// <summary>
        /// Determines if the template can be deleted.
        /// </summary>
        /// <returns>True if it can be deleted, false if not.</returns>
        public override bool Handle()
        {
            // Aggregate is the template checked here; Target is not consulted.
            return Domain.IsExternallyReferenced(Aggregate);
        } 
    }
}
