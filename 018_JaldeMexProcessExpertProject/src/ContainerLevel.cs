/*
 * Two serializable levels, Project and Container, with implicit values 0 and 1.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "ContainerLevel", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ContainerLevel
  {
    [EnumMember]
    Project,

    [EnumMember]
    Container
  }
}
