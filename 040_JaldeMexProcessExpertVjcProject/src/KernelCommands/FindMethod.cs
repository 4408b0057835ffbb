using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    /// <summary>
    /// Enumeration of 
    /// item named FindMethod
    /// </summary>
    public enum FindMethod
    {
        /// <summary>
        /// item number None
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// item number GeneratedName
        /// </summary>
        [EnumMember]
        GeneratedName = 1,
        /// <summary>
        /// item number InstanceName
        /// </summary>
        [EnumMember]
        InstanceName = 2,
        /// <summary>
        /// item number InstanceFacetName
        /// </summary>
        [EnumMember]
        InstanceFacetName = 3,
        /// <summary>
        /// item number AnimationNumber
        /// </summary>
        [EnumMember]
        AnimationNumber = 4,
    }
}
