// What a successful log-on gives: the session's token, the user it stands for and whether the
// user has access to the product.
namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    public class AuthenticationInfo
    {
        public string Token { get; set; }

        public IUser User { get; set; }

        /// <summary>Whether the user is one of the product's users (has a role in it).</summary>
        public bool IsPesUser { get; set; }
    }
}
