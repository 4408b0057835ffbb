/*
 * A serializable Constituent subtype with no fields. Its overrides only call the base
 * implementations, so all event, reload, delete and relationship behavior comes from Constituent.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Constituents
{
  /// <summary>
  /// Serialized under the Constituents contract namespace, which is separate from the
  /// Templatization namespace used by most other types here.
  /// </summary>
  [DataContract(Name = "IOScanner", Namespace = "JaldeMex.ProcessExpert.Templatization.Constituents")]
  public class IOScanner : Constituent, IIdentifiable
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
