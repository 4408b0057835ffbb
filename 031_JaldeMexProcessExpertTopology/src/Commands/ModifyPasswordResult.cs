/*
 * Carries password-change input to a secured handler and carries its outcome back.
 * ModifyPasswordInformation is handed to the handler's ModifyPassword, and ModifyPasswordResult is
 * the serializable result the password command returns to its caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    /// <summary>
    /// The password command fills only the two passwords and the project-file, reset and temporary
    /// flags; it leaves the other members at their defaults.
    /// </summary>
    public class ModifyPasswordInformation
    {
        public SecureString OldPassword { get; set; }

        public SecureString NewPassword { get; set; }

        public bool IsUpdatePasswordInProjectFile { get; set; }

        public bool IsUpdatePasswordInProjectSuccess { get; set; }

        public bool ResetSecurity { get; set; }

        public bool IsTemporaryPassword { get; set; }

        public bool UpdatePasswordProjectClient { get; set; }

        public string ServerFilename { get; set; }

        public string ConnectionAddress { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ModifyPasswordResult : ManagePasswordResult
    {
        [DataMember]
        public bool IsProtected { get; set; }

        [DataMember]
        public bool EnforceSecurity { get; set; }

        [DataMember]
        public bool SyncFailed { get; set; }

        [DataMember]
        public string SyncFailureMessage { get; set; }

        /// <summary>
        /// Read by the password command: when a project-file update was requested, this flag makes
        /// the transaction complete with warnings.
        /// </summary>
        [DataMember]
        public bool IsUpdatePasswordFileFailed { get; set; }

        [DataMember]
        public bool IsUpdatePasswordProjectClient { get; set; }

        [DataMember]
        public string FailureMessage { get; set; }

        [DataMember]
        public string ServerFilename { get; set; }

        [DataMember]
        public string ConnectionAddress { get; set; }
    }
}
