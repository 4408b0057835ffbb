using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines rule types
    /// </summary>
    [DataContract(Name = "RuleType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum RuleType
    {
        /// <summary>
        /// The optional
        /// </summary>
        [EnumMember]
        Optional,
        
        /// <summary>
        /// The required
        /// </summary>
        [EnumMember]
        Required,
        
        /// <summary>
        /// The prohibited 
        /// </summary>
        [EnumMember]
        Prohibited 
    }
}
