using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for ReportServer
    /// </summary>
    [DataContract(Name = "CreateReportServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateReportServer : CreateTransientBase<Cluster, ReportServer>
    {
    }
}
