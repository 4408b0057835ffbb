using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Creates a board
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateBoard : CreateTransientBase<IoServer, CommunicationBoard>
    {
        /// <summary>
        /// Initializes a new instance of the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is an IoServer; creation itself is done by CreateTransientBase.
            DisplayName = "Create Board";
        }
    }
}
