namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;

    using VmEssentials.Commands;

    using Vjc.Tools;

    /// <summary>
    /// Command class that checks whether a page has been modified.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CheckPageModified : ToolCommandBase
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember]
        public string? Identifier { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            // The page must already be open under "Page" plus the identifier; a missing identifier
            // gives the key "Page".
            Page page = Connector!.GetSessionProperty<Page>("Page" + Identifier!);
            return new ModifiedResult
            {
                HasSucceeded = true,
                Modified = page.IsModified()
            };
        }
    }
}
