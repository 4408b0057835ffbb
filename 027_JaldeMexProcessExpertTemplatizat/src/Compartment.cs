/*
 * Adds no state of its own to Complex apart from marking the class IIdentifiable. Every override
 * simply calls the Complex implementation, so reloading, deletion, event flushing and relationship
 * updates behave exactly as in Complex.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Compartment", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Compartment : Complex, IIdentifiable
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
