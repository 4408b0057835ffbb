/*
 * Serializable expression edit states None, Modify, Create and Delete, numbered 0 to 3 in
 * sequence; the region only groups them.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "ExpressionState", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ExpressionState
  {

    #region States

    [EnumMember]
    None = 0,

    [EnumMember]
    Modify = 1,

    [EnumMember]
    Create = 2,

    [EnumMember]
    Delete = 3

    #endregion
  }
}
