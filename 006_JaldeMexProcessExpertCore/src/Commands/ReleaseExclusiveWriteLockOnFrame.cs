using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Release Exclusive Write Lock command
    /// </summary>
    [DataContract(Name = "ReleaseExclusiveWriteLockOnFrame", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class ReleaseExclusiveWriteLockOnFrame : StaticTargetCommand
    {
        /// <summary>
        /// Unlike the acquire commands, this carries Entity objects rather than
        /// TransientEntityInfo. A release therefore names its entities with a different type from
        /// the one used to acquire them.
        /// </summary>
        private System.Collections.Generic.List<Entity> _entities;

        /// <summary>
        /// The entities
        /// </summary>
        [DataMember(Name = "Entities")]
        public System.Collections.Generic.List<Entity> Entities
        {
            get { return _entities; }
            set
            {
                _entities = value;
            }
        }

        /// <summary>
        /// Initialization for the Release Exclusive Write Lock command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
