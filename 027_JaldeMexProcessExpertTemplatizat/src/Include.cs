/*
 * A Block that points at a Template through a serialized key reference and carries a version plus
 * two rule settings, Always and Default. Reload copies the version silently, re-points the Target
 * link only when the incoming object has one, and then copies the two rules. The rule setters
 * raise PropertyChanged only on an actual change. UpdateOneToOneRelationship handles the Target
 * name itself and passes every other name to Block.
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
  [DataContract(Name = "Include", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Include : Block, IIdentifiable, IRuleable, ICachable
  {
    /// <summary>
    /// This is a System.Version, which is immutable, so sharing one instance between the two
    /// objects after Reload is harmless.
    /// </summary>
    private Version _version;
    private RuleType _always;
    private RuleType _default;

    [DataMember(Name = "Version")]
    public Version Version
    {
      get { return _version; }

      // Assigns without notification, unlike Always and Default.
      internal set
      {
        _version = value;
      }
    }

    /// <summary>
    /// Serialized as Target. The public Target property resolves it and returns null when this
    /// field is null.
    /// </summary>
    [DataMember(Name = "Target")]
    private Reference<Template> _target;
    public Template Target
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



    [DataMember(Name = "Always")]
    public virtual RuleType Always
    {
      get { return _always; }

      internal set
      {
        if (_always != value)
        {
          _always = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Always"));
        }
      }
    }


    [DataMember(Name = "Default")]
    public virtual RuleType Default
    {
      get { return _default; }

      internal set
      {

        if (_default != value)
        {
          _default = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Default"));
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
      Include data = newValue as Include;
      if (data != null)
      {
        Version = data.Version;

        //OneToOneRelationship
        if (data._target != null)
        {
          // Skipped when the incoming link is null, so an existing target stays in place.
          UpdateOneToOneRelationship("Target", data._target.Key);
        }
        Always = data.Always;
        Default = data.Default;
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
          // Raised under the name as passed in, and only when Update returns true.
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
