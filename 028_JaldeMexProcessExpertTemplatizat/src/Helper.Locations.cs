using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// The location of a node in the template tree: the identifiers from the root's child down to
        /// the node, joined by "\" ("A\B"); empty for the root itself.
        /// </summary>
        public static string CalculatePath(Node node)
        {
            var names = new List<string>();
            for (var current = node; current != null && current.Parent != null; current = current.Parent)
            {
                names.Insert(0, current.Identifier);
            }

            return string.Join("\\", names);
        }

        /// <summary>
        /// The location a group stands for, as CalculatePath gives it.
        /// </summary>
        public static string GetFullNameLocation(Group group)
        {
            return CalculatePath(group);
        }

        /// <summary>
        /// The locations of several groups (the folders a template is kept in), in the order given,
        /// separated by commas.
        /// </summary>
        public static string GetFullNameLocation(IEnumerable<Group> groups)
        {
            return groups == null ? string.Empty : string.Join(", ", groups.Where(g => g != null).Select(CalculatePath));
        }

        /// <summary>
        /// Pushes the node and then its ancestors up to the given root (left out) or, without one, up
        /// to the tree's root (left out too), so that popping the stack walks down from the root to the
        /// node.
        /// </summary>
        public static void GetRootStack(Node node, ref Stack<Node> stack, Group root = null)
        {
            if (stack == null)
            {
                stack = new Stack<Node>();
            }

            for (var current = node; current != null && !current.Equals(root) && current.Parent != null; current = current.Parent)
            {
                stack.Push(current);
            }
        }
    }
}
