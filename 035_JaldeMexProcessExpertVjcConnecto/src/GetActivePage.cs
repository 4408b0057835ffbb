/*
 * Finds which page held in the connector's session properties owns the tool's active page window,
 * and returns that page's Name as ActivePageIdentifier, or an empty string when no page matches.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using VmEssentials.Commands;
    using Vjc.Tools;

    /// <summary>
    /// GetActivePage Command Class
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class GetActivePage : ToolCommandBase
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            int activePageWindowHandle = VjcSession.Installed.GetPageActiveWindowHandle();
            Page? activePage = null;
            var allSessionProperties = Connector!.GetAllSessionProperty();
            foreach (var data in allSessionProperties)
            {
                // Session entries that are not Page objects are skipped; the `is Page` test is
                // also false for null values.
                if (data.Value != null && data.Value is Page)
                {
                    Page page = (Page)data.Value;
                    // The handles are compared as strings. The first matching page wins, so a
                    // second page with the same handle is never reached.
                    if (page.WindowHandle.ToString().Equals(activePageWindowHandle.ToString()))
                    {
                        activePage = page;
                        break;
                    }
                }
            }

            string activePageIdentifer = activePage == null ? string.Empty : activePage.Name;

            return new GetActivePageResult
            {
                HasSucceeded = true,
                ActivePageIdentifier = activePageIdentifer
            };
        }
    }
}
