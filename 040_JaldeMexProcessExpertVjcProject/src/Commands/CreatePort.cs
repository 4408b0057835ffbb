using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command for Port
    /// </summary>
    [DataContract(Name = "CreatePort", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreatePort : CreateBase<CommunicationPort>
    {
    }
}
