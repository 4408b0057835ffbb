/*
 * Defines a user command, placed in a queries namespace, that carries an engine, a
 * safety-container status flag and a deployable equipment item. The three members are independent,
 * and each setter stores its value as given, so the flag defaults to false and the two
 * interface-typed members to null.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.Topology.Source.Queries
{
  /// <summary>
  ///   Class to manage Get Engine Protection Status Query
  /// </summary>
  [DataContract(Name = "GetEngineProtectionStatus", Namespace = "JaldeMex.ProcessExpert.Topology.Source.Queries")]
  public partial class GetEngineProtectionStatus : UserCommand
  {

    #region DataContract Members
    
    /// <summary>
    /// Interface-typed, like Deployable below, so each runtime object must be of a type the
    /// serializer knows, or writing the command fails.
    /// </summary>
    private IEngine _engine;

    /// <summary>
    /// Engine in Pe project
    /// </summary>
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
    /// Indicates Safety Container/Signature Status
    /// </summary>
    private bool _issafetycontainerstatus;
    
    /// <summary>
    /// Indicates Safety Container/Signature Status
    /// </summary>
    [DataMember(Name = "IsSafetyContainerStatus")]
    public bool IsSafetyContainerStatus 
    { 
      get { return _issafetycontainerstatus; } 
      set
      {
        // False when not set and when the element is absent on receipt.
        _issafetycontainerstatus = value;
      }
    }

    /// <summary>
    /// Deployable Equipment
    /// </summary>
    private IDeployable _deployable;

    /// <summary>
    /// Deployable Equipment
    /// </summary>
    [DataMember(Name = "Deployable")]
    public IDeployable Deployable 
    { 
      // Not checked against Engine; any deployable, or null, is accepted.
      get { return _deployable; }
      set
      {
        _deployable = value;
      }
    }
    #endregion
        
    /// <summary>
    /// Overrides the base hook with no work.
    /// </summary>
    public override void Initialize()
    {
    }
  }
}
