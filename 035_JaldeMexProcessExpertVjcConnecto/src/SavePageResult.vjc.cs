namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Vjc.Common;

    public partial class SavePageResult
    {
        internal SavePageResult(IDictionary<InstanceReference, IList<short>> facets)
            : this(new Dictionary<InstanceReference, IList<short>>(facets))
        {
        }
    }
}
