/*
 * A serializable command carrying a project key and a container key as data members, so both
 * values travel with the command under the Assign contract name and namespace.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "Assign", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class Assign : StaticTargetCommandWithArgs
  {
    /// <summary>
    /// Zero until set. A deserialized command whose data lacks ProjectKey also keeps 0, because the
    /// serializer leaves missing members at their default.
    /// </summary>
    private long _projectkey;
    [DataMember(Name = "ProjectKey")]
    public long ProjectKey
    {
      get
      {
        return _projectkey;
      }
      set
      {
        _projectkey = value;
      }
    }
    private long _containerkey;
    [DataMember(Name = "ContainerKey")]
    public long ContainerKey
    {
      get
      {
        return _containerkey;
      }
      set
      {
        _containerkey = value;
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
