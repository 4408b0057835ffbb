/*
 * Console command in the Vm group that turns VM metric collection on or off for every integrated
 * agent implementing IHostAgent. Execute reads an optional action and sampling interval and passes
 * them to CollectVmMetrics, which forwards them to each host agent.
 */
using System;
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.ToolSlotManager.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
    /// <summary>
    /// Diagnostic command to start or stop the collection of VM metrics.
    /// </summary>
    [KernelCommandPermission(Allow = TerminalUserRoles.AllRoles)]
    [Export(typeof(Command))]
    public class Diagnostic : Command
    {
        public override string GroupName
        {
            get { return "Vm"; }
        }

        public override JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands.Prerequisite Condition
        {
            get { return Prerequisite.Logged; }
        }
        public override bool Execute(string[] args)
        {
            // With no arguments, collection starts with the 5000 default.
            if (args.Length == 0)
            {
                WriteLine("Collect VM Metrics...");
                CollectVmMetrics(true, 5000);
            }
            else
            {
                var action = args[0];
                // The interval is parsed only when exactly two arguments are given. double.Parse
                // uses the current culture and throws on non-numeric text, and with three or more
                // arguments the default is kept.
                var frequency = args.Length == 2 ? double.Parse(args[1]) : 5000; // Default = 5s
                // An action other than start or stop does nothing, and Execute still returns true.
                if (action.Equals("start", StringComparison.CurrentCultureIgnoreCase))
                {
                    WriteLine("Collect VM Metrics...");
                    CollectVmMetrics(true, frequency);
                }
                else if (action.Equals("stop", StringComparison.CurrentCultureIgnoreCase))
                {
                    WriteLine("Stop VM Metrics...");
                    // Stopping passes 0 as the interval.
                    CollectVmMetrics(false, 0);
                }
            }

            return true;
        }

        private void CollectVmMetrics(bool collect, double frequency)
        {
            foreach (var agent in PlatformServiceHub.Instance.IntegratedAgents)
            {
                // Agents that are not host agents are skipped.
                if (agent is IHostAgent)
                {
                    ((IHostAgent) agent).CollectVmMetrics(collect, frequency);
                }
            }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Start/Stop VM Metrics");
        }
    }
}
