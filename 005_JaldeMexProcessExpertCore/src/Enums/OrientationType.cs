/*
 * Four sides, numbered in order: Left 0, Right 1, Top 2, Bottom 3, so Left is the default value.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum OrientationType
    {
        [EnumMember]
        Left,

        [EnumMember]
        Right,

        [EnumMember]
        Top,

        [EnumMember]
        Bottom
    }
}
