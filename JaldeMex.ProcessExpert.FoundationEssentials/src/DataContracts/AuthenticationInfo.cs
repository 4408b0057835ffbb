// What a successful log-on gives: the session's token, the user it stands for and whether the
// user has access to the product.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class AuthenticationInfo
    {
        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public IUser User { get; set; }

        /// <summary>Whether the user is one of the product's users (has a role in it).</summary>
        [DataMember]
        public bool IsPesUser { get; set; }
    }
}
