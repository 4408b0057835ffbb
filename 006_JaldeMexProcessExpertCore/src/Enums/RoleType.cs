using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines role types
    /// </summary>
    [DataContract(Name = "RoleType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum RoleType
    {
        /// <summary>
        /// The A role
        /// </summary>
        [EnumMember]
        A,
        
        /// <summary>
        /// The B role
        /// </summary>
        [EnumMember]
        B
    }
}
