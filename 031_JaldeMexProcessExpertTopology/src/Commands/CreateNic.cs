/*
 * Adds a network interface card to the target station node. Execute first picks a template by
 * hardware family; only then does the base create flow run, which calls Create, and Create reads
 * the template stored in the field.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    public class CreateNic : CreateExBase<NetworkInterfaceCard, StationNode>
    {
        /// <summary>
        /// Set by Execute before base.Execute; Create depends on it being filled.
        /// </summary>
        private Template template;

        private StationNode StationNode
        {
            get { return (StationNode)Target; }
        }

        public override Result Execute()
        {
            Result result = new Result();
            if (CreateEntityHelper.GetTemplates(StationNode, "Hardware Family", "NIC", out this.template))
            {
                // The base Execute is reached only with a template in hand, so Create never runs
                // through this path without one.
                result = base.Execute();
            }

            return result;
        }

        protected override NetworkInterfaceCard Create(StationNode aggregate)
        {
            using (var tranRecord = new TransactionRecord("Create", aggregate.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Service Handler"), "Station Node", isPersistent: false))
            {
                NetworkInterfaceCard createdEntity = NetworkInterfaceCard.Create(this.StationNode, this.template.Identifier, this.template.Version.ToString());
                tranRecord.Complete = true;
                return createdEntity;
            }
        }

        protected override bool CanCreate(StationNode aggregate, out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }
    }
}
