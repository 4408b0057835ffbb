using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Multitarget Release View Frame Lock command
    /// </summary>
    [DataContract(Name = "MultitargetReleaseViewFrameLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetReleaseViewFrameLock : StaticMultitargetCommand
    {
        /// <summary>
        /// Initialization for the Multitarget Release View Frame Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
