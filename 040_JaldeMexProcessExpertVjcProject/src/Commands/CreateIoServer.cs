using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for IoServer
    /// </summary>
    [DataContract(Name = "CreateIoServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateIoServer : CreateTransientBase<Cluster, IoServer>
    {
    }
}
