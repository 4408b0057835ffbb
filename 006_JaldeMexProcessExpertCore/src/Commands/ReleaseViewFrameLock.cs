using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Release View Frame Lock command
    /// </summary>
    [DataContract(Name = "ReleaseViewFrameLock", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class ReleaseViewFrameLock : StaticTargetCommand
    {
        /// <summary>
        /// Initialization for the Release View Frame Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
