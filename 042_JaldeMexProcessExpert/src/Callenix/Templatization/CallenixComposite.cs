using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Callenix.Templatization
{
    /// <summary>
    /// Abstract root for Callenix composites. It adds only the global persistence and the data
    /// contract namespace to Composite.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Callenix.Templatization")]
    public abstract class CallenixComposite : JaldeMex.ProcessExpert.Templatization.Composite
    {
    }
}
