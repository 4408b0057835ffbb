/*
 * A command named for acquiring a view lock on a frame. It carries a Purpose string and a list of
 * TransientEntityInfo items, each serialized under the name in its DataMember attribute. It
 * derives from StaticTargetCommand, adds no behavior of its own, and its Initialize override is
 * empty.
 */
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "AcquireViewLockOnFrame", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class AcquireViewLockOnFrame : StaticTargetCommand
    {
        private string _purpose;
        /// <summary>
        /// The property stores this list reference exactly as set. It does not copy the list or
        /// turn null into an empty list.
        /// </summary>
        private List<TransientEntityInfo> _entitiesinfo;
        [DataMember(Name = "Purpose")]
        public string Purpose
        {
            get
            {
                return _purpose;
            }
            set
            {
                _purpose = value;
            }
        }
        [DataMember(Name = "EntitiesInfo")]
        public List<TransientEntityInfo> EntitiesInfo
        {
            get
            {
                return _entitiesinfo;
            }
            set
            {
                _entitiesinfo = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
