/*
 * Console command, available only Online, that deletes one system by the identifier passed as its
 * first argument by asking that system's parent to delete it; its completion offers every stored
 * system identifier.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems.KernelCommands
{
    [Export(typeof(Command))]
    public class Delete : Command
    {
        public override bool Execute(string[] args)
        {
            // Looks up the first PeSystem whose Identifier matches args[0], binding the argument
            // to the ? placeholder of the query.
            var system = SvcExecutionContext.Current.DataProvider.First<PeSystem>("Identifier = ?", args[0]);
            system.Parent.Delete(system);
            return true;
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.Online; }
        }

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // Completion applies only when exactly two tokens are present; any other count returns
            // null.
            if (currents.Count == 2)
            {
                return new CompletionList(SvcExecutionContext.Current.DataProvider.All<PeSystem>().Select(s=>s.Identifier).ToList());
            }
            return null;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Delete the specified system");
        }
    }
}
