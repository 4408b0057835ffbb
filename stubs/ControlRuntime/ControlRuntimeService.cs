// Stand-in for the controller runtime's service on a station (the secured application the
// controller system places on a station's hardware; it can't be had here): its password, safety
// lock and safety/maintenance mode go to the stand-in engine at the station's address.
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;

namespace ControlRuntime
{
    /// <summary>
    /// Each setter stores its persisted field and passes the new and old values to OnModified.
    /// Every call looks up the engine by the station's first Ethernet socket address, or by an
    /// empty key when the station has none. ModifyPassword sets IsProtected by whether the engine
    /// then holds a password, and every result returned reports success.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "ControlRuntime")]
    public class ControlRuntimeService : ServiceHandler, ISecuredServiceHandler
    {
        [Persistent]
        [DataMember(Name = "EnforceSecurity")]
        private bool enforceSecurity;

        [Persistent]
        [DataMember(Name = "IsProtected")]
        private bool isProtected;

        [Persistent]
        [DataMember(Name = "ServiceType")]
        private string serviceType;

        public ControlRuntimeService(Equipment parent, string identifier)
            : base(parent)
        {
            Identifier = identifier;
            ServiceType = "Control Runtime";
        }

        public bool EnforceSecurity
        {
            get { return enforceSecurity; }
            set { var old = enforceSecurity; enforceSecurity = value; OnModified("EnforceSecurity", value, old); }
        }

        public bool IsProtected
        {
            get { return isProtected; }
            set { var old = isProtected; isProtected = value; OnModified("IsProtected", value, old); }
        }

        public string ServiceType
        {
            get { return serviceType; }
            set { var old = serviceType; serviceType = value; OnModified("ServiceType", value, old); }
        }

        private global::ControlRuntime.Engine Runtime => global::ControlRuntime.Engine.At(((StationNode)this.Engine).EthernetSockets.Select(socket => socket.Address).FirstOrDefault());

        private static string Plain(SecureString password) => password == null ? null : new NetworkCredential(string.Empty, password).Password;

        public ModifyPasswordResult ModifyPassword(ModifyPasswordInformation modifyPasswordInformation)
        {
            Runtime.Password = Plain(modifyPasswordInformation.NewPassword);
            IsProtected = Runtime.Password != null;
            return new ModifyPasswordResult { IsSuccess = true, IsProtected = IsProtected, EnforceSecurity = EnforceSecurity };
        }

        public string GenerateRandomNumber()
        {
            return new System.Random().Next(100000, 1000000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public ValidatePasswordResult ValidatePassword(SecureString oldPassword, bool isTemporaryPassword)
        {
            return new ValidatePasswordResult { IsSuccess = true, IsValidPassword = Plain(oldPassword) == Runtime.Password, IsTemporaryPassword = isTemporaryPassword };
        }

        public bool IsEngineProtected()
        {
            return Runtime.Password != null;
        }

        public SafeSignatureResult CompareSafetySignatures(ISafetyDeployable deployable, bool reDeployLastProject)
        {
            return new SafeSignatureResult { IsSuccess = true };
        }

        public Result LockOrUnlockSafety(IEngine engine, bool isLockSafety)
        {
            Runtime.SafetyLocked = isLockSafety;
            return new Result { IsSuccess = true };
        }

        public Result SwitchToSafetyOrMaintenanceMode(IEngine engine, bool IsSwitchToSafety)
        {
            Runtime.SafetyMode = IsSwitchToSafety;
            return new Result { IsSuccess = true };
        }
    }
}
