/*
 * Defines a QueryInfo request that carries up to three IDeployable values: the current one and the
 * last primary and last standby. ProjectIdentifiersOfDeployables has one string identifier for
 * each of the same three roles.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetProjectIdentifierForDeployable", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetProjectIdentifierForDeployable : QueryInfo
    {
        /// <summary>
        /// Each of the three fields is independently null until set, so a request can carry any
        /// subset of them. How a missing one is treated is up to the handler.
        /// </summary>
        private IDeployable _currentdeployable;
        private IDeployable _lastdeployableprimary;
        private IDeployable _lastdeployablestandby;

        [DataMember(Name = "CurrentDeployable")]
        public JaldeMex.ProcessExpert.Topology.Interface.IDeployable CurrentDeployable
        {
            get { return this._currentdeployable; }
            set { this._currentdeployable = value; }
        }
        [DataMember(Name = "LastDeployablePrimary")]
        public JaldeMex.ProcessExpert.Topology.Interface.IDeployable LastDeployablePrimary
        {
            get { return this._lastdeployableprimary; }
            set { this._lastdeployableprimary = value; }
        }
        [DataMember(Name = "LastDeployableStandby")]
        public JaldeMex.ProcessExpert.Topology.Interface.IDeployable LastDeployableStandby
        {
            get { return this._lastdeployablestandby; }
            set { this._lastdeployablestandby = value; }
        }
    }
}
