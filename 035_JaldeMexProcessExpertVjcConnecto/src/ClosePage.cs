namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;

    using VmEssentials.Commands;
    using Vjc.Tools;

    /// <summary>
    /// Close Page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ClosePage : ToolCommandBase
    {
        /// <summary>
        /// Gets or sets the page identifier.
        /// </summary>
        [DataMember]
        public string? PageIdentifer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last page.
        /// </summary>
        [DataMember]
        public bool IsLastPage { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            // Pages are stored in session properties under "Page" followed by the identifier; the
            // same key must be used to remove them.
            Page page = Connector!.GetSessionProperty<Page>("Page" + PageIdentifer);
            page.Close();
            Connector.RemoveSessionProperty("Page" + PageIdentifer);

            // Only the last page releases the content provider, so callers must flag exactly one
            // closing page as last.
            if (IsLastPage)
            {
                Connector.ContentProvider!.ReleaseContinued(Connector.Identity);
            }

            // No failure result is built here; any error from the lookup or close surfaces as an
            // exception.
            return new ToolCommandResultBase
                       {
                           HasSucceeded = true,
                       };
        }
    }
}
