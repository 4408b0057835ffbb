/*
 * Project progress states numbered 0 to 100 in steps of 25, the same spacing as
 * ContainerProgressState, so cast values sort in declaration order.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "ProjectProgressState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ProjectProgressState
  {
    [EnumMember]
    PendingAssignment = 0,
    [EnumMember]
    ContainerNotGenerated = 25,
    [EnumMember]
    AllContainersGeneratedWithNoExecutables = 50,
    [EnumMember]
    ExecutableNotBuilt = 75,
    [EnumMember]
    ExecutableBuilt = 100
  }
}
