// What a successful log-on gives: the session's token and the user it stands for.
namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    public class AuthenticationInfo
    {
        public string Token { get; set; }

        public IUser User { get; set; }
    }
}
