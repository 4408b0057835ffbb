/*
 * Releases one tool slot by identity through the resource manager. Completion lists the identities
 * of the available ToolSlots for the first argument.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;

    [Export(typeof(Command))]
    public class ReleaseToolSlot : Command
    {
        public override string GroupName => "ToolAgent";

        public override Prerequisite Condition => Prerequisite.OnlyServiceHost;

        public override ICompletion GetCompletion(IList<string> currents)
        {
            if (currents != null && currents.Count == 2)
            {
                return new CompletionList(PlatformServiceHub.Instance.ResourceManager
                    .AvailableResources.OfType<ToolSlot>()
                    .Select(ts => ts.Identity).ToList());
            }

            return null;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Release a tool slot (only use it in case of failure of tool slot management",
                new List<string> { "<ToolSlot> Name of the ToolSlot" });
        }

        public override bool Execute(string[] args)
        {
            // True only with exactly one argument and a successful release; otherwise no release
            // is attempted. The manager is cast to the concrete Manager type to reach
            // ReleaseResource.
            return args != null && args.Length == 1 && ((FoundationServices.Resource.Manager)PlatformServiceHub.Instance.
                ResourceManager).ReleaseResource(args[0]);
        }
    }
}
