/*
 * Empty abstract data-contract base whose protected constructor limits construction to subclasses,
 * which supply the data.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public abstract class ImportableObjectInfo
    {
        protected ImportableObjectInfo()
        { }
    }
}
