/*
 * Turns a process-priority watcher on or off in every integrated agent that is a host agent. With
 * no arguments, or with start, it enables the watcher with a frequency of 30000 unless a second
 * argument gives another. With stop it disables the watcher, passing frequency 0.
 */
using System;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
	using FoundationServices;
	using FoundationEssentials.KernelCommands;
	using FoundationUtils.Extensibility;
	using VmEssentials.Services;

	[Export(typeof(Command))]
	public class Priority : Command
	{
		public override string GroupName => "Vm";

		/// <summary>
		/// Condition for this command
		/// </summary>
		public override Prerequisite Condition => Prerequisite.OnlyServiceHost;

		/// <summary>
		/// Execute the command
		/// </summary>
		public override bool Execute(string[] args)
		{
			if (args.Length == 0)
			{
				WriteLine("Change VM Process Priorities...");
				ChangesProcessPriority(true, 30000);

			}
			else
			{
				string command = args[0];
				// The second argument is parsed with the current culture; for example, start 5000
				// passes 5000, and start alone passes 30000.
				double frequency = args.Length == 2 ? double.Parse(args[1]) : 30000;

				// The match ignores case. Any other first word changes nothing, and the command
				// still returns true.
				if (command.Equals("start", StringComparison.CurrentCultureIgnoreCase))
				{
					WriteLine("Change VM Process Priorities...");
					ChangesProcessPriority(true, frequency);
				}
				else if (command.Equals("stop", StringComparison.CurrentCultureIgnoreCase))
				{
					WriteLine("Remove VM Process Priority Setter...");
					ChangesProcessPriority(false, 0);
				}
			}

			return true;
		}

		private void ChangesProcessPriority(bool watch, double frequency)
		{
			foreach (IAgent agent in PlatformServiceHub.Instance.IntegratedAgents)
			{
				// Agents that are not host agents are skipped.
				if (agent is IHostAgent)
					((IHostAgent)agent).ChangesProcessPriority(watch, frequency);
			}
		}

		/// <summary>
		/// Return the help of the command
		/// </summary>
		public override HelpInfo Help()
		{
			return new HelpInfo("Start/Stop Process Priority Watcher");
		}
	}
}
