/*
 * Copies every file under a host directory into a started Vm and runs the Batch.bat at that
 * directory's root, through the Vm's host agent. Execute resolves the Vm by name and checks that
 * it is running and that the batch exists. It then builds the list of file paths relative to the
 * directory and asks for confirmation when more than ten files would be sent. Finally it prints
 * the agent's result message.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;

	[Export(typeof(Command))]
	public class CopyAndExecBatch : Command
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

			// Completion is offered only for the first argument, the Vm name; the directory
			// argument gets none.
			if (currents != null && currents.Count == 2)
				return new CompletionList(allVms);

			return null;
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Copy and Execute a batch in the Vm",
				new List<string> { "<Vm> Name of the vm", "filepath> path to file Batch.bat" });
		}

		public override bool Execute(string[] args)
		{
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

				string batchPath = args[1];
				// args[1] is a directory, not the batch file itself; Batch.bat must sit directly
				// inside it.
				string batchFile = Path.Combine(args[1], "Batch.bat");

				if (!File.Exists(batchFile))
				{
					WriteLine("File not found: {0}", batchFile);
					return false;
				}

				// The prefix length is taken after trimming trailing separators, plus one for the
				// separator itself; so both C:\b\ and C:\b turn C:\b\x\y.txt into x\y.txt.
				IList<string> files = Directory
					.EnumerateFiles(batchPath, "*", SearchOption.AllDirectories)
					.Select(f => f.Substring(batchPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1))
					.ToList();

				if (files.Count() > 10)
				{
					string question = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"{0} files will be transfer in {1}, do you want to continue?",
						files.Count(), toolSlot.Identity);

					// Cancelling still returns true, because the arguments were valid and only the
					// transfer was declined.
					if (Ask(question, Question.OkCancel) == Answer.Cancel)
						return true;
				}

				string resultMessage = toolSlot.HostAgent.CopyAndExecBatch(toolSlot.VmIndex, batchPath, files);

				WriteLine(resultMessage);
				return true;
			}

			return false;
		}
	}
}
