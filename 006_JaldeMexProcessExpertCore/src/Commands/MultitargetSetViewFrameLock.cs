using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Multitarget Set View Frame Lock command
    /// </summary>
    [DataContract(Name = "MultitargetSetViewFrameLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetSetViewFrameLock : StaticMultitargetCommand
    {
        /// <summary>
        /// Initialization for the Multitarget Set View Frame Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
