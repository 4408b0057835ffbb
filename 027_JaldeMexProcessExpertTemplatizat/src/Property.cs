/*
 * A Pin subtype named Property that adds no fields. Each override delegates to Pin, so it differs
 * from Pin only in its contract name and the interfaces it lists.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Constituents;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.Templatization
{
  /// <summary>
  /// Serialized as Property in the Templatization namespace, alongside the other Pin subtypes
  /// Argument and Elementary.
  /// </summary>
  [DataContract(Name = "Property", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Property : Pin, IIdentifiable, IBindable, ICachable
  {
    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    public override void Reload(object newValue)
    {
      base.Reload(newValue);
    }

    /// <summary>
    /// Override the callback method for deleting objects
    /// </summary>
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
