// The user logged on to a console or client: who, on which server, and what the user's roles allow.
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    public interface IUser
    {
        string LoginId { get; }

        string DisplayName { get; }

        string ServerName { get; }

        /// <summary>The actions the user's roles allow ("Server": run the server's console commands).</summary>
        IList<string> Actions { get; }

        IList<string> Roles { get; }

        IList<string> RoleDescription { get; }
    }

    public class LoggedInUser : IUser
    {
        public string LoginId { get; set; }

        public string DisplayName { get; set; }

        public string ServerName { get; set; }

        public IList<string> Actions { get; } = new List<string>();

        public IList<string> Roles { get; } = new List<string>();

        public IList<string> RoleDescription { get; } = new List<string>();

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.DisplayName) ? this.LoginId : this.DisplayName;
        }
    }
}
