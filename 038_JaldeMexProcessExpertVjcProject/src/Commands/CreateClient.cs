using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create Client Command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateClient : CreateTransientBase<Cluster, Client>
    {
        /// <summary>
        /// Initializes a new instance of the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is a Cluster; creation itself is done by CreateTransientBase.
            DisplayName = "Create Client";
        }
    }
}
