using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Repository;
using System;
using System.Runtime.Serialization;
using System.Security;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface to define a safe service handler.
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface ISafeEngine : IEntity, IExternalizable
    {
        /// <summary>
        /// Gets or sets a value indicating whether to enforce security or not.
        /// </summary>
        [DataMember]
        bool EnforceSafetySecurity
        {
            // Serialized with the entity; changing its meaning affects stored projects and data
            // exchanged through the data interface.
            get;
            // Turning this off is also reachable through UpdateControllerSafetyPassword with
            // disableSafetySecurity set.
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if service is protected or not.
        /// </summary>
        [DataMember]
        bool IsSafetyProtected
        {
            // Persisted protection state; it can differ from the controller's actual state until a
            // sync or deploy happens.
            get;
            // Set when the safety application is locked or unlocked, so it should follow
            // LockOrUnlockSafetyApplication results.
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the offline and online safety passwords are mismatched.
        /// </summary>
        [DataMember]
        bool IsOfflineAndOnlineSafetyPasswordMismatch
        {
            // True when the offline and online safety passwords differ; password operations then
            // need to say which copy they target, as ValidateSafetyPassword does with
            // isOnlineCopy.
            get;
            // Persisted, so the mismatch survives save and reload until passwords are brought back
            // in line.
            set;
        }      

        /// <summary>
        /// To save the configuration changes which were done in online mode.
        /// </summary>
        /// <param name="xefFilePath">config file information.</param>
        /// <returns>Result of the autodetect operation</returns>
        Result SaveConfigurationChanges(string xefFilePath);

        /// <summary>
        /// Method to change the safety password for Safety data block.
        /// </summary>
        /// <param name="oldPassword"> old password</param>
        /// <param name="newPassword">new password</param>
        /// <param name="disableSafetySecurity">Disables Safety Password security</param>
        /// <returns>Result of the operation</returns>
        Result UpdateControllerSafetyPassword(SecureString oldPassword, SecureString newPassword, bool disableSafetySecurity);

        /// <summary>
        /// Method to validate the safety password phrase.
        /// </summary>
        /// <param name="password">safety password</param>
        /// <param name="isOnlineCopy"> true if it is to be checked for online safety copy else false</param>
        /// <returns>Result</returns>
        Result ValidateSafetyPassword(SecureString password, bool isOnlineCopy);

        /// <summary>
        ///  Method to generate Random number for safety password reset.
        /// </summary>
        /// <param name="content">content of engine.</param>
        /// <param name="isForDeployedStu">set to true if the random number needs to be generated for deployed project.</param>
        /// <returns> returns the random number generated.</returns>
        string GenerateRandomNumberForSafetyPasswordReset(Content content, bool isForDeployedStu = false);

        /// <summary>
        /// Locks the safety app with provided password.
        /// </summary>
        /// <param name="password">Safety password</param>
        /// <param name="isOnline">true if online copy to be locked else false</param>
        /// <param name="isFromProject">true if request comes from the project else for violation correction</param>
        /// <param name="isLock"> true if lock else false</param>
        /// <returns>Result of the operation</returns>
        Result LockOrUnlockSafetyApplication(SecureString password, bool isOnline, bool isFromProject, bool isLock);

        /// <summary>
        /// Switch the Online Safety Application to Maintenance mode
        /// </summary>
        /// <returns>Result of the operation</returns>
        Result SwitchToSafetyOrMaintenanceMode(bool isSwitchToSafety);
        
        /// <summary>
        /// To check whether safecomponents are present or not.
        /// </summary>
        /// <returns>Returns true if safecomponent is not present else false</returns>
        bool CheckForSafetyProtectionAndNotify();

        /// <summary>
        /// To Delete references to mapped modules.
        /// </summary>
        void Delete();

        /// <summary>
        /// Method to retrieve the safety deployable mapped.
        /// </summary>
        /// <returns>Safety project.</returns>
        string GetMappedSafetyProject();
    }
}
