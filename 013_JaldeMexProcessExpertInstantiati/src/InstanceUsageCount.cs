/*
 * Usage count for instantiation, persistable and data-contract serializable, adding no members of
 * its own.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceUsageCount: UsageCount
    {
        
    }
}
