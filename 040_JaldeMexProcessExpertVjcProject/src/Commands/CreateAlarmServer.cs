using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for AlarmServer
    /// </summary>
    [DataContract(Name = "CreateAlarmServer", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateAlarmServer : CreateTransientBase<Cluster, AlarmServer>
    {
    }
}
