/*
 * Marks a container as New or Existing, with implicit values 0 and 1.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "ContainerState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ContainerState
  {
    [EnumMember]
    New,

    [EnumMember]
    Existing
  }
}
