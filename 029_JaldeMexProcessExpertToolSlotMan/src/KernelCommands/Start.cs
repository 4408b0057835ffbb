/*
 * Starts a named Vm, first applying any parameters given as key/value pairs after the name.
 * Parameters are applied only if the host agent reports a clone matching them; if none matches,
 * the command stops before starting the Vm. A failed start, or a missing agent, is reported to the
 * Extension through VmFailed.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;
	using VmEssentials.Services;

	[Export(typeof(Command))]
	public class Start : Command
	{
		public override string GroupName => "Vm";

		/// <summary>
		/// Condition for this command
		/// </summary>
		public override Prerequisite Condition => Prerequisite.OnlyServiceHost;

		/// <summary>
		/// Return the available auto-completion
		/// </summary>
		public override ICompletion GetCompletion(IList<string> currents)
		{
			if (currents != null && currents.Count == 2)
			{
				return new CompletionList(PlatformServiceHub.Instance.
					ResourceManager.GetExtension<Extension>().AllVms);
			}

			return null;
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Start the Vm",
				new List<string> { "<Vm> Name of the vm" });
		}

		public override bool Execute(string[] args)
		{
			if (args != null && args.Length >= 1)
			{
				ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
					GetExtension<Extension>().GetAssociatedVm(args[0]);

				if (toolSlot == null)
				{
					WriteLine("{0} not found", args[0]);
					return false;
				}

				IHostAgent agent = toolSlot.HostAgent;
				Dictionary<string, string> parameters = new Dictionary<string, string>();

				// Pairs are read from args[1] on; for example, vm a 1 b 2 gives {a:1, b:2}. A
				// trailing key with no value is dropped, and a repeated key makes Dictionary.Add
				// throw.
				for (int i = 1; i + 1 < args.Length; i += 2)
				{
					parameters.Add(args[i], args[i + 1]);
				}

				if (parameters.Count != 0 && agent != null)
				{
					if (!agent.HasCloneMatching(toolSlot.VmIndex, parameters))
					{
						WriteLine("No clone matching");
						return false;
					}

					agent.SetVmParameters(toolSlot.VmIndex, parameters);
				}

				// With no agent, the result is false, which also triggers VmFailed below.
				bool result = agent == null ? false : agent.StartVm(toolSlot.VmIndex);
				if (result == false)
					PlatformServiceHub.Instance.ResourceManager
						.GetExtension<Extension>().VmFailed(toolSlot.VmIdentity);

				return result;
			}

			return false;
		}
	}
}
