/*
 * Creates physical connections for an Ethernet root after asking the client which devices to
 * connect. Execute locks the target, the distinct parent equipment of its communication resources,
 * and every logical Ethernet network, then builds the candidate device list, sends it as a
 * feedback request and, on a confirmed reply, hands the chosen items back to the target.
 * CanExecute delegates the check to the target and records its reason.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreatePhysicalConnection : StaticTargetCommand
    {
        public override Result Execute()
        {
            IEthernetRoot target = (IEthernetRoot)Target;

            string actionName = string.Format(CultureInfo.InvariantCulture, "creating {0}", "physical connection(s)");
            ((Entity)target).LockForModification(target.Identifier, actionName, isMultipleLock: true);

            EthernetBaseEntity baseEntity = target as EthernetBaseEntity;
            if (baseEntity != null)
            {
                var parents = baseEntity.CommunicationResources.Select((resource) => resource.Parent);
                // Distinct avoids locking the same parent twice when several resources share it.
                foreach (Equipment parent in parents.Distinct())
                {
                    parent.LockForModification(parent.Identifier, actionName, isMultipleLock: true);
                }
            }

            var ethernetNetworks = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>();
            foreach (LogicalEthernetNetwork ethernetNetwork in ethernetNetworks)
            {
                try
                {
                    // Network locks are best effort, unlike the target and parent locks above.
                    ethernetNetwork.LockForModification(ethernetNetwork.Identifier, actionName, isMultipleLock: true);
                }
                catch (ConcurrentUsageException)
                {
                    // Do nothing and continue with other networks
                }
            }

            IList<EthernetDeviceInfo> selectedNetworksList = target.GetEthernetDevicesForPhysicalConnection();
            var ethdeviceReq = new NetworkSelectionFeedback(target, selectedNetworksList) { Identifier = target.Identifier };
            var ethdeviceReply = (NetworkSelectionReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(ethdeviceReq);
            // An unconfirmed reply creates nothing, yet the command still returns success.
            if (ethdeviceReply.Confirmed)
            {
                var selectedItems = ethdeviceReply.SelectedItems;
                target.CreatePhysicalConnectionsBasedOnFeedback(selectedItems);
            }

            return new Result() { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            // Using as rather than a cast lets a target of another type disable the command
            // instead of throwing.
            IEthernetRoot target = Target as IEthernetRoot;
            if (target == null)
            {
                return false;
            }

            string cannotReason;

            if (!target.CanCreatePhysicalConnection(out cannotReason))
            {
                ReasonIfDisabled = cannotReason;
                return false;
            }

            return true;
        }

        public override void Initialize()
        {
        }
    }
}
