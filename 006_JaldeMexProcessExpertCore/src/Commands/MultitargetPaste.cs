using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Multitarget Paste command
    /// </summary>
    [DataContract(Name = "MultitargetPaste", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetPaste : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Initialization for the Multitarget Paste command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
