namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Who is logged on to this application.
    /// </summary>
    public interface ILogonService
    {
        UserInfo LoggedInUser { get; }
    }
}
