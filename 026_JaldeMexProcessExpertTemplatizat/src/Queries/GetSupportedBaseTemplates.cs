using System.Collections.Generic;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// A query to get the supported base templates for a base template.
    /// </summary>
    public class GetSupportedBaseTemplates : Query<IEnumerable<BaseTemplate>>
    {
        /// <summary>
        /// Gets the supported base templates.
        /// </summary>
        /// <returns>Supported base templates.</returns>
        public override IEnumerable<BaseTemplate> Handle()
        {
            // Target must be a BaseTemplate; the list is defined by the template itself.
            return ((BaseTemplate)Target).GetSupportedBaseTemplates();
        }
    }
}
