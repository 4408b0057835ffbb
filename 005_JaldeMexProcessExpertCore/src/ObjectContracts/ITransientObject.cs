/*
 * Data-interface contract for objects identified only by a long TargetKey, which is marked as a
 * serialized data member.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    [DataInterface]
    public interface ITransientObject
    {
        [DataMember]
        long TargetKey { get; }
    }
}
