/*
 * A Node that links to a BaseTemplate in two ways: a serialized key reference resolved on read
 * through Target, and a directly held BaseTemplate in Targetk__EagerBackingProperty. Reload
 * re-points the key link through UpdateOneToOneRelationship, which raises PropertyChanged only
 * when the link reports a change. It then copies the eager property, which raises nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Constituents;
using JaldeMex.ProcessExpert.Templatization.Facets;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "Reference", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Reference : Node, IIdentifiable
  {
    [DataMember(Name = "Target")]
    private Reference<BaseTemplate> _target;
    public BaseTemplate Target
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

    /// <summary>
    /// Holds the object itself rather than a key, so after Reload both Reference objects point to
    /// the same BaseTemplate instance.
    /// </summary>
    private BaseTemplate _targetk__eagerbackingproperty;

    [DataMember(Name = "Targetk__EagerBackingProperty")]
    public BaseTemplate Targetk__EagerBackingProperty
    {
      get { return _targetk__eagerbackingproperty; }

      internal set
      {
        _targetk__eagerbackingproperty = value;

      }
    }

    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    /// <summary>
    /// The link is updated before the eager copy, and both come from the same incoming object. The
    /// link is updated only when data._target is non-null.
    /// </summary>
    public override void Reload(object newValue)
    {
      base.Reload(newValue);
      // The as cast leaves data null for null or other types, so only the base reload runs.
      Reference data = newValue as Reference;

      if (data != null)
      {
        //OneToOneRelationship
        if (data._target != null)
        {
          UpdateOneToOneRelationship("Target", data._target.Key);
        }

        // Copied even when data._target was null, so the eager value can change while the key link
        // stays as it was.
        Targetk__EagerBackingProperty = data.Targetk__EagerBackingProperty;
      }
    }

    public override void OnDelete()
    {
      base.OnDelete();
    }

    public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
    {
      //OneToOneRelationship:Target
      if (string.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // Target has somehow changed, update data member
        if (_target.Update(relatedObjectId))
        {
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
