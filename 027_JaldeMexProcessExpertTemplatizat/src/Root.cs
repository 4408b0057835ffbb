/*
 * A Group holding two security flags, an access phrase hash string and a link to UserSettings. The
 * flags and the hash raise PropertyChanged only when their values change, while the UserSettings
 * link is serialized as a key reference and resolved on read. Reload first re-points the
 * UserSettings link if the incoming object has one, then copies the flags and the hash.
 * UpdateOneToOneRelationship handles the UserSettings name case-insensitively and passes other
 * names to Group.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "Root", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class Root : Group, IIdentifiable
  {
    private bool _enforceofflinesecurity;
    private bool _iscontrolentityprotected;
    /// <summary>
    /// Stored and compared as an opaque string; nothing here computes or checks the hash.
    /// </summary>
    private string _accessphrasehash;


    /// <summary>
    /// Serialized as UserSettings. The public UserSettings property returns null when this field is
    /// null.
    /// </summary>
    [DataMember(Name = "UserSettings")]
    private Reference<UserSettings> _usersettings;

    [DataMember(Name = "EnforceOfflineSecurity")]
    public bool EnforceOfflineSecurity
    {
      get { return _enforceofflinesecurity; }

      internal set
      {
        if (_enforceofflinesecurity != value)
        {
          _enforceofflinesecurity = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("EnforceOfflineSecurity"));
        }
      }
    }

    [DataMember(Name = "IsControlEntityProtected")]
    public bool IsControlEntityProtected
    {
      get { return _iscontrolentityprotected; }
      internal set
      {
        if (_iscontrolentityprotected != value)
        {
          _iscontrolentityprotected = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("IsControlEntityProtected"));
        }
      }
    }

    [DataMember(Name = "AccessPhraseHash")]
    public string AccessPhraseHash
    {
      get
      {
        return _accessphrasehash;
      }
      // String != compares contents, so only different hash text raises the event.
      internal set
      {
        if (_accessphrasehash != value)
        {
          _accessphrasehash = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("AccessPhraseHash"));
        }
      }
    }

    public UserSettings UserSettings
    {
      get
      {
        if (_usersettings != null)
        {
          return _usersettings.Value;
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
      Root data = newValue as Root;
      if (data != null)
      {
        //OneToOneRelationship
        if (data._usersettings != null)
        {
          // A null incoming link keeps the current UserSettings rather than clearing it.
          UpdateOneToOneRelationship("UserSettings", data._usersettings.Key);
        }
          // Each of these three may raise its own PropertyChanged, in this order, after any
          // UserSettings notification.
          EnforceOfflineSecurity = data.EnforceOfflineSecurity;
          IsControlEntityProtected = data.IsControlEntityProtected;
          AccessPhraseHash = data.AccessPhraseHash;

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
      if (string.Compare(relationship, "UserSettings", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // UserSettings has somehow changed, update data member
        if (_usersettings.Update(relatedObjectId))
        {
          // Raised with the caller's casing of the name, and only when Update returns true.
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
