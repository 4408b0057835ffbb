using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Creates a port
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreatePort : CreateBase<CommunicationPort>
    {
        /// <summary>
        /// Initializes a new instance of the command
        /// </summary>
        public override void Initialize()
        {
            // Uses CreateBase with no parent type argument.
            this.DisplayName = "Create Port";
        }
    }
}
