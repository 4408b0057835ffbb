using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project.Interfaces
{
    /// <summary>
    /// None is last here, so it is 2, not 0, and a default value of this enum is NameIdRule.
    /// </summary>
    public enum ExplicitRuleType
    {
        /// <summary>
        /// EquipmentID building rule with Name and Id
        /// </summary>
        [EnumMember]
        NameIdRule,
        /// <summary>
        /// EquipmentID building rule with Name and Path
        /// </summary>
        [EnumMember]
        NamePathRule,
        /// <summary>
        /// No rule selected
        /// </summary>
        [EnumMember]
        None,
    }

    /// <summary>
    /// None is last here, so it is 2, and a default value of this enum is FolderPathRule.
    /// </summary>
    public enum ImplicitRuleType
    {
        /// <summary>
        /// EquipmentID building rule with Folder Path
        /// </summary>
        [EnumMember]
        FolderPathRule,
        /// <summary>
        /// EquipmentID building rule with Instance Name
        /// </summary>
        [EnumMember]
        InstanceNameRule,
        /// <summary>
        /// No rule selected
        /// </summary>
        [EnumMember]
        None,
    }
}
