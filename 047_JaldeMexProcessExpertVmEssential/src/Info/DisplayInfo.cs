using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Provides an abstraction for all possible methods of displaying VM
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    [KnownType(typeof(WrapInfo))]
    [KnownType(typeof(EmbedInfo))]
    public abstract class DisplayInfo
    {
        /// <summary>
        /// Gets or sets the minimum width for the display.
        /// </summary>
        [DataMember]
        public int MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the minimum height for the display.
        /// </summary>
        [DataMember]
        public int MinHeight { get; set; }

        /// <summary>
        /// Undertakes any applicable adjustments to the information dependent on [vmInfo]
        /// </summary>
        /// <param name="vmInfo">The vm the information references.</param>
        /// <returns>The post-processed DisplayInfo.</returns>
        public abstract DisplayInfo PostProcess(VmInfo vmInfo);
    }
}
