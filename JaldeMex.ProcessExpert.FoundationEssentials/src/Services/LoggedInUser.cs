// The user logged on to a console or client: who, on which server, and what the user's roles allow.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    public interface IUser
    {
        string LoginId { get; }

        string DisplayName { get; }

        string ServerName { get; }

        /// <summary>The actions the user's roles allow ("Server": run the server's console commands).</summary>
        List<string> Actions { get; }

        IList<string> Roles { get; }

        IList<string> RoleDescription { get; }
    }

    [Serializable]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials")]
    public class LoggedInUser : IUser
    {
        [DataMember]
        public string LoginId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public List<string> Actions { get; private set; } = new List<string>();

        [DataMember]
        public IList<string> Roles { get; private set; } = new List<string>();

        [DataMember]
        public IList<string> RoleDescription { get; private set; } = new List<string>();

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.DisplayName) ? this.LoginId : this.DisplayName;
        }
    }
}
