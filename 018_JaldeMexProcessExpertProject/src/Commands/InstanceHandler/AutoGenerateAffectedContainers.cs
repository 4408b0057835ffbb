/*
 * A static-target command carrying the keys of affected containers together with a flag about
 * invalid instances; both are serialized data members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
  [DataContract(Name = "AutoGenerateAffectedContainers", Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
  public class AutoGenerateAffectedContainers : StaticTargetCommand
  {
    /// <summary>
    /// Container keys only, not Container objects. The list is null until assigned and may hold
    /// duplicates, since nothing here checks them.
    /// </summary>
    private List<long> _affectedcontainers;
    [DataMember(Name = "AffectedContainers")]
    public List<long> AffectedContainers
    {
      get
      {
        return _affectedcontainers;
      }
      set
      {
        _affectedcontainers = value;
      }
    }

    /// <summary>
    /// Defaults to false and is stored independently; it is not derived from AffectedContainers, so
    /// whoever builds the command must set it.
    /// </summary>
    private bool _hasinvalidinstances;

    [DataMember(Name = "HasInvalidInstances")]
    public bool HasInvalidInstances
    {
      get
      {
        return _hasinvalidinstances;
      }
      set
      {
        _hasinvalidinstances = value;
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
