using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Enumeration of types of IoDevice
    /// </summary>
    public enum IoDeviceEnum
    {
        /// <summary>
        /// IoDevice type IoDevice
        /// </summary>
        [EnumMember]
        IoDevice = 0,
        /// <summary>
        /// IoDevice type CicodeIoDevice
        /// </summary>
        [EnumMember]
        CicodeIoDevice = 1,
        /// <summary>
        /// IoDevice type DiskIoDevice
        /// </summary>
        [EnumMember]
        DiskIoDevice = 2,
    }
}
