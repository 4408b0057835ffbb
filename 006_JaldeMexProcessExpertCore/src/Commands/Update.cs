using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Update command
    /// </summary>
    [DataContract(Name = "Update", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Update : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Initialization for the Update command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
