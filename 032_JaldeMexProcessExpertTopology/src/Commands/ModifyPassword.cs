/*
 * Defines ModifyPassword as an extension of ModifyTopologyPassword that adds an engine, a flag for
 * updating the project file, a flag for resetting security, and the target service handler. Its
 * members are plain serialized properties with no validation and no links between them. For
 * example, ResetSecurity and UpdatePasswordInProjectFile may both be true, and this class does
 * nothing to prevent it.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Procedure;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "ModifyPassword", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class ModifyPassword : ModifyTopologyPassword
    {

        #region DataContract Members

        /// <summary>
        /// Interface-typed, so the runtime object must be of a type the serializer knows, or
        /// writing the command fails.
        /// </summary>
        private IEngine _engine;

        [DataMember(Name = "Engine")]
        public IEngine Engine
        {
            get { return _engine; }
            set
            {
                _engine = value;
            }
        }

        /// <summary>
        /// False unless set, including when the element is missing from a received message.
        /// </summary>
        private bool _updatepasswordinprojectfile;

        /// <summary>
        /// Indicates if to update password in project file of remote PAC
        /// </summary>
        [DataMember(Name = "UpdatePasswordInProjectFile")]
        public bool UpdatePasswordInProjectFile
        {
            get { return _updatepasswordinprojectfile; }
            set
            {
                _updatepasswordinprojectfile = value;
            }
        }

        /// <summary>
        /// Independent of the other flag; false by default.
        /// </summary>
        private bool _resetsecurity;

        /// <summary>
        /// Indicates if to Reset Password
        /// </summary>
        [DataMember(Name = "ResetSecurity")]
        public bool ResetSecurity
        {
            get { return _resetsecurity; }
            set
            {
                _resetsecurity = value;
            }
        }

        /// <summary>
        /// Null until assigned; no check ties this handler to the Engine above.
        /// </summary>
        private ServiceHandler _targetservicehandler;

        /// <summary>
        /// ServiceHandler for which the password is to be modified
        /// </summary>
        [DataMember(Name = "TargetServiceHandler")]
        public ServiceHandler TargetServiceHandler
        {
            get { return _targetservicehandler; }
            set
            {
                _targetservicehandler = value;
            }
        }
        #endregion DataContract Members
    }
}
