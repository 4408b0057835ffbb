namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using VmEssentials.Commands;

    /// <summary>
    /// Command Result class for GetActivePage request.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class GetActivePageResult : ToolCommandResultBase
    {
        /// <summary>
        /// Gets or sets the identifier for Active Page.
        /// </summary>
        /// <value>
        /// The active page identifier.
        /// </value>
        [DataMember]
        public string ActivePageIdentifier { get; set; }
    }
}
