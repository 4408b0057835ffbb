using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// The following values are used to represent the configuration states of the executable.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public enum ExecutableProgressState
    {
        /// <summary>
        /// This value is set once the executable is created.
        /// </summary>
        [EnumMember]
        Created = 0,

        /// <summary>
        /// This value is set once the service mapping is done.
        /// </summary>
        [EnumMember]
        ServiceMapped = 25,

        /// <summary>
        /// This value is set once the hardware or communication mapping is done.
        /// </summary>
        [EnumMember]
        HardwareOrCommunicationMapped = 50,

        /// <summary>
        /// This value is set when the build is out of date.
        /// </summary>
        [EnumMember]
        OutOfDate = 75,

        /// <summary>
        /// This value is set once the build is successful.
        /// </summary>
        [EnumMember]
        Built = 100
    }
}
