/*
 * Runs the auto tests of one Vm, chosen by name, as a console command in the "Vm" group. Execute
 * resolves the name to a ToolSlot through the resource manager's Extension and passes it to
 * Perform. Perform starts the Vm only if it is not already running, runs the tests and then stops
 * it again. If the start fails, the Extension is told through VmFailed. Perform's result tells
 * Execute whether the Vm was already running.
 */
namespace JaldeMex.ProcessExpert.ToolSlotManager.KernelCommands
{
    using System;
    using System.ComponentModel.Composition;
    using System.Collections.Generic;
    using FoundationEssentials.KernelCommands;
    using FoundationServices;

    /// <summary>
    /// The Vm auto test command
    /// </summary>
    [Export(typeof(Command))]
    public class AutoTest : Command
    {
        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        public override string GroupName
        {
            get { return "Vm"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.ServiceRunning; }
        }

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // Completion is given only when the list has exactly two entries, and it draws on
            // AllVms. A null list or any other count gets null, which means no suggestions.
            if (currents != null && currents.Count == 2)
            {
                return new CompletionList(PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>().AllVms);
            }
            return null;
        }

        /// <summary>
        /// Gets the help info.
        /// </summary>
        /// <returns>The help info.</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Perform auto test of the Vm", new List<string>() { "<Vm> Name of the vm" });
        }

        /// <summary>
        /// Executes the specified ident.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns>True if successfully executed.</returns>
        /// <exception cref="System.ArgumentNullException">args</exception>
        public override bool Execute(string[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Exactly one argument, the Vm name, is accepted. Any other count returns false before
            // any Vm is looked up.
            if (args.Length != 1)
            {
                return false;
            }

            ToolSlot slot = PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>().GetAssociatedVm(args[0]);
            if (slot == null)
            {
                WriteLine("{0} not found", args[0]);
                return false;
            }

            // A true result means the Vm was running, so no tests ran and the user is asked to
            // stop it. Execute still returns true in that case.
            if (Perform(slot))
            {
                WriteLine("Vm {0} is already started. Please stop the Vm and try again.", slot.VmIdentity);
            }
            return true;
        }

        /// <summary>
        /// Performs the specified tool Slot.
        /// </summary>
        /// <param name="toolSlot">The tool slot.</param>
        /// <returns>True if was already started</returns>
        public static bool Perform(ToolSlot toolSlot)
        {
            if (toolSlot == null)
            {
                throw new ArgumentNullException("toolSlot");
            }

            // The starting state decides everything: a Vm that is already running is left as it is
            // and never tested.
            var alreadyStarted = toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex);

            if (!alreadyStarted)
            {
                if (toolSlot.HostAgent.StartVm(toolSlot.VmIndex))
                {
                    toolSlot.HostAgent.ExecuteAutoTests(toolSlot.VmIndex);
                    toolSlot.HostAgent.StopVm(toolSlot.VmIndex);
                    // alreadyStarted is always false here, so a completed test run returns false.
                    return alreadyStarted;
                }
                else
                {
                    // A failed start is reported to the Extension but also returns false, so
                    // Execute handles it the same as a completed run.
                    PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>().VmFailed(toolSlot.VmIdentity);
                }
            }
            return alreadyStarted;
        }
    }
}
