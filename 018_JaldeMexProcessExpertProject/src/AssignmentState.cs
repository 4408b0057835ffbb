/*
 * Serializable assignment states. The data contract carries the member names, and the explicit
 * numbers matter only where code casts or compares them.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "AssignmentState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum AssignmentState
  {
    [EnumMember]
    Assigned = 0,

    [EnumMember]
    OutOfDate = 2,

    [EnumMember]
    Unassigned = 4,

    [EnumMember]
    Deleted = 8
  }
}
