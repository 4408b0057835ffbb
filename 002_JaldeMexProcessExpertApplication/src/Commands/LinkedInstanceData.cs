/*
 * Pairs an instance key with a position for the workspace position commands.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class LinkedInstanceData
    {
        /// <summary>
        /// Matched against LinkedInstancePosition.InstanceKey.
        /// </summary>
        [DataMember]
        public long Key { get; set; }

        [DataMember]
        public Position Position { get; set; }
    }
}
