/*
 * Console command in the Vm group that prints the state of one VM and its tool slots. Execute
 * narrows the resource manager's available resources to ToolSlot objects whose VmIdentity equals
 * the single argument. It reports the VM status and started flag through the host agent of the
 * first match, then lists every matching slot's identity and state. GetCompletion offers every VM
 * name known to the Extension.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.ToolSlotManager.Config;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using JaldeMex.ProcessExpert.ToolSlotManager.Constraint;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
    [Export(typeof(Command))]
    public class Status : JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands.Command
    {
        public override string GroupName
        {
            get { return "Vm"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.Logged; }
        }

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // currents[1] contains the name of the VM to retrieve the status
            if (currents == null || currents.Count != 2)
            {
                // Any other token count gets no completion list.
                return null;
            }

            var ext = PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>();

            return new CompletionList(ext.AllVms);
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Display informations about the Vm", new[] {"<Vm> Name of the vm"});
        }

        public override bool Execute(string[] args)
        {
            // Any argument count other than one prints nothing.
            if (args != null && args.Length == 1)
            {
                // The match uses ordinal, case-sensitive string equality on VmIdentity.
                var toolSlots = PlatformServiceHub.Instance.ResourceManager.AvailableResources.OfType<ToolSlot>()
                    .Where(ts => ts.VmIdentity == args[0]).ToList();
                if (!toolSlots.Any())
                {
                    WriteLine("{0} not found", args[0]);
                    return false;
                }
                // VM-level status comes from the first matching slot only; the loop below then
                // lists every matching slot.
                var toolSlot = toolSlots.First();
                var hostAgent = toolSlot.HostAgent;
                var isVmStarted = hostAgent != null && toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex);
                // Without a host agent, the status reads unreachable and the VM is reported as not
                // started.
                var status = hostAgent != null ? toolSlot.HostAgent.GetVmStatus(toolSlot.VmIndex) : "unreachable";
                WriteLine("{0} is {1}", toolSlot.VmIdentity, status);
                WriteLine("{0} is {1}started", toolSlot.VmIdentity, isVmStarted? string.Empty : "not ");

                foreach (var ts2 in toolSlots)
                {
                    WriteLine("{0} is {1}", ts2.Identity, ts2.State);
                }
            }

            return false;
        }
    }
}
