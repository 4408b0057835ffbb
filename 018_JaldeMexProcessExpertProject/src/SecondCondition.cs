/*
 * Numbered in step with FirstCondition, testing next tokens where that enum tests previous ones;
 * Unknown is 0.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "SecondCondition", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum SecondCondition
  {
    [EnumMember]
    Unknown = 0,

    [EnumMember]
    RemoveIfNextTokenEmpty = 1,

    [EnumMember]
    RemoveIfNextTokenNotEmpty = 2,

    [EnumMember]
    RemoveIfNextAllTokenEmpty = 3,

    [EnumMember]
    RemoveIfNextAllTokenNotEmpty = 4
  }
}
