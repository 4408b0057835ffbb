using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for Client
    /// </summary>
    [DataContract(Name = "CreateClient", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateClient : CreateTransientBase<Cluster, Client>
    {
    }
}
