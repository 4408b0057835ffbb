namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>The user of a session the server opens for its own work, named by the caller.</summary>
    public class SystemInternalUser : UserInfo
    {
        public SystemInternalUser(string loginId, string displayName)
        {
            this.LoginId = loginId;
            this.DisplayName = displayName;
        }
    }
}
