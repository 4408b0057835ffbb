/*
 * Builds a backslash-separated location string for a folder node when the object is constructed.
 * The constructor stores the node in FolderNode, and CalculatePath walks the node's parent chain
 * upward to produce Path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Encapsulates the folder node's path.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class ApplicationFolderPath : ApplicationNodePath
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="node">The folder node to identify.</param>
        public ApplicationFolderPath(ApplicationFolder node)
        {
            // Path is computed only once, here; FolderNode is assigned first and then the same
            // node is passed on.
            this.Path = CalculatePath(this.FolderNode = node);
        }

        private static string CalculatePath(ApplicationFolder node)
        {
            // The stack reverses the upward walk so the top-most ancestor comes first; parents "A"
            // then Root with Database "Db1" push "A", "Db1" and join to "Db1\A".
            Stack<string> path = new Stack<string>();

            for (Folder parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.Identifier != "Root")
                {
                    path.Push(parent.Identifier);
                }
                else
                {
                    // The Root folder is represented by the node's Database value instead of its
                    // identifier.
                    path.Push(node.Database);
                }
            }
            // The node's own identifier is not included, and a node without a parent yields an
            // empty string.
            return string.Join(@"\", path);
        }
    }
}
