namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Queries;

    /// <summary>
    ///  Defines a query that returns a list of Supervision include project contents.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetIncludeProjects : Query<IEnumerable<Content>>
    {
        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns>A list of Supervision include project contents.</returns>
        public override IEnumerable<Content> Handle()
        {
            // Every listing comes from the domain. This query adds no filtering or ordering, so an
            // empty project set yields whatever empty sequence the domain returns.
            return Domain.GetIncludeProjects();
        }
    }
}
