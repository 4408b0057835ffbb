using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Callenix.Templatization
{
    /// <summary>
    /// Abstract root for Callenix constituents. It adds only the global persistence and the data
    /// contract namespace to Constituent.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Callenix.Templatization")]
    public abstract class CallenixConstituent : JaldeMex.ProcessExpert.Templatization.Constituent
    {
    }
}
