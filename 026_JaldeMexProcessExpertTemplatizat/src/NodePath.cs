/*
 * Pairs a node with a backslash-separated path of its ancestor groups' identifiers, computed once
 * at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class NodePath
    {
        [DataMember]
        public Node Node { get; internal set; }
        [DataMember]
        public string Path { get; internal set; }

        public NodePath(Node node)
        {
            Path = CalculatePath(Node = node);
        }

        private static string CalculatePath(Node node)
        {
            // The nearest parent is pushed first and the stack enumerates root first, so "Sub"
            // under "Top" under a root with a null identifier gives "Global Templates\Top\Sub";
            // the node's own identifier is excluded, and a node without a parent gets an empty
            // path.
            var stack = new Stack<string>();
            for (var group = node.Parent; group != null; group = group.Parent)
                stack.Push(group.Identifier ?? "Global Templates");
            return string.Join("\\", stack);
        }
    }
}
