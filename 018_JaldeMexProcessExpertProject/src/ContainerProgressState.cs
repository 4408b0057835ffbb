/*
 * Container progress states numbered 0, 25, 50, 75 and 100, so comparing the cast values follows
 * the order in which they are declared.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "ContainerProgressState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ContainerProgressState
  {
    [EnumMember]
    NoAssignment = 0,
    [EnumMember]
    AtleastOneNotGenerated = 25,
    [EnumMember]
    AtleastOneOutOfDate = 50,
    [EnumMember]
    GeneratedWithError = 75,
    [EnumMember]
    AllGenerated = 100
  }
}
