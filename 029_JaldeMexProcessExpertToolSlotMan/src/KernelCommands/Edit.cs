/*
 * Runs an interactive edit session on a Vm. It starts the Vm in edit mode, opens an unclosable
 * viewer on screen 0, asks whether to keep the changes, kills the viewer and stops the Vm with
 * that choice. Execute is sealed and fixes this order; subclasses such as Clone change only what
 * StartCommand and StopCommand ask of the host agent. The viewer opens only when StartCommand
 * succeeds, and StopCommand's result becomes the command's result.
 */
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Permissions;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationUtils;
	using FoundationServices;
	using FoundationEssentials.KernelCommands;

	[Export(typeof(Command))]
	public class Edit : Command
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
			return new HelpInfo("Start edition of the Vm",
				new List<string> { "<Vm> Name of the vm" });
		}

		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		public sealed override bool Execute(string[] args)
		{
			if (args == null || args.Length != 1) return false;

			ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
				GetExtension<Extension>().GetAssociatedVm(args[0]);

			if (toolSlot == null)
			{
				WriteLine("{0} not found", args[0]);
				return false;
			}

			// If the start fails, no viewer is opened, nothing is asked, and false is returned.
			bool result = StartCommand(toolSlot);
			if (result)
			{
				Process process = DisplayVm(toolSlot);

				// Ask blocks until the user answers, so the viewer stays open for the whole edit.
				Answer save = Ask("Do you want to save the Vm changes?", Question.YesNo);

				// The viewer is killed before StopCommand runs, whatever the answer was.
				process.Kill();

				result = StopCommand(toolSlot, save == Answer.Yes);
			}

			return result;
		}

		virtual protected bool StartCommand(ToolSlot toolSlot)
		{
			return toolSlot.HostAgent.StartVmForEdition(toolSlot.VmIndex);
		}

		virtual protected bool StopCommand(ToolSlot toolSlot, bool save)
		{
			return toolSlot.HostAgent.StopVmAfterEdition(toolSlot.VmIndex, save);
		}

		[System.Security.SecurityCritical]
		static private Process DisplayVm(ToolSlot toolSlot)
		{
			var displayPath = Path.Combine(AssemblyHelper.GetPath(
				Assembly.GetExecutingAssembly()), "..\\VBoxWrap\\VBoxWrap.Display.exe");

			VmEssentials.Info.WrapInfo wrapInfo = (VmEssentials.Info.WrapInfo)toolSlot.HostAgent.
				GetDisplayInfo(toolSlot.VmIndex, 0).PostProcess(toolSlot.VmInfo);

			string certificateInfo = toolSlot.HostAgent.GetCertificateInfo();

			string productName = toolSlot.HostAgent.GetProductName();

			ProcessStartInfo processInfo = new ProcessStartInfo();
			processInfo.FileName = displayPath;

			// The fixed token unclosable and the quoted notice follow the wrap and certificate
			// info; the quotes keep the notice and the product name as single arguments.
			string arg = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} \"{3}\" \"{4}\"",
				wrapInfo, certificateInfo, "unclosable", "Please use Dashboard to save/discard changes made in Vm edition mode.", productName);

			processInfo.Arguments = arg;
			// With UseShellExecute off, the executable is started directly and a Process object
			// comes back for Execute to kill.
			processInfo.UseShellExecute = false;

			return Process.Start(processInfo);
		}
	}
}
