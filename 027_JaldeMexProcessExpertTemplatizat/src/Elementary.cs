/*
 * A serializable Pin that carries one extra rule setting, Always. Reload lets Pin copy its own
 * state first and then copies Always from the incoming object. The Always setter raises
 * PropertyChanged only when the value actually changes, so a reload with an unchanged rule stays
 * silent.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Constituents;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "Elementary", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Elementary : Pin, IIdentifiable, IBindable, IRuleable, ICachable
  {
    private RuleType _always;

    [DataMember(Name = "Always")]
    public virtual RuleType Always
    {
      get { return _always; }

      // The setter is internal, so outside code can read the rule but only this assembly can
      // change it.
      internal set
      {
        if (_always != value)
        {
          _always = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Always"));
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
      // A null or non-Elementary argument makes data null, so only the base reload runs.
      Elementary data = newValue as Elementary;
      if (data != null)
      {
        Always = data.Always;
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
