/*
 * Generation states whose nonzero values 2, 4, 8 and 16 each occupy a separate bit, while
 * NonGenerated is 0.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "GenerationState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum GenerationState
  {
    [EnumMember]
    NonGenerated = 0,

    [EnumMember]
    Generated = 2,

    [EnumMember]
    Moved = 4,

    [EnumMember]
    Inconsistent = 8,

    [EnumMember]
    Unlinked = 16
  }
}
