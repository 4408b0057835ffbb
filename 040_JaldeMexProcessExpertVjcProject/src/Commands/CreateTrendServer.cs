using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for TrendServer
    /// </summary>
    [DataContract(Name = "CreateTrendServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateTrendServer : CreateTransientBase<Cluster, TrendServer>
    {
    }
}
