/*
 * Models a parameter exposed from a Member: a direction, a canonical type, a set of inspector
 * settings and a link to a BaseParameter target. All settings have internal setters that assign
 * without raising PropertyChanged, so the only change notification this class raises itself is for
 * the Target link. Reload copies the settings from another instance and then re-points the link
 * through UpdateOneToOneRelationship. That method compares the relationship name
 * case-insensitively and passes any other name to the base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "ExposedParameter", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class ExposedParameter : Member, IIdentifiable, IBindable, ICachable
  {
    private DirectionType _direction;
    [DataMember(Name = "Direction")]
    public virtual DirectionType Direction
    {
      get { return _direction; }

      // Assigns with no change check or notification, so bound listeners are not told when
      // Direction changes.
      internal set
      {

        _direction = value;
      }
    }

    #region "StructuredParameter Inpsector page properties"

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

    private string _description;
    [DataMember(Name = "Description")]
    public string Description
    {
      get { return _description; }
      internal set
      {


        _description = value;
      }
    }

    private string _defaultvalue;
    [DataMember(Name = "DefaultValue")]
    public string DefaultValue
    {
      get { return _defaultvalue; }
      internal set
      {


        _defaultvalue = value;


      }
    }

    /// <summary>
    /// Reload assigns the incoming List reference itself. Afterwards both instances share one list,
    /// and an edit made through either one shows in both.
    /// </summary>
    private List<Core.Enumeration> _enumerations;
    [DataMember(Name = "Enumerations")]
    public List<Core.Enumeration> Enumerations
    {
      get { return _enumerations; }
      internal set
      {


        _enumerations = value;
      }
    }

    private string _format;
    [DataMember(Name = "Format")]
    public string Format
    {
      get { return _format; }
      internal set
      {


        _format = value;
      }
    }

    private string _validation;
    [DataMember(Name = "Validation")]
    public string Validation
    {
      get { return _validation; }
      internal set
      {


        _validation = value;
      }
    }

    private bool _islocked;
    [DataMember(Name = "IsLocked")]
    public bool IsLocked
    {
      get { return _islocked; }
      internal set
      {


        _islocked = value;
      }
    }

    private bool _isimplicit;
    [DataMember(Name = "IsImplicit")]
    public bool IsImplicit
    {
      get { return _isimplicit; }
      internal set
      {


        _isimplicit = value;
      }
    }

    private bool _isdeferred;
    [DataMember(Name = "IsDeferred")]
    public bool IsDeferred
    {
      get { return _isdeferred; }
      internal set
      {


        _isdeferred = value;
      }
    }
    #endregion

    /// <summary>
    /// Only this key-holding reference is serialized. The Target property below resolves it through
    /// Value and yields null when the field is null.
    /// </summary>
    [DataMember(Name = "Target")]
    private Reference<BaseParameter> _target;
    public BaseParameter Target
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
    /// Reload copies every inspector setting, including Enumerations. It
    /// then updates the Target link when data._target is non-null.
    /// </summary>
    public override void Reload(object newValue)
    {
      base.Reload(newValue);

      // The as cast yields null for null or any other type, in which case only the base reload
      // runs.
      ExposedParameter data = newValue as ExposedParameter;
      if (data != null)
      {
        Direction = data.Direction;

        Type = data.Type;
        Description = data.Description;
        DefaultValue = data.DefaultValue;
        Enumerations = data.Enumerations;
        Format = data.Format;
        Validation = data.Validation;
        IsLocked = data.IsLocked;
        IsImplicit = data.IsImplicit;
        IsDeferred = data.IsDeferred;

        //Reload one-to-one relationship
        if (data._target != null)
        {
          // A null incoming link leaves the current link untouched rather than clearing it.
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
          // Raised only when Update returns true, under the name exactly as passed in; for
          // example, a call with "target" raises "target".
          OnPropertyChanged(new PropertyChangedEventArgs(relationship));
        }
      }
      else
      {
        // Any name other than Target, compared ordinally and ignoring case, goes to the base
        // class.
        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
      }
    }
  }
}
