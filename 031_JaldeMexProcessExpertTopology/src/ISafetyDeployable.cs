using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Security;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for a deployable.
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface ISafetyDeployable : IEntity, IExternalizable
    {
        /// <summary>
        /// Retrieve the Safety signature.
        /// </summary>
        /// <returns>Safety signature</returns>
        string GetSafetySignature();

        /// <summary>
        /// This method will compile the safety programs and
        /// will update the signatures.
        /// </summary>
        void CompileAndUpdateSafetySignature();

        /// <summary>
        /// Synchronize the safety folder for offline and Online safety protection.
        /// </summary>
        void SynchronizeOfflineAndOnlineSafetyProtection();

        /// <summary>
        /// Method to generate a random number.
        /// </summary>
        /// <param name="identifier">Random number</param>
        /// <returns>True if safety protection is enabled else returns false</returns>
        bool IsSafetyProtectionEnabled(out string identifier);

        /// <summary>
        /// To check whether the deployable is safety protected.
        /// </summary>
        /// <returns>True or false</returns>
        bool IsDeployableSafetyProtected();

        /// <summary>
        /// To verify the Safety password
        /// </summary>
        /// <param name="safetySecretPhase">Safety secret password</param>
        /// <returns>True or false</returns>
        bool ValidateSafetyPassword(SecureString safetySecretPhase);

        /// <summary>
        /// To Check Deploy operation is for safety protection or not
        /// </summary>
        /// <returns>True or false </returns>
        bool IsSafetyProtectionDeploy();

        /// <summary>
        /// To get the online safety protection.
        /// </summary>
        /// <returns>Online safety protection</returns>
        string GetOnlineSafetyProtection();

        /// <summary>
        /// To get the old offline safety protection.
        /// </summary>
        /// <returns>Old offline safety protection</returns>
        string GetOfflineOldSafetyProtection();

        /// <summary>
        /// To get the new offline safety protection.
        /// </summary>
        /// <returns>New offline safety protection</returns>
        string GetOfflineNewSafetyProtection();

        /// <summary>
        /// To check whether the safety password was changed after the executable was built.
        /// </summary>
        /// <returns>True or false</returns>
        bool IsSafetyPasswordChangedAfterExecutableBuilt();

        /// <summary>
        /// To validate the online safety protection
        /// </summary>
        /// <param name="safetySecretPhase">Safety secret password</param>
        /// <returns>True or false</returns>
        bool ValidateOnlineSafetyProtection(SecureString safetySecretPhase);

        /// <summary>
        /// To lock for modification
        /// </summary>
        void LockForModification();
    }
}
