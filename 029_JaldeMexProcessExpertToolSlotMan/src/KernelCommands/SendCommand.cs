using System.Linq;
using System.ComponentModel.Composition;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;

	/// <summary>
	/// Forwards every argument after the Vm name, as one command, to a started Vm and prints the
	/// reply.
	/// </summary>
	[Export(typeof(Command))]
	public class SendCommand : Command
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
			List<string> allVms = PlatformServiceHub.Instance.ResourceManager.
				GetExtension<Extension>().AllVms;

			if (currents != null && currents.Count == 2)
				return new CompletionList(allVms);

			// At the second argument, completion lists the commands that the Vm named in
			// currents[1] supports. Nothing is offered if that Vm is unknown.
			if (currents != null && currents.Count == 3)
			{
				ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
					GetExtension<Extension>().GetAssociatedVm(currents[1]);

				if (toolSlot != null)
				{
					List<string> supportedCommands = toolSlot.HostAgent.
						GetSupportedCommand(toolSlot.VmIndex).ToList();

					return new CompletionList(supportedCommands);
				}
			}

			return null;
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Send a command to the Vm",
				new List<string> { "<Vm> Name of the vm" });
		}

		public override bool Execute(string[] args)
		{
			// At least the Vm name plus one command word is required.
			if (args != null && args.Length > 1)
			{
				ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
					GetExtension<Extension>().GetAssociatedVm(args[0]);

				if (toolSlot == null)
				{
					WriteLine("{0} not found", args[0]);
					return false;
				}

				if (!toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex))
				{
					WriteLine("The Vm is not started");
					return false;
				}

				// The Vm name is dropped and everything after it is sent.
				string resultMessage = toolSlot.HostAgent.SendCommand(toolSlot.VmIndex,
					args.Skip(1).ToArray());

				WriteLine(resultMessage);
				return true;
			}

			return false;
		}
	}
}
