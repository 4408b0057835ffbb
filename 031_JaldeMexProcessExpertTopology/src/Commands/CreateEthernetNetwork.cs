/*
 * Creates a logical Ethernet network inside the target topology folder from a template chosen by
 * network type. When a template is obtained, creation, notification and completion run inside one
 * non-persistent transaction record; otherwise the command reports failure without creating
 * anything.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateEthernetNetwork : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            Template selectedLogicalNetworkTemplate;
            ResultObject<NodeEntity> result = new ResultObject<NodeEntity>();
            TopologyFolder parentFolder = (TopologyFolder)Target;
            // The template comes out of GetTemplates; a false return skips creation and ends with
            // IsSuccess false.
            if (CreateEntityHelper.GetTemplates(parentFolder, "Network Type", "Ethernet", out selectedLogicalNetworkTemplate))
            {
                using (var tranRecord = new TransactionRecord("Create", parentFolder.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Ethernet Network"), "Ethernet Network", isPersistent: false))
                {
                    result.Result = parentFolder.Create((TopologyFolder f) => LogicalEthernetNetwork.Create(selectedLogicalNetworkTemplate));
                    result.IsSuccess = true;
                    // The notification text names the new entity and the identifier and version of
                    // the template it was built from.
                    NotificationHelper.SendNotification("Create", parentFolder.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is created", result.Result.Identifier, selectedLogicalNetworkTemplate.Identifier, selectedLogicalNetworkTemplate.Version), "Ethernet Network", false);
                    // Complete is set last, so an exception from creation or notification leaves
                    // the record disposed without it.
                    tranRecord.Complete = true;
                }
            }
            else
            {
                result.IsSuccess = false;
            }

            return result;
        }

        public override void Initialize()
        {
            DisplayName = "Create Ethernet Network";
            // CanExecute always returns true, so the command is always enabled.
            IsEnabled = CanExecute();
        }
    }
}
