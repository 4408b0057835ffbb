using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Security.Permissions;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Retrieves templates externally referenced.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternallyReferencedTemplates : Query<IEnumerable<Template>>
    {
        /// <summary>
        /// Retrieves templates externally referenced.
        /// </summary>
        /// <returns>Templates externally referenced.</returns>
        public override IEnumerable<Template> Handle()
        {
            // Returns whatever the domain provides, unfiltered; GetTemplateInformation uses the
            // same call to set each template's InUse flag.
            return Domain.GetExternallyReferenced();
        }
    }
}
