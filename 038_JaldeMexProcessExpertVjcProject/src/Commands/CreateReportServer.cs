using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create a instance of the report server
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateReportServer : CreateTransientBase<Cluster, ReportServer>
    {
        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is a Cluster; creation itself is done by CreateTransientBase.
            DisplayName = "Create Report Server";
        }
    }
}
