/*
 * A static-target command carrying a parent Container object and a list of instance keys, both as
 * serialized data members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
  [DataContract(Name = "AssignInstanceAndGenerate", Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
  public class AssignInstanceAndGenerate : StaticTargetCommand
  {
    /// <summary>
    /// Holds a whole Container rather than a key, so the Container object itself is serialized with
    /// this command, unlike the key-only commands beside it.
    /// </summary>
    private Container _parentcontainer;
    [DataMember(Name = "ParentContainer")]
    public Container ParentContainer
    {
      get
      {
        return _parentcontainer;
      }
      set
      {
        _parentcontainer = value;
      }
    }


    /// <summary>
    /// Instance keys as longs. The list is null until set, and nothing here filters duplicates or
    /// checks that it is non-empty.
    /// </summary>
    private List<long> _instanceskeylist;
    [DataMember(Name = "InstancesKeyList")]
    public List<long> InstancesKeyList
    {
      get
      {
        return _instanceskeylist;
      }
      set
      {
        _instanceskeylist = value;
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
