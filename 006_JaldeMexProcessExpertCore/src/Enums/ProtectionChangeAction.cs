/*
 * Three actions, numbered 0, 1 and 2 in declaration order, so NoAction is the default value.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    public enum ProtectionChangeAction
    {
        [EnumMember]
        NoAction,
        [EnumMember]
        EnableAction,
        [EnumMember]
        DisableAction
    }
}
