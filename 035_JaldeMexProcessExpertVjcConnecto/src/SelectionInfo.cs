namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using VmEssentials.Commands;

    /// <summary>
    /// Information about the current selection.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class SelectionInfo : ToolCommandResultBase
    {
        /// <summary>
        /// Gets or sets Instance
        /// </summary>
        [DataMember]
        public InstanceInfo? Instance { get; set; }

        /// <summary>
        /// Gets or sets Rectangle
        /// </summary>
        [DataMember]
        public System.Windows.Rect Rectangle { get; set; }

        /// <summary>
        /// Gets or sets the AnimationNumber of the Selection
        /// </summary>
        [DataMember]
        public short AnimationNumber { get; set; }
    }
}
