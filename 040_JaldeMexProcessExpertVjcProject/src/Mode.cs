using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Type enum for Mode
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Mode type None
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Mode type Primary
        /// </summary>
        [EnumMember]
        Primary = 1,
        /// <summary>
        /// Mode type Standby
        /// </summary>
        [EnumMember]
        Standby = 2,
        /// <summary>
        /// Mode type StandbyWrite
        /// </summary>
        [EnumMember]
        StandbyWrite = 3,
    }
}
