using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines orientation types
    /// </summary>
    [DataContract(Name = "OrientationType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum OrientationType
    {
        /// <summary>
        /// The left
        /// </summary>
        [EnumMember]
        Left,

        /// <summary>
        /// The right
        /// </summary>
        [EnumMember]
        Right,
        
        /// <summary>
        /// The top
        /// </summary>
        [EnumMember]
        Top,
        
        /// <summary>
        /// The bottom
        /// </summary>
        [EnumMember]
        Bottom
    }
}
