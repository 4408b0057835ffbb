/*
 * Read, Write or None. Read is 0, so an unset value reads as Read, not None.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "VariableUsage", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum VariableUsage
  {
    [EnumMember]
    Read = 0,

    [EnumMember]
    Write = 1,

    [EnumMember]
    None = 2
  }
}
