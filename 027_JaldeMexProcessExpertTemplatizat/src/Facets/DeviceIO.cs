/*
 * A Facet subtype with no added state; all four overrides forward to Facet unchanged.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Facets
{
  /// <summary>
  /// The contract namespace is the Facets namespace, so this serialized type name stays distinct
  /// from a same-named type under another contract namespace.
  /// </summary>
  [DataContract(Name = "DeviceIO", Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
  public class DeviceIO : Facet, IIdentifiable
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

    /// <summary>
    /// Every relationship name is handled by Facet, since this class defines no links of its own.
    /// </summary>
    public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
    {
      base.UpdateOneToOneRelationship(relationship, relatedObjectId);
    }
  }
}
