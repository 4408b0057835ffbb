using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// No explicit values are given, so the members number 0, 1 and 2 in order, and reordering them
    /// changes stored numbers.
    /// </summary>
    public enum EquipmentGenerationType
    {
        /// <summary>
        /// Automatic EquipmentId
        /// </summary>
        [EnumMember]
        Implicit,
        /// <summary>
        /// Manual EquipmentId
        /// </summary>
        [EnumMember]
        Explicit,
        /// <summary>
        /// Hybrid
        /// </summary>
        [EnumMember]
        Hybrid,
    }
}
