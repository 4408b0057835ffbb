/*
 * Creates a station node in the target folder together with its first network interface card.
 * Execute selects a NIC template before the base create flow runs; Create then builds the station,
 * announces it, adds a card from that template and sets the card's IPAddress parameter, all inside
 * one non-persistent transaction record.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateStationNode : CreateExBase<NodeEntity, TopologyFolder>
    {
        /// <summary>
        /// Filled by Execute and read by Create for the card's template identifier and version.
        /// </summary>
        private Template template;

        public override Result Execute()
        {
            Result result;
            // Unlike CreateNic, a false return here does not yield a quiet empty result but aborts
            // the operation.
            if (CreateEntityHelper.GetTemplates((NodeEntity)Target, "Hardware Family", "NIC", out this.template))
            {
                result = base.Execute();
            }
            else
            {
                //When user cancels the operation.
                throw new AbortOperationException("Create Station Node cancelled");
            }

            return result;
        }

        protected override NodeEntity Create(TopologyFolder aggregate)
        {
            using (var tranRecord = new TransactionRecord("Create", aggregate.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Station Node"), "Station Node", isPersistent: false))
            {
                StationNode createdStation = StationNode.Create();
                NotificationHelper.SendNotification("Create", aggregate.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", createdStation.Identifier), "Station Node", false);
                // The card is created under the new station, and its IPAddress instance parameter
                // gets a fixed dotted value built from four literal numbers.
                createdStation.Create((StationNode parentStationNode) => NetworkInterfaceCard.Create(parentStationNode, this.template.Identifier, this.template.Version.Format()))
                              .ConfigureInstanceParameter("IPAddress", string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", 127, 0, 0, 1));
                // Complete is set only after the station, the notification and the card have all
                // been created.
                tranRecord.Complete = true;
                return createdStation;
            }
        }

        protected override bool CanCreate(TopologyFolder aggregate, out string cannotReason)
        {
            cannotReason = string.Empty;

            return true;
        }
    }
}
