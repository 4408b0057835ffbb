/*
 * An Element that holds a canonical type, a direction and a string value. Only Value raises
 * PropertyChanged, and only when the new string differs by value equality; Type and Direction are
 * assigned silently. Reload copies all three from another InputValue after the base reload.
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
  [DataContract(Name = "InputValue", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class InputValue : Element, IIdentifiable, IBindable, ICachable
  {
    private CanonicalType _type;

    [DataMember(Name = "Type")]
    public CanonicalType Type
    {
      get { return _type; }

      internal set
      {
        _type = value;
      }
    }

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

    private string _value;

    [DataMember(Name = "Value")]
    public virtual string Value
    {
      get { return _value; }

      internal set
      {
        // String != compares contents, so assigning an equal string instance raises nothing, while
        // null against any non-null string counts as a change.
        if (_value != value)
        {
          _value = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Value"));
        }
      }
    }

    public override void FlushEventsQueue()
    {
        base.FlushEventsQueue();
    }

    public override void Reload(object newValue)
    {
      base.Reload(newValue);
      // A null or non-InputValue argument leaves data null and skips the copy.
      InputValue data = newValue as InputValue;
      if (data != null)
      {
        Type = data.Type;
        Direction = data.Direction;
        // Value is copied last, so its notification fires after Type and Direction already hold
        // the new values.
        Value = data.Value;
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
