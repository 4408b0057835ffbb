/*
 * Defines a user command that carries an old password string, an engine, a temporary-password flag
 * and a target service handler. ValidatePasswordResult uses the same IsTemporaryPassword element
 * name, so the flag is sent in the request and returned in the reply as two separate values.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "ValidatePassword", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class ValidatePassword : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
  {
    #region DataContract Members

    /// <summary>
    /// Held as the string given, with no trimming, length check or transformation in this class;
    /// null when not set.
    /// </summary>
    private string _oldpassword;

    /// <summary>
    /// Old Password i.e. Already active password on Remote PAC
    /// </summary>
    [DataMember(Name = "OldPassword")]
    public string OldPassword
    {
      get { return _oldpassword; }
      set
      {
        _oldpassword = value;
      }
    }

    /// <summary>
    /// Interface-typed, so the runtime object must be of a type known to the serializer.
    /// </summary>
    private IEngine _engine;

    [DataMember(Name = "Engine")]
    public IEngine Engine
    {
      get { return _engine; }
      set
      {
        _engine = value;
      }
    }

    /// <summary>
    /// False by default and when the element is absent.
    /// </summary>
    private bool _istemporarypassword;

    /// <summary>
    /// Is the password temporary
    /// </summary>
    [DataMember(Name = "IsTemporaryPassword")]
    public bool IsTemporaryPassword
    {
      get { return _istemporarypassword; }
      set
      {
        _istemporarypassword = value;
      }
    }

    /// <summary>
    /// Null until set; nothing here checks it against Engine.
    /// </summary>
    private ServiceHandler _targetservicehandler;

    /// <summary>
    /// To indicate for which ServiceHandler the password is validated
    /// </summary>
    [DataMember(Name = "TargetServiceHandler")]
    public ServiceHandler TargetServiceHandler
    {
      get { return _targetservicehandler; }
      set
      {
        _targetservicehandler = value;
      }
    }
    #endregion DataContract Members
    /// <summary>
    /// Overrides the base hook with no work.
    /// </summary>
    public override void Initialize()
    {
    }
  }
}
