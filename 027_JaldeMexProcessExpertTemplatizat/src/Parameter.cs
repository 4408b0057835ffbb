/*
 * A BaseParameter subtype, serialized as Parameter, that defines no data of its own; every
 * override simply calls the base method.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
  /// <summary>
  /// As a BaseParameter, an instance can be the object that an ExposedParameter's Target link
  /// resolves to.
  /// </summary>
  [DataContract(Name = "Parameter", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Parameter : BaseParameter, IIdentifiable, IBindable, ICachable
  {
    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    /// <summary>
    /// There are no fields to copy, so the reload is entirely the base class's.
    /// </summary>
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
