/*
 * Three validity results. Valid is 0, so a default-initialized value reads as Valid.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "Validity", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum Validity
  {
    [EnumMember]
    Valid = 0,

    [EnumMember]
    Invalid = 1,

    [EnumMember]
    PartialValid = 2
  }
}
