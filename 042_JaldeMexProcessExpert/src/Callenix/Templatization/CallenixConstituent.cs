using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Abstract root for Vjc constituents. It adds only the global persistence and the data
    /// contract namespace to Constituent.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcConstituent : JaldeMex.ProcessExpert.Templatization.Constituent
    {
        /// <summary>
        /// Called once the constituent is loaded; constituents rebuild their wrappers here.
        /// </summary>
        public virtual void Loaded()
        {
        }
    }
}
