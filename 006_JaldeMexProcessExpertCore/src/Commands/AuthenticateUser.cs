/*
 * A serializable command carrying a user name, a password, a token target string and a
 * locked-window flag, each through a plain get/set property under its DataMember wire name. No
 * value is checked or transformed here, and Initialize does nothing, so any validation has to
 * happen wherever the command is handled.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "AuthenticateUser", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class AuthenticateUser : StaticTargetCommand
    {
        private string _username;
        private string _tokentarget;
        /// <summary>
        /// The password is held as an ordinary string and, being a DataMember, is included whenever
        /// the command is serialized.
        /// </summary>
        private string _password;
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        private bool _islockedwindow;
        [DataMember(Name = "UserName")]
        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }
        [DataMember(Name = "TokenTarget")]
        public string TokenTarget
        {
            get
            {
                return _tokentarget;
            }
            set
            {
                _tokentarget = value;
            }
        }
        [DataMember(Name = "Password")]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }
        [DataMember(Name = "IsLockedWindow")]
        public bool IsLockedWindow
        {
            get
            {
                return _islockedwindow;
            }
            set
            {
                _islockedwindow = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
