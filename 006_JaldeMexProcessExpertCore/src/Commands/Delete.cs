using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Delete command
    /// </summary>
    [DataContract(Name = "Delete", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Delete : StaticTargetCommand
    {
        /// <summary>
        /// Initialization for the Delete command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
