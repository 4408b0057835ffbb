/*
 * Serializable holder that pairs an entity identifier with a password string and a verification
 * flag. It has no logic of its own, and its setters store values unchanged.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Invalid password from IFT ID 1571942
    /// </summary>
    [DataContract(Name = "SafetyPasswordInfo", Namespace = "JaldeMex.ProcessExpert.Core.Helper")]
    public class SafetyPasswordInfo
    {
        #region Properties
        private string _entityidentifier;
        private string _entitypassword;
        /// <summary>
        /// Defaults to false, so an instance returned without setting this flag reads as not
        /// verified.
        /// </summary>
        private bool _ispasswordverificationsuccess;

        [DataMember(Name = "EntityIdentifier")]
        public string EntityIdentifier
        {
            get { return _entityidentifier; }
            set { _entityidentifier = value; }
        }

        [DataMember(Name = "EntityPassword")]
        public string EntityPassword
        {
            get { return _entitypassword; }
            set { _entitypassword = value; }
        }

        [DataMember(Name = "IsPasswordVerificationSuccess")]
        public bool IsPasswordVerificationSuccess
        {
            get { return _ispasswordverificationsuccess; }
            set { _ispasswordverificationsuccess = value; }
        }
        #endregion
    }
}
