/*
 * Levels of the physical hierarchy, numbered from None, 0, through Site, Area, ProcessCell and
 * Unit to EquipmentModule, 5.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum PhysicalModelLevel
    {
        [EnumMember]
        None,

        [EnumMember]
        Site ,

        [EnumMember]
        Area ,

        [EnumMember]
        ProcessCell ,

        [EnumMember]
        Unit ,

        [EnumMember]
        EquipmentModule ,

        // Other names the parts give the same levels.
        Default = None,
        /// <summary>
        /// Default, Folder and Instance all equal None, so once stored they can't be told apart
        /// from it.
        /// </summary>
        Folder = None,
        Instance = None,
        SWSite = Site,
        SWArea = Area,
        SWUnit = Unit
    }
}
