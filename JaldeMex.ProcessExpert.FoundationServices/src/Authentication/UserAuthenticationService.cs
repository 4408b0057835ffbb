using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationServices.Authentication
{
    /// <summary>
    /// The log-ons this process holds, by the name of the server they were made on ("localhost").
    /// </summary>
    public static class UserAuthenticationService
    {
        public static IDictionary<string, AuthenticationInfo> AllTokens { get; } = new Dictionary<string, AuthenticationInfo>();
    }
}
