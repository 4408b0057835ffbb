/*
 * Console command in the Vm group that stops the VM named by its single argument. Execute resolves
 * the tool slot through Extension.GetAssociatedVm, asks that slot's host agent to stop the VM at
 * its VmIndex, and on failure reports the VM as failed to the Extension. GetCompletion offers the
 * Extension's VM names.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
    [Export(typeof(Command))]
    public class Stop : JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands.Command
    {
        public override string GroupName
        {
            get { return "Vm"; }
        }

        public override JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands.Prerequisite Condition
        {
            get { return Prerequisite.Logged; }
        }

        public override JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands.ICompletion GetCompletion(System.Collections.Generic.IList<string> currents)
        {
            // currents[1] contains the name of the VM
            if (currents == null || currents.Count != 2)
            {
                return null;
            }

            var ext = PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>();

            return new CompletionList(ext.AllVms);
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Stop the vm", new[] { "<Vm> Name of the vm" });
        }

        public override bool Execute(string[] args)
        {
            if (args != null && args.Length == 1)
            {
                // Looked up through the Extension by name, rather than by filtering available
                // resources as Status does.
                ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>()
                        .GetAssociatedVm(args[0]);
                if (toolSlot == null)
                {
                    WriteLine("{0} not found", args[0]);
                    return false;
                }

				// A missing host agent short-circuits to false, so it is treated the same as a
				// failed stop.
				var result = toolSlot.HostAgent != null && toolSlot.HostAgent.StopVm(toolSlot.VmIndex);
				if (!result)
				{
					// Reported under the slot's VmIdentity rather than the typed argument.
					PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>().VmFailed(toolSlot.VmIdentity);
				}
				return result;
            }

            // A wrong argument count returns false without any message.
            return false;
        }
    }
}
