/*
 * A static-target command naming a source container and a target container by long key, with both
 * values serialized as data members.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
  [DataContract(Name = "AutoGenerateForMovedFacets", Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
  public class AutoGenerateForMovedFacets : StaticTargetCommand
  {
    /// <summary>
    /// Zero until set. Nothing here requires the target to differ from SourceContainer.
    /// </summary>
    private long _targetcontainer;
    [DataMember(Name = "TargetContainer")]
    public long TargetContainer
    {
      get
      {
        return _targetcontainer;
      }
      set
      {
        _targetcontainer = value;
      }
    }

    /// <summary>
    /// Declared after TargetContainer, but with no Order given the data contract orders members
    /// alphabetically, so SourceContainer is written first.
    /// </summary>
    private long _sourcecontainer;
    [DataMember(Name = "SourceContainer")]
    public long SourceContainer
    {
      get
      {
        return _sourcecontainer;
      }
      set
      {
        _sourcecontainer = value;
      }
    }

    public override Result Execute()
    {
        throw new NotImplementedException("Not implemented");
    }

    public override bool CanExecute()
    {
        throw new NotImplementedException("Not implemented");
    }

    public override void Initialize()
    {
    }
  }
}
