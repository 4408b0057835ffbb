/*
 * Defines the protection levels Protected (0), ReadOnly (1) and Unprotected (2). None is an alias
 * of Unprotected, so the default value 0 means Protected.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "ProtectionType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum ProtectionType
    {
        [EnumMember]
        Protected, 
        [EnumMember]
        ReadOnly, 
        [EnumMember]
        Unprotected,
        None = Unprotected
    }
}
