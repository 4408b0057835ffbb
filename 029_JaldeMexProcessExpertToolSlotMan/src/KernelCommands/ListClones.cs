/*
 * Lists each clone of a named Vm, showing only the parameters whose values differ from the Vm's
 * own. The host agent supplies the clones. Each clone parameter is compared, through
 * VmInfo.EqualParameter, with the parameter of the same key on the original Vm.
 */
using System.Linq;
using System.ComponentModel.Composition;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;
	using VmEssentials.Info;

	[Export(typeof(Command))]
	public class ListClones : Command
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
			// Vm names are fetched even when no completion is returned; only the first argument
			// position gets them.
			List<string> allVms = PlatformServiceHub.Instance.ResourceManager.
				GetExtension<Extension>().AllVms;

			if (currents != null && currents.Count == 2)
				return new CompletionList(allVms);

			return null;
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("List all clones of the vm", 
				new List<string> { "<Vm> Name of the vm" });
		}

		public override bool Execute(string[] args)
		{
			if (args != null && args.Length == 1)
			{
				ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
					GetExtension<Extension>().GetAssociatedVm(args[0]);

				if (toolSlot == null)
				{
					WriteLine("{0} not found", args[0]);
					return false;
				}

				var original = toolSlot.VmInfo;
				foreach (var clone in toolSlot.HostAgent.GetClones(toolSlot.VmIndex))
				{
					WriteLine("Clone : {0}", clone.Name);
					WriteLine("Differs from parameters :");

					// EqualParameter receives the key as well as both values, so the comparison
					// can depend on which parameter it is; only parameters judged unequal are
					// printed.
					foreach (var parameter in clone.Parameters
						.Where(parameter => !VmInfo.EqualParameter(
							parameter.Key, parameter.Value, original.Parameters[parameter.Key])))
					{
						WriteLine("{0} : {1}", parameter.Key, parameter.Value);
					}

					// An empty line separates one clone's block from the next.
					WriteLine(string.Empty);
				}

				return true;
			}

			return false;
		}
	}
}
