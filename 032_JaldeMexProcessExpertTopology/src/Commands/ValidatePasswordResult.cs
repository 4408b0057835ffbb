/*
 * Returns two flags on top of the base Result: whether the password is valid and whether it is
 * temporary. They are set independently, so IsTemporaryPassword may be true while IsValidPassword
 * is false.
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

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "ValidatePasswordResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class ValidatePasswordResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
  {
    #region DataContract Members

    /// <summary>
    /// Is the password valid
    /// </summary>
    private bool _isvalidpassword;

    /// <summary>
    /// Is the password valid
    /// </summary>
    [DataMember(Name = "IsValidPassword")]
    public bool IsValidPassword
    {
      get { return _isvalidpassword; }
      set
      {
        // Defaults to false, so a result that never sets it, or arrives without the element, reads
        // as an invalid password.
        _isvalidpassword = value;
      }
    }

    /// <summary>
    /// Shares the element name IsTemporaryPassword with the ValidatePassword request, but here it
    /// is a separate value in the reply.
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
    #endregion DataContract Members
  }
}
