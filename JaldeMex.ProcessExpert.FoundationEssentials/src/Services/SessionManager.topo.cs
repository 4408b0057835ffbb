using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>A session's user as the domain lists the users working on a system.</summary>
    public partial class UserInfo : IUser
    {
        /// <summary>The server the session is open on: this machine.</summary>
        public string ServerName
        {
            get { return System.Environment.MachineName; }
        }

        public List<string> Actions { get; } = new List<string>();

        public IList<string> RoleDescription { get; } = new List<string>();

        IList<string> IUser.Roles
        {
            get { return this.Roles; }
        }
    }
}
