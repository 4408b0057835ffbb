using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines validity status types
    /// </summary>
    [DataContract(Name = "ValidityStatusType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum ValidityStatusType
    {
        /// <summary>
        /// The default
        /// </summary>
        [EnumMember]
        Default,
        
        /// <summary>
        /// The error
        /// </summary>
        [EnumMember]
        Error,
        
        /// <summary>
        /// The warning
        /// </summary>
        [EnumMember]
        Warning
    }
}
