using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines interface types
    /// </summary>
    [DataContract(Name = "InterfaceType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum InterfaceType
    {
        /// <summary>
        /// The application
        /// </summary>
        [EnumMember]
        Application,
        
        /// <summary>
        /// The communication
        /// </summary>
        [EnumMember]
        Communication,
        
        /// <summary>
        /// The physical
        /// </summary>
        [EnumMember]
        Physical,
        
        /// <summary>
        /// The mapping
        /// </summary>
        [EnumMember]
        Mapping
    }
}
