using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines physical model levels
    /// </summary>
    [DataContract(Name = "PhysicalModelLevel", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum PhysicalModelLevel
    {
        /// <summary>
        /// The none
        /// </summary>
        [EnumMember]
        None,
        
        /// <summary>
        /// The site level
        /// </summary>
        [EnumMember]
        Site,
        
        /// <summary>
        /// The area level
        /// </summary>
        [EnumMember]
        Area,
        
        /// <summary>
        /// The process cell level
        /// </summary>
        [EnumMember]
        ProcessCell,
        
        /// <summary>
        /// The unit level
        /// </summary>
        [EnumMember]
        Unit,
        
        /// <summary>
        /// The equipment module level
        /// </summary>
        [EnumMember]
        EquipmentModule
    }
}
