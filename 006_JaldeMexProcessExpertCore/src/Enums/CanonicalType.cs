using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines canonical types
    /// </summary>
    [DataContract(Name = "CanonicalType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum CanonicalType
    {
        /// <summary>
        /// The string.
        /// </summary>
        [EnumMember]
        String,

        /// <summary>
        /// The boolean.
        /// </summary>
        [EnumMember]
        Boolean,

        /// <summary>
        /// The float.
        /// </summary>
        [EnumMember]
        Float,

        /// <summary>
        /// The integer.
        /// </summary>
        [EnumMember]
        Integer,

        /// <summary>
        /// The double.
        /// </summary>
        [EnumMember]
        Double,

        /// <summary>
        /// The DateTime.
        /// </summary>
        [EnumMember]
        DateTime,

        /// <summary>
        /// The Date.
        /// </summary>
        [EnumMember]
        Date,

        /// <summary>
        /// The time.
        /// </summary>
        [EnumMember]
        Time,

        /// <summary>
        /// The duration.
        /// </summary>
        [EnumMember]
        Duration,

        /// <summary>
        /// The variant.
        /// </summary>
        [EnumMember]
        Variant,

        /// <summary>
        /// The short.
        /// </summary>
        [EnumMember]
        Short,

        /// <summary>
        /// The byte.
        /// </summary>
        [EnumMember]
        Byte,

        /// <summary>
        /// The decimal.
        /// </summary>
        [EnumMember]
        Decimal,

        /// <summary>
        /// The unsigned long.
        /// </summary>
        [EnumMember]
        UnsignedLong,

        /// <summary>
        /// The unsigned int.
        /// </summary>
        [EnumMember]
        UnsignedInt,

        /// <summary>
        /// The unsigned short.
        /// </summary>
        [EnumMember]
        UnsignedShort,

        /// <summary>
        /// The unsigned byte.
        /// </summary>
        [EnumMember]
        UnsignedByte,

        /// <summary>
        /// The long.
        /// </summary>
        [EnumMember]
        Long,

        /// <summary>
        /// The enum.
        /// </summary>
        [EnumMember]
        Enum,

        /// <summary>
        /// The undefined.
        /// </summary>
        [EnumMember]
        Undefined
    }
}
