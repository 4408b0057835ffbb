/*
 * Serializable Function subtype implementing IIdentifiable; its overrides pass each call and
 * argument unchanged to Function, so no behaviour here differs from the base class.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
   public class CrDocument : Function, IIdentifiable
   {
       public CrDocument() { }

       public override void FlushEventsQueue() { base.FlushEventsQueue(); }
       public override void Reload(object newValue) { base.Reload(newValue); }
       public override void OnDelete() { base.OnDelete(); }
       public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) { base.UpdateOneToOneRelationship(relationship, relatedObjectId); }
   }
}
