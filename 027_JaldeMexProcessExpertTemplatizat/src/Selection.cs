/*
 * A Member that records a direction, a canonical type and a link to a DeferredSelection. Direction
 * and Type are assigned without change notification, so during Reload only a changed Target link
 * can raise PropertyChanged. Reload copies the two values before re-pointing the link.
 * UpdateOneToOneRelationship handles the name Target case-insensitively and sends any other name
 * to Member.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "Selection", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Selection : Member, IIdentifiable, IBindable, ICachable
  {
    private DirectionType _direction;

    [DataMember(Name = "Direction")]
    public virtual DirectionType Direction
    {
      get { return _direction; }

      internal set
      {
        _direction = value;
      }
    }

    private CanonicalType _type;

    [DataMember(Name = "Type")]
    public virtual CanonicalType Type
    {
      get { return _type; }

      internal set
      {


        _type = value;
      }
    }

    /// <summary>
    /// Serialized as Target. The public property returns null while this field is null.
    /// </summary>
    [DataMember(Name = "Target")]
    private Reference<DeferredSelection> _target;
    public DeferredSelection Target
    {
      get
      {
        if (_target != null)
        {
          return _target.Value;
        }

        return null;
      }
    }

    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    public override void Reload(object newValue)
    {
      base.Reload(newValue);
      // A null or non-Selection argument leaves data null, so nothing past the base reload runs.
      Selection data = newValue as Selection;

      if (data != null)
      {
        Direction = data.Direction;
        Type = data.Type;

        // Skipped when the incoming object has no link, which leaves the current target unchanged.
        if (data._target != null)
        {
          UpdateOneToOneRelationship("Target", data._target.Key);
        }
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
      //OneToOneRelationship
      if (string.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // Target has somehow changed, update data member
        if (_target.Update(relatedObjectId))
        {
          // Uses the relationship string as given, so the event name follows the caller's casing.
          OnPropertyChanged(new PropertyChangedEventArgs(relationship));
        }
      }
      else
      {
        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
      }
    }

  }
}
