/*
 * Changes or clears the password of a secured service handler on an engine. Execute uses the
 * explicitly chosen handler or the engine's first secured one, names a transaction after the
 * operation and runs the inherited password validation. Only if validation passes does it lock the
 * handler, convert the plain strings to secure strings and pass them with the flags to the
 * handler's ModifyPassword. The handler's result is returned; if validation fails, the result
 * carrying the validation messages is returned instead.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    // To reduce the conflicts between namespace and type Deploy.
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Deploy.")]
    public class ModifyPassword : ModifyTopologyPassword
    {
        [DataMember]
        public IEngine Engine { get; set; }

        [DataMember]
        public bool UpdatePasswordInProjectFile { get; set; }

        [DataMember]
        public bool ResetSecurity { get; set; }

        /// <summary>
        /// When set, it must implement ISecuredServiceHandler, since Execute casts it directly;
        /// when null, the engine's first secured handler is used.
        /// </summary>
        [DataMember]
        public ServiceHandler TargetServiceHandler { get; set; }

        #region Command Overloads

        public override Result Execute()
        {
            var applicationList = Engine.ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            ISecuredServiceHandler secureServiceHandler = null;
            if (applicationList.Count > 0)
            {
                if (TargetServiceHandler == null)
                {
                    secureServiceHandler = applicationList.First();
                }
                else
                {
                    secureServiceHandler = (ISecuredServiceHandler)TargetServiceHandler;
                }

                ServiceHandler serviceHandler = secureServiceHandler as ServiceHandler;

                string serviceHandlerName = serviceHandler.Engine.Identifier;
                if (TargetServiceHandler != null)
                {
                    // An explicit target adds the handler's identifier, so the record reads e.g.
                    // "Manage Password E1 [H1]" instead of "Manage Password E1".
                    serviceHandlerName = serviceHandlerName + " [" + serviceHandler.Identifier + "]";
                }
                
                // A null or empty new password means clearing it. The name chosen here is used
                // both in the record and as the lock reason.
                string operation = string.IsNullOrEmpty(NewPassword) ? "Clear Password" : "Manage Password";

                using (var tr = new TransactionRecord(operation, serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", operation, serviceHandlerName), secureServiceHandler.ServiceType, false))
                {
                    var result = new ModifyPasswordResult { IsSuccess = true };

                    // ValidateAllPasswords returns true when any check failed, so this branch is
                    // the success path.
                    if (!ValidateAllPasswords(result))
                    {
                        // Empty strings become null, not empty secure strings.
                        SecureString oldPassword = !string.IsNullOrEmpty(OldPassword) ? EncryptorRsa.StringToSecureString(OldPassword) : null;
                        SecureString newPassword = !string.IsNullOrEmpty(NewPassword) ? EncryptorRsa.StringToSecureString(NewPassword) : null;

                        var information = new ModifyPasswordInformation
                        {
                            NewPassword = newPassword,
                            OldPassword = oldPassword,
                            IsUpdatePasswordInProjectFile = UpdatePasswordInProjectFile,
                            ResetSecurity = ResetSecurity,
                            IsTemporaryPassword = IsTemporaryPassword
                        };

                        // The handler is locked for modification, with the operation as the
                        // reason, before the password change is requested.
                        serviceHandler.LockForModification(serviceHandler.Identifier, operation);

                        result = secureServiceHandler.ModifyPassword(information);

                        tr.Complete = true;

                        // A project-file update that was requested but failed still completes the
                        // record, flagged with warnings.
                        if (UpdatePasswordInProjectFile && result.IsUpdatePasswordFileFailed)
                        {
                            tr.CompleteWithWarnings = true;
                        }

                        return result;
                    }

                    // Validation failed: the record stays incomplete, the audit step is marked
                    // failed, and the returned result holds the validation flags and messages.
                    tr.Complete = false;
                    SvcExecutionContext.Current.AuditProvider.Failed();
                    return result;
                }
            }

            // Reached only when the engine has no secured handler, so secureServiceHandler is
            // still null here and both flags come out false.
            return new ModifyPasswordResult { IsSuccess = true, EnforceSecurity = secureServiceHandler != null && secureServiceHandler.EnforceSecurity, IsProtected = secureServiceHandler != null && secureServiceHandler.IsProtected };
        }

        public override void Initialize()
        {
            this.DisplayName = "Change Password";
        }
        #endregion Command Overloads
    }
}
