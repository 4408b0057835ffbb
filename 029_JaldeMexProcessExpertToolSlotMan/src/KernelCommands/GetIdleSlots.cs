/*
 * Prints the identity of each idle resource reported by the resource manager, with its priority,
 * last-used time and the entity it is used for. Completion offers the identities of every
 * available ToolSlot, at any argument position.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;
	using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// The list idle slots and their data
    /// </summary>
    [Export(typeof(Command))]
    public class GetIdleSlots : Command
	{
		public override string GroupName => "ToolAgent";

		public override Prerequisite Condition => Prerequisite.OnlyServiceHost;

		public override ICompletion GetCompletion(IList<string> currents)
		{
			if (currents != null)
			{
				return new CompletionList(PlatformServiceHub.Instance.ResourceManager.AvailableResources
					.OfType<ToolSlot>().Select(ts => ts.Identity).ToList());
			}

			return null;
		}

		public override HelpInfo Help()
		{
			return new HelpInfo("Get the idle tool slots",
				new List<string> { "<ToolSlot> Name of the ToolSlot" });
		}

		public override bool Execute(string[] args)
		{
			if (args != null)
			{
				// The manager is cast to the concrete resource Manager to reach GetIdleResources.
				// Each returned resource is then read through IResourceSpecificData for its
				// priority, last-used time and entity.
				foreach (var toolSlot in ((FoundationServices.Resource.Manager)PlatformServiceHub.Instance.ResourceManager).GetIdleResources())
				{
					WriteLine("***************");
					var resourceData = toolSlot as IResourceSpecificData;
					WriteLine(string.Format("Resource Data of tool {0} with Priority {1} and last Used Date Time {2} and is Used for {3}",
						toolSlot.Identity, resourceData.ResourcePriority, resourceData.LastUsedDateTime, resourceData.EntityIdentifier));
					WriteLine("***************");
				}
			}
			return false;
		}
	}
}
