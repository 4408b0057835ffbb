/*
 * Holds one string identifier for each deployable role: current, last primary and last standby.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "ProjectIdentifiersOfDeployables", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class ProjectIdentifiersOfDeployables
    {
        /// <summary>
        /// Each identifier is independently null until set, so readers have to handle any of the
        /// three roles being absent.
        /// </summary>
        private string _currentdeployableidentifier;
        private string _lastdeployableprimaryidentifier;
        private string _lastdeployablestandbyidentifier;

        [DataMember(Name = "CurrentDeployableIdentifier")]
        public string CurrentDeployableIdentifier
        {
            get { return this._currentdeployableidentifier; }
            set { this._currentdeployableidentifier = value; }
        }
        [DataMember(Name = "LastDeployablePrimaryIdentifier")]
        public string LastDeployablePrimaryIdentifier
        {
            get { return this._lastdeployableprimaryidentifier; }
            set { this._lastdeployableprimaryidentifier = value; }
        }
        [DataMember(Name = "LastDeployableStandbyIdentifier")]
        public string LastDeployableStandbyIdentifier
        {
            get { return this._lastdeployablestandbyidentifier; }
            set { this._lastdeployablestandbyidentifier = value; }
        }

    }
}
