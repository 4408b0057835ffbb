using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create trend server command instance
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateTrendServer : CreateTransientBase<Cluster, TrendServer>
    {
        /// <summary>
        /// Initializes the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is a Cluster.
            this.DisplayName = "Create Trend Server";
        }
    }
}
