using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// return the data-types that are supported by a type.
    /// </summary>
    public class GetSupportedTypes:Query<List<string>>
    {
        public override List<string> Handle()
        {
            // Returns null, not an empty list, when the target does not provide supported types or
            // is null.
            var baseTemplate = Target as ISupportedTypesProvider;
            if (baseTemplate == null)
                return null;
            return baseTemplate.GetSupportedTypes();
        } 
    }
}
