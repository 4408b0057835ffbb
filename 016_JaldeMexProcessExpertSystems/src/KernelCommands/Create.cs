/*
 * Console command, exported to MEF as a Command and usable only under the Online prerequisite,
 * that asks the root object to create a new system, prints the identifier it was given and returns
 * true.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Systems.KernelCommands
{
    [Export(typeof(Command))]
    public class Create : Command
    {
        public override bool Execute(string[] args)
        {
            var newSystem = Root.Instance.CreateSystem();
            WriteLine("New system created: {0}", newSystem.Identifier);
            return true;
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.Online; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Create a new system");
        }
    }
}
