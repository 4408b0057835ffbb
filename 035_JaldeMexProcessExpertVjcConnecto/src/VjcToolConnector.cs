using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.ToolSlotManager.Constraint;
using JaldeMex.ProcessExpert.VmEssentials.Connector;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// The server's way to the supervision tool's slots: the tool slots of the server's resources whose
    /// tool is the one <see cref="ToolConnector"/> connects.
    /// </summary>
    public static class VjcToolConnector
    {
        private const string ClientScope = "Client";

        private const string ServerScope = "Server";

        private static string ToolId
        {
            get { return typeof(ToolConnector).GetCustomAttribute<ToolConnectorAttribute>().ToolId; }
        }

        /// <summary>Every tool slot of the supervision tool.</summary>
        public static IEnumerable<ToolSlot> GetAllScadaToolSlots()
        {
            return PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>()
                .Where(slot => slot.ToolInfo != null && slot.ToolInfo.ToolId == ToolId)
                .ToList();
        }

        /// <summary>The supervision tool slot in use, or null when none is.</summary>
        public static ToolSlot GetExisting(bool isPageSave = false, bool check = false)
        {
            return GetAllScadaToolSlots().FirstOrDefault(slot => slot.State == ResourceState.InUse);
        }

        /// <summary>The slot in use for a client, else a new slot taken for one.</summary>
        public static ToolSlot GetWithClientScope(bool isPageSave = false, bool check = false)
        {
            var slot = GetAllScadaToolSlots().FirstOrDefault(s => s.State == ResourceState.InUse && s.LastCallerScope == ClientScope)
                ?? TryGetNewSlot(isPageSave, check);
            slot.LastCallerScope = ClientScope;
            return slot;
        }

        /// <summary>Takes a free supervision tool slot (one with a user interface when a page is saved).</summary>
        public static ToolSlot TryGetNewSlot(bool isPageSave = false, bool check = false, bool stopParticipant = false)
        {
            var slot = GetAllScadaToolSlots().FirstOrDefault(s => s.State == ResourceState.Free);
            if (slot == null)
            {
                throw new InvalidOperationException("No supervision participant is free.");
            }

            slot.Use(new List<IConstraint> { new ToolIdentity(ToolId), new UiConstraint(isPageSave) });
            slot.LastCallerScope = ServerScope;
            return slot;
        }
    }
}
