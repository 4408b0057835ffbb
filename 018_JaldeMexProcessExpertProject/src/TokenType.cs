/*
 * Token kinds numbered 0 to 5, with Unknown as 0, so an unset field, or a value cast from 0, reads
 * as Unknown.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  [DataContract(Name = "TokenType", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum TokenType
  {
    [EnumMember]
    Unknown = 0,

    [EnumMember]
    FreeText = 1,

    [EnumMember]
    AliasHierarchy = 2,

    [EnumMember]
    FolderHierarchy = 3,

    [EnumMember]
    Templateid = 4,

    [EnumMember]
    Instanceid = 5
  }
}
