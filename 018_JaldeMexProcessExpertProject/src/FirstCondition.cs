/*
 * Mirrors SecondCondition value for value, testing previous tokens where that enum tests next
 * ones, with Unknown as the zero default.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "FirstCondition", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum FirstCondition
  {
    [EnumMember]
    Unknown = 0,

    [EnumMember]
    RemoveIfPreviousTokenEmpty = 1,

    [EnumMember]
    RemoveIfPreviousTokenNotEmpty = 2,

    [EnumMember]
    RemoveIfPreviousAllTokenEmpty = 3,

    [EnumMember]
    RemoveIfPreviousAllTokenNotEmpty = 4
  }
}
