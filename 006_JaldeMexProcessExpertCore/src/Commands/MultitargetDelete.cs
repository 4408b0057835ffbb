using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Multitarget Delete command
    /// </summary>
    [DataContract(Name = "MultitargetDelete", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetDelete : StaticMultitargetCommand
    {
        /// <summary>
        /// Initialization for the Multitarget Delete command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
