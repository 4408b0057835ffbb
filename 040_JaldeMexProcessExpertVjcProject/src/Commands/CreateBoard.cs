using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for Board
    /// </summary>
    [DataContract(Name = "CreateBoard", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateBoard : CreateTransientBase<IoServer, CommunicationBoard>
    {
    }
}
