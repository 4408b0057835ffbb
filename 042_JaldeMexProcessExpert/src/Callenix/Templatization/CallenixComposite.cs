using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Abstract root for Vjc composites. It adds only the global persistence and the data
    /// contract namespace to Composite.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcComposite : JaldeMex.ProcessExpert.Templatization.Composite
    {
    }
}
