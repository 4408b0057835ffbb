using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Single Target Paste command
    /// </summary>
    [DataContract(Name = "SingleTargetPaste", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SingleTargetPaste : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Initialization for the Single Target Paste command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
