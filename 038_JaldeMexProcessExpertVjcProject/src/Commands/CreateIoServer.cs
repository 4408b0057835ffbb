using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create a IO server instance
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateIoServer : CreateTransientBase<Cluster, IoServer>
    {
        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is a Cluster; creation itself is done by CreateTransientBase.
            DisplayName = "Create IO Server";
        }
    }
}
