/*
 * Declares a local content type, with the data contract name LocalSetupContent, that carries no
 * fields beyond LocalContent. Its FlushEventsQueue, Reload, OnDelete and
 * UpdateOneToOneRelationship overrides forward unchanged to the base implementations.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Repository.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Repository
{
    [DataContract(Name = "LocalSetupContent", Namespace = "JaldeMex.ProcessExpert.Vjc.Repository")]
    public class LocalSetupContent : LocalContent
    {
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
