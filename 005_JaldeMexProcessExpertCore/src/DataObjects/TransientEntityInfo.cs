/*
 * Serializable pair of an entity and a string identifier, the per-entity input that
 * AcquireViewLockOnFrame passes to the view-lock call.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.DataObjects")]
    public class TransientEntityInfo
    {
        [DataMember]
        public Entity Entity { get; set; }

        [DataMember]
        public string Identifier { get; set; }
    }
}
