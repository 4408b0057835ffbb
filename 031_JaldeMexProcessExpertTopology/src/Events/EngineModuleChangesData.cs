using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Topology.Events
{
    /// <summary>
    /// Class which holds modified module information for an engine   
    /// </summary>
    public class EngineModuleChangesData : IMessage
    {
        /// <summary>
        /// Gets or sets the modified modules.
        /// </summary>
        /// <value>The modified modules.</value>
        public List<long> ModifiedModules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is engine deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is engine deleted; otherwise, <c>false</c>.
        /// </value>
        public bool IsEngineDeleted { get; set; }
    }
}
