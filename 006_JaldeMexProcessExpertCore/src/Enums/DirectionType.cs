using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines direction types
    /// </summary>
    [DataContract(Name = "DirectionType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    [Flags]
    public enum DirectionType
    {
        /// <summary>
        /// The none
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// The input
        /// </summary>
        [EnumMember]
        Input = 1,

        /// <summary>
        /// The output
        /// </summary>
        [EnumMember]
        Output = 2,

        /// <summary>
        /// The in out
        /// </summary>
        [EnumMember]
        InOut = 3
    }
}
