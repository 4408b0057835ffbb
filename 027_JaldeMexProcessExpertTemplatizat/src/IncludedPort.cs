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
  /// <summary>
  /// Data contract for a port that stands in for an actual port, which it reaches through the
  /// Target link.
  /// </summary>
  [DataContract(Name = "IncludedPort", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class IncludedPort : BasePort, IIdentifiable, IRuleable, ICachable
  {
    // As such a port is an abstraction of the actual port
    // it contains a reference to the actual port
    [DataMember(Name = "Target")]
    private Reference<Port> _target;
    public Port Target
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

    /// <summary>
    /// Base values load first, then the Target link. This needs data._target to be non-null in the
    /// incoming copy.
    /// </summary>
    public override void Reload(object newValue)
    {
      base.Reload(newValue);
      IncludedPort data = newValue as IncludedPort;
      if (data != null)
      {
        //OneToOneRelationship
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

    /// <summary>
    /// Matching on "Target" ignores case; any other relationship name is handled by BasePort.
    /// </summary>
    public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
    {
      //OneToOneRelationship
      if (string.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // Target has somehow changed, update data member
        if (_target.Update(relatedObjectId))
        {
          // Notifies only when Update returns true, so an unchanged key raises nothing.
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
