/*
 * Defines a user command that sends a list of ServiceHandlerPasswordInfo entries together with one
 * engine; the same entry type comes back in ValidateMultiplePasswordResult. Both members are
 * stored as assigned with no check, so the list may be null, empty or hold duplicates.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Relationship;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Procedure;
using JaldeMex.ProcessExpert.FoundationEssentials.Profile;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
  [DataContract(Name = "ValidateMultiplePasswords", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
  public partial class ValidateMultiplePasswords : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
  {

    #region DataContract Members

    /// <summary>
    /// Service Handlers along with Passwords
    /// </summary>
    private List<JaldeMex.ProcessExpert.Topology.Transient.ServiceHandlerPasswordInfo> _servicehandlerspasswordinfo;

    /// <summary>
    /// Service Handlers along with Passwords
    /// </summary>
    [DataMember(Name = "ServiceHandlersPasswordInfo")]
    public List<JaldeMex.ProcessExpert.Topology.Transient.ServiceHandlerPasswordInfo> ServiceHandlersPasswordInfo 
    { 
      get { return _servicehandlerspasswordinfo; } 
      set
      {
        // Stores the list reference itself, with no copy, so later changes to the caller's list
        // show through this property.
        _servicehandlerspasswordinfo = value;
      }
    }

    /// <summary>
    /// One engine serves all entries. It is interface-typed, so its runtime type must be known to
    /// the serializer.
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
    #endregion DataContract Members
    
    /// <summary>
    /// Overrides the base hook with no work.
    /// </summary>
    public override void Initialize()
    {
    }
  }
}
