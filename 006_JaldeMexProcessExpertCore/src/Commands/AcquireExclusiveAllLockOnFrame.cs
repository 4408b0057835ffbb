using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Acquire Exclusive All Lock on Frame
    /// Acquires exclusive all lock on frame for specified entities and linked entities.
    /// </summary>
    [DataContract(Name = "AcquireExclusiveAllLockOnFrame", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireExclusiveAllLockOnFrame : StaticTargetCommand
    {
        /// <summary>
        /// Each field backs one DataMember property. The wire names come from the DataMember
        /// attributes, not from these fields, so renaming a field leaves the contract intact.
        /// </summary>
        private System.String _purpose;
        /// <summary>
        /// Nothing here creates the list, so it stays null until a caller sets it or the payload
        /// supplies it. Readers must treat null and empty as separate cases.
        /// </summary>
        private System.Collections.Generic.List<TransientEntityInfo> _entitiesinfo;
        /// <summary>
        /// The linked entities travel separately from the primary ones. Nothing in this class
        /// merges the two lists or removes duplicates between them.
        /// </summary>
        private System.Collections.Generic.List<TransientEntityInfo> _linkedentitiesinfo;

        /// <summary>
        /// The purpose
        /// </summary>
        [DataMember(Name = "Purpose")]
        public System.String Purpose
        {
            // The value is stored as given, with no trimming or null check.
            get { return _purpose; }
            set
            {
                _purpose = value;
            }
        }

        /// <summary>
        /// The entities
        /// </summary>
        [DataMember(Name = "EntitiesInfo")]
        public System.Collections.Generic.List<TransientEntityInfo> EntitiesInfo
        {
            get { return _entitiesinfo; }
            set
            {
                _entitiesinfo = value;
            }
        }

        /// <summary>
        /// The linked entities
        /// </summary>
        [DataMember(Name = "LinkedEntitiesInfo")]
        public System.Collections.Generic.List<TransientEntityInfo> LinkedEntitiesInfo
        {
            get { return _linkedentitiesinfo; }
            set
            {
                _linkedentitiesinfo = value;
            }
        }

        /// <summary>
        /// Initialization for the Acquire Exclusive All Lock on Frame command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
