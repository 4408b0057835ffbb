/*
 * An IncludedPort that also records a direction. Reload runs the base reload first, which handles
 * the inherited target link, and then copies Direction when the incoming object is an
 * ExtendedPort. The Direction setter assigns directly and raises no PropertyChanged.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "ExtendedPort", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class ExtendedPort : IncludedPort, IIdentifiable, IRuleable, IBindable, ICachable
  {
    private DirectionType _direction;

    [DataMember(Name = "Direction")]
    public virtual DirectionType Direction
    {
      get { return _direction; }

      // There is no change check or notification here, unlike the rule setters on Elementary and
      // Include.
      internal set
      {
        _direction = value;
      }
    }

    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    public override void Reload(object newValue)
    {
      base.Reload(newValue);
      // A null or non-ExtendedPort argument skips the Direction copy.
      ExtendedPort data = newValue as ExtendedPort;
      if (data != null)
      {
        Direction = data.Direction;
      }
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
