/*
 * Opens an external viewer on one screen of a started Vm. Completion offers Vm names for the first
 * argument and screen indices from 0 to NumberScreens-1 for the second. Execute checks that the Vm
 * exists, supports the wrap protocol (non-zero port base and screen count) and is started. It uses
 * screen 0 unless an index is given, then launches the viewer with the display info, the host's
 * certificate info and the quoted product name as arguments. It does not wait for the viewer.
 */
using System;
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
	public class Display : Command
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
			// Unlike the sibling commands, a null list throws here instead of returning null.
			if (currents == null)
				throw new ArgumentNullException("currents");

			if (currents.Count == 2)
			{
				return new CompletionList(PlatformServiceHub.Instance.
					ResourceManager.GetExtension<Extension>().AllVms);
			}

			if (currents.Count == 3)
			{
				ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
					GetExtension<Extension>().GetAssociatedVm(currents[1]);

				// currents[1] holds the Vm name at this position; for example, NumberScreens 3
				// yields the completions 0, 1 and 2.
				if (toolSlot != null && toolSlot.VmInfo.NumberScreens != 0)
				{
					List<string> screens = new List<string>();
					for (int i = 0; i < toolSlot.VmInfo.NumberScreens; i++)
						screens.Add(i.ToString(CultureInfo.InvariantCulture));

					return new CompletionList(screens);
				}
			}

			return null;
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Open a display on the Vm",
				new List<string> { "<Vm> Name of the vm" });
		}

		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		public override bool Execute(string[] args)
		{
			if (args != null)
			{
				if (args.Length == 1 || args.Length == 2)
				{
					ToolSlot toolSlot = PlatformServiceHub.Instance.ResourceManager.
						GetExtension<Extension>().GetAssociatedVm(args[0]);

					if (toolSlot == null)
					{
						WriteLine("{0} not found", args[0]);
						return false;
					}

					if (toolSlot.VmInfo.WrapPortBase == 0 || toolSlot.VmInfo.NumberScreens == 0)
					{
						WriteLine("This Vm doesn't support Wrap protocol");
						return false;
					}

					if (!toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex))
					{
						WriteLine("The Vm is not started");
						return false;
					}

					int screen = 0;
					if (args.Length == 2)
					{
						// int.Parse throws on a non-numeric index instead of printing a message.
						int index = int.Parse(args[1], CultureInfo.InvariantCulture);
						if (index >= 0 && index < toolSlot.VmInfo.NumberScreens)
						{
							screen = index;
						}
						else
						{
							WriteLine("Screen number outside of range: 0-{0}", toolSlot.VmInfo.NumberScreens);
							return false;
						}
					}

					// The viewer path is resolved relative to this assembly's directory: one level
					// up, then into a sibling folder.
					var displayPath = Path.Combine(AssemblyHelper.GetPath(
						Assembly.GetExecutingAssembly()), "..\\VBoxWrap\\VBoxWrap.Display.exe");

					// The post-processed display info is cast to WrapInfo; string.Format uses its
					// text, followed by the certificate info, as the leading arguments.
					VmEssentials.Info.WrapInfo wrapInfo = (VmEssentials.Info.WrapInfo)toolSlot.HostAgent.
						GetDisplayInfo(toolSlot.VmIndex, screen).PostProcess(toolSlot.VmInfo);

					var certificateInfo = toolSlot.HostAgent.GetCertificateInfo();

					string param = string.Format(CultureInfo.InvariantCulture, "{0} {1}", wrapInfo, certificateInfo);
					// The product name is wrapped in quotes so that spaces in it keep it a single
					// argument.
					param = string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\"", param, toolSlot.HostAgent.GetProductName());

					Process.Start(new ProcessStartInfo() { FileName = displayPath, Arguments = param });
					return true;
				}
			}

			return false;
		}
	}
}
