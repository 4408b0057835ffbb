/*
 * Defines a QueryInfo request that takes a TopologyFolder together with a list of ISafeEngine
 * controllers. Both are plain serialized members, and the handler decides how the folder and the
 * list interact.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetMappedSafeEnginesBasedOnFolder", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetMappedSafeEnginesBasedOnFolder : QueryInfo
    {
        /// <summary>
        /// Null until assigned; neither this field nor the list is initialized here.
        /// </summary>
        private TopologyFolder _topologyfolder;
        /// <summary>
        /// Starts null, not empty, so a sender that leaves it unset sends no list at all.
        /// </summary>
        private List<ISafeEngine> _safetycontrollers;

        [DataMember(Name = "TopologyFolder")]
        public JaldeMex.ProcessExpert.Topology.Interface.TopologyFolder TopologyFolder
        {
            get { return this._topologyfolder; }
            set { this._topologyfolder = value; }
        }
        [DataMember(Name = "SafetyControllers")]
        public List<ISafeEngine> SafetyControllers
        {
            get { return this._safetycontrollers; }
            set { this._safetycontrollers = value; }
        }
    }
}
