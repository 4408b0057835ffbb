using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Creates a Cluster
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateCluster : CreateBase<Cluster>
    {
        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // Uses CreateBase with no parent type argument, unlike the server commands.
            DisplayName = "Create Cluster";
        }
    }
}
