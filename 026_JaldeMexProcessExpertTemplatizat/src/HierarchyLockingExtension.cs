/*
 * Extension methods that put deletion locks on groups and nodes in a parent-linked hierarchy. Each
 * lock is labelled with Helper.Format of the node, or of the target when the node is a Reference.
 */
using JaldeMex.ProcessExpert.Core; 
using JaldeMex.ProcessExpert.Data.Locking; 

namespace JaldeMex.ProcessExpert.Templatization
{
    public static class HierarchyLockingExtension
    {
        public static void Lock(this Group sender)
        {
            sender.LockForDeletion(Helper.Format(sender));
        }

        /// <summary>
        /// Locks the node and its immediate parent only; ancestors above the parent are not
        /// touched.
        /// </summary>
        public static void OuterLock(this Node sender)
        {
            sender.LockForDeletion(sender is Reference
                    ? Helper.Format(((Reference)sender).Target)
                    : Helper.Format(((Group)sender)));

            if (sender.Parent != null)
                sender.Parent.LockForDeletion(Helper.Format(sender.Parent));
        }

        public static void LockHierarchy(this Group sender, string lockRemark)
        {
            sender.LockForDeletion(Helper.Format(sender), lockRemark);
            // Walks every ancestor until Parent is null, giving each the same remark.
            for (var p = sender.Parent; p != null; p = p.Parent)
                p.LockForDeletion(Helper.Format(p), lockRemark);

            // Locks each node Collect returns beneath the group, labelling a Reference by its
            // Target.
            foreach (var n in sender.Collect<Node>())
                n.LockForDeletion(n is Reference ? Helper.Format(((Reference)n).Target) : Helper.Format(n as Group), lockRemark);
        }
    }
}
