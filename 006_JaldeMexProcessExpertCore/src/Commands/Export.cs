using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Export command
    /// </summary>
    [DataContract(Name = "Export", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Export : StaticMultitargetCommand
    {
        /// <summary>
        /// Initialization for the Export command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
