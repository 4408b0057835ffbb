using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Commands;
using System.Runtime.Serialization;
using System.Security;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface to define a secured service handler.
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface ISecuredServiceHandler
    {
        /// <summary>
        /// Gets or sets a value indicating whether to enforce security or not.
        /// </summary>
        [DataMember]
        bool EnforceSecurity
        {
            // Serialized member; the setter alone does not lock the engine, it only records
            // whether security is to be enforced.
            get;
            // Kept separate from IsProtected so enforcement and actual protection state can
            // differ.
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if service is protected or not.
        /// </summary>
        [DataMember]
        bool IsProtected
        {
            // Protection flag as stored on the handler; IsEngineProtected is the call that asks
            // about the engine itself.
            get;
            // Settable so ModifyPassword and reset flows can update the stored state.
            set;
        }

        /// <summary>
        /// Gets or sets the service type.
        /// </summary>
        [DataMember]
        string ServiceType
        {
            // Free-form string identifying the service kind; values are not constrained by the
            // type.
            get;
            // Serialized, so renaming existing values breaks stored data that still holds the old
            // text.
            set;
        }

        /// <summary>
        /// Method to change the password for protected service.
        /// </summary>
        /// <param name="modifyPasswordInformation">Modify service password</param>
        /// <returns>Result of the operation</returns>
        ModifyPasswordResult ModifyPassword(ModifyPasswordInformation modifyPasswordInformation);

        /// <summary>
        ///  Method to generate Random number for password reset.
        /// </summary>
        /// <returns> returns the random number generated.</returns>
        string GenerateRandomNumber();

        /// <summary>
        /// Method to validate and return if password protection is enabled on the service.
        /// </summary>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="isTemporaryPassword">The temporary password</param>
        /// <returns>Object of the class ValidatePasswordResult</returns>
        ValidatePasswordResult ValidatePassword(SecureString oldPassword, bool isTemporaryPassword);

        /// <summary>
        /// To check if the given engine is locked.
        /// </summary>
        /// <returns>True if the engine is protected else false</returns>
        bool IsEngineProtected();
                        
        /// <summary>
        /// Calls the safety engine to validate and compare safes signatures.
        /// </summary>
        /// <param name="deployable">Deployable object</param>
        /// <param name="reDeployLastProject">True if it is redeploy</param>
        /// <returns>Result of the signature comparison</returns>
        SafeSignatureResult CompareSafetySignatures(ISafetyDeployable deployable,  bool reDeployLastProject);

        /// <summary>
        /// Locks or Unlocks safety application.
        /// </summary>
        /// <param name="engine">engine</param>
        /// <param name="isLockSafety">The safety passoword</param>
        /// <returns>safety result.</returns>
        Result LockOrUnlockSafety(IEngine engine, bool isLockSafety);

        /// <summary>
        /// Method to switch the safety application status
        /// </summary>
        /// <param name="engine">Online Engine</param>
        /// <param name="IsSwitchToSafety">Closing/Opening a Safety Processor with old Safety Data</param>
        /// <returns>Result of the operation</returns>
        Result SwitchToSafetyOrMaintenanceMode(IEngine engine, bool IsSwitchToSafety);
    }
}
