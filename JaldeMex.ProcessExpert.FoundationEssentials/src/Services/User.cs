namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>The user of a session the server opens for its own work.</summary>
    public class User : UserInfo
    {
    }
}
