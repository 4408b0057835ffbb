using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines role of an IO 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum RoleType
    {
        /// <summary>
        /// Role A
        /// </summary>
        [EnumMember]
        A,

        /// <summary>
        /// Role B
        /// </summary>
        [EnumMember]
        B,
    }
}
