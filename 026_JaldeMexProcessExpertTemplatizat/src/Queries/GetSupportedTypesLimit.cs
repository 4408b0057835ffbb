/*
 * Query returning the supported type limits of the target, or null when the target does not
 * implement ISupportedTypesLimitProvider.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    public class GetSupportedTypesLimit : Query<List<ObjectLimit>>
    {
        public override List<ObjectLimit> Handle()
        {
            var baseTemplate = Target as ISupportedTypesLimitProvider;
            if (baseTemplate == null)
                return null;
            return baseTemplate.GetSupportedTypesLimit();
        } 
    }
}
