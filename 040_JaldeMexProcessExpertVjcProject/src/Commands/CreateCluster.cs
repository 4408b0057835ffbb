using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command for Cluster
    /// </summary>
    [DataContract(Name = "CreateCluster", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateCluster : CreateBase<Cluster>
    {
    }
}
