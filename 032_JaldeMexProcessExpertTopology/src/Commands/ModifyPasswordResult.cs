/*
 * Extends ManagePasswordResult with the details of a password change. It adds flags for a
 * protected password, enforced security, a failed sync, a failed password-file update and a
 * project-client update, plus failure and sync messages, the server file name and a connection
 * address. Every member is an independent field-backed property, so the flags default to false and
 * the strings to null, and nothing keeps a flag consistent with its message.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "ModifyPasswordResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class ModifyPasswordResult : JaldeMex.ProcessExpert.Core.DataObjects.ManagePasswordResult
  {
    #region DataContract Members

    /// <summary>
    /// Is Validation failed because of protected password
    /// </summary>
    private bool _isprotected;

    /// <summary>
    /// Is Validation failed because of protected password
    /// </summary>
    [DataMember(Name = "IsProtected")]
    public bool IsProtected
    {
      get { return _isprotected; }
      set
      {
        _isprotected = value;
      }
    }

    private bool _enforcesecurity;

    /// <summary>
    /// Is Check Box for Secure Communication is selected
    /// </summary>
    [DataMember(Name = "EnforceSecurity")]
    public bool EnforceSecurity
    {
      get { return _enforcesecurity; }
      set
      {
        _enforcesecurity = value;
      }
    }

    /// <summary>
    /// SyncFailed and SyncFailureMessage are set separately. A true flag with a null message, or a
    /// message with a false flag, is possible and must be handled by the reader.
    /// </summary>
    private bool _syncfailed;

    [DataMember(Name = "SyncFailed")]
    public bool SyncFailed
    {
      get { return _syncfailed; }
      set
      {
        _syncfailed = value;
      }
    }

    private string _syncfailuremessage;

    [DataMember(Name = "SyncFailureMessage")]
    public string SyncFailureMessage
    {
      get { return _syncfailuremessage; }
      set
      {
        _syncfailuremessage = value;
      }
    }

    /// <summary>
    /// False by default, so a result that never set this flag reads the same as one where the file
    /// update succeeded.
    /// </summary>
    private bool _isupdatepasswordfilefailed;

    [DataMember(Name = "IsUpdatePasswordFileFailed")]
    public bool IsUpdatePasswordFileFailed
    {
      get { return _isupdatepasswordfilefailed; }
      set
      {
        _isupdatepasswordfilefailed = value;
      }
    }

    private bool _isupdatepasswordprojectclient;

    [DataMember(Name = "IsUpdatePasswordProjectClient")]
    public bool IsUpdatePasswordProjectClient
    {
      get { return _isupdatepasswordprojectclient; }
      set
      {
        _isupdatepasswordprojectclient = value;
      }
    }

    /// <summary>
    /// Failure Message of the service
    /// </summary>
    private string _failuremessage;

    /// <summary>
    /// Failure Message of the service
    /// </summary>
    [DataMember(Name = "FailureMessage")]
    public string FailureMessage
    {
      // Separate from SyncFailureMessage; either, both or neither may be set.
      get { return _failuremessage; }
      set
      {
        _failuremessage = value;
      }
    }

    /// <summary>
    /// Stored as given, with no check of the path or name.
    /// </summary>
    private string _serverfilename;

    /// <summary>
    /// FileName on Remote PAC i.e Engine
    /// </summary>
    [DataMember(Name = "ServerFilename")]
    public string ServerFilename
    {
      get { return _serverfilename; }
      set
      {
        _serverfilename = value;
      }
    }

    /// <summary>
    /// Raw string with no format check; null when not set.
    /// </summary>
    private string _connectionaddress;

    [DataMember(Name = "ConnectionAddress")]
    public string ConnectionAddress
    {
      get { return _connectionaddress; }
      set
      {
        _connectionaddress = value;
      }
    }
    #endregion DataContract Members
  }
}
