using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for IoDevice
    /// </summary>
    [DataContract(Name = "CreateIoDevice", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateIoDevice : CreateTransientBase<IoServer, IoDevice>
    {
    }
}
