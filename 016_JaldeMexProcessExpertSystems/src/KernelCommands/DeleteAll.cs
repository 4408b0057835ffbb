/*
 * Console command that empties the system tree: starting at the root it walks every group depth
 * first and deletes each child from its parent, printing each identifier just before removal.
 */
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Systems.KernelCommands
{
    [Export(typeof(Command))]
    public class DeleteAll : Command
    {
        public override bool Execute(string[] args)
        {
            DeleteChildren(Root.Instance);
            return true;
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.Online; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Delete all systems and folders");
        }

        private void DeleteChildren(Group group)
        {
            // Children is copied with ToList first because group.Delete changes that collection
            // while the loop runs.
            foreach (var child in group.Children.ToList())
            {
                // A subgroup's own children are removed before the subgroup itself, so for root,
                // folder, system the order is system, then folder.
                var subgroup = child as Group;
                if (subgroup != null)
                {
                    DeleteChildren(subgroup);
                }
                WriteLine("Delete {0}", child.Identifier);
                group.Delete(child);
            }
        }
    }
}
