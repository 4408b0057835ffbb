/*
 * Reads the genie currently selected on the page held in the connector's "Page" session property
 * and reports its instance details. Execute pulls four metadata values from that selection, packs
 * them with the genie's properties into an InstanceInfo, and returns it in a SelectionInfo
 * together with the selection's display rectangle and animation number.
 */
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Command object to Interrogate the current selected genie in Editor
    /// </summary>
    public class InterrogateSelection : ToolCommandBase
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Result of command execution.</returns>
        protected override ToolCommandResultBase Execute()
        {
            var page = this.Connector.GetSessionProperty<Page>("Page");
            var po = page.Selection;
            // Unlike the page scan in CollectGenieInfo, an empty or missing instance id does not
            // stop the result from being built here.
            string instance;
            po.TryGetMetadata("_PSX_InstID_", out instance);
            string template;
            po.TryGetMetadata("_PSX_Template_", out template);
            string equipmentId, typeReference;
            po.TryGetMetadata("_PSX_GenieRef_", out typeReference);
            po.TryGetMetadata("_PSX_Equipment_", out equipmentId);
            var info = new InstanceInfo()
            {
                TypeReference = typeReference,
                Reference = new InstanceReference(instance, template, equipmentId)
            };

            // AddProperties stores this dictionary reference as it is.
            info.AddProperties(po.GetGenieProperties());
            return new SelectionInfo()
            {
                HasSucceeded = true,
                Instance = info,
                Rectangle = po.Area.ToDisplayAreaRect(),
                AnimationNumber = po.AnimationNumber
            };
        }
    }
}
