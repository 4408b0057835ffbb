/*
 * Returns a controller sync answer as a plain data contract: a flag telling whether the controller
 * is in sync, and a list of project names that are reported as needing an update.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetControllerSyncResult", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetControllerSyncResult
    {
        /// <summary>
        /// Null unless assigned, so callers have to check it before iterating, whatever the value
        /// of IsControllerSync.
        /// </summary>
        private List<string> _projectsrequireupdate;
        private bool _iscontrollersync;

        [DataMember(Name = "ProjectsRequireUpdate")]
        public List<string> ProjectsRequireUpdate
        {
            get { return this._projectsrequireupdate; }
            set { this._projectsrequireupdate = value; }
        }
        [DataMember(Name = "IsControllerSync")]
        public bool IsControllerSync
        {
            get { return this._iscontrollersync; }
            set { this._iscontrollersync = value; }
        }

    }
}
