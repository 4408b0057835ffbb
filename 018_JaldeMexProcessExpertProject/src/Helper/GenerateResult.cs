/*
 * Generate outcomes numbered 0 to 3, with Successful as the zero default.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Helper
{
  public enum GenerateResult
  {
    [EnumMember]
    Successful = 0,
    [EnumMember]
    Failed = 1,
    [EnumMember]
    UpToDate = 2,
    [EnumMember]
    Skipped = 3

  }
}
