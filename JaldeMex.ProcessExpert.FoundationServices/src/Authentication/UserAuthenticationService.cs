using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.FoundationServices.Authentication
{
    /// <summary>
    /// Logs users on to the server. A log-on first checks out the role-based access feature from
    /// the licence manager; only then are the credentials checked against the users of the
    /// server's settings: the "authentication/users" section gives each user's password hash
    /// (<see cref="SecurityHelper.ComputeHash"/>), "authentication/roles" the user's roles, comma
    /// separated. A user with a role is one of the product's users.
    /// </summary>
    public class UserAuthenticationService
    {
        public const string LogOnFeature = "RBAC";

        public const string LogOnFeatureVersion = "04.70";

        /// <summary>
        /// The log-ons this process holds, by the name of the server they were made on ("localhost").
        /// </summary>
        public static IDictionary<string, AuthenticationInfo> AllTokens { get; } = new Dictionary<string, AuthenticationInfo>();

        /// <summary>Whether the log-on unlocks a locked session rather than opening one.</summary>
        public bool IsLock { get; set; }

        /// <summary>The machine the log-on comes from.</summary>
        public string ClientHostName { get; set; }

        /// <summary>
        /// The log-on of <paramref name="userId"/>, or null when the licence manager refuses the
        /// feature or the credentials are wrong.
        /// </summary>
        public AuthenticationInfo LogOn(string userId, SecureString password)
        {
            var hub = ServiceHub.Instance;
            if (!CheckOutLogOnFeature(userId, this.ClientHostName).IsSuccess)
            {
                return null;
            }

            if (string.IsNullOrEmpty(userId) || password == null)
            {
                return null;
            }

            string expected = Setting("authentication/users", userId);
            if (expected == null || !string.Equals(expected, SecurityHelper.ComputeHash(Plain(password)), StringComparison.Ordinal))
            {
                return null;
            }

            var user = new LoggedInUser { LoginId = userId, DisplayName = userId, ServerName = System.Environment.MachineName };
            foreach (string role in RolesOf(userId))
            {
                user.Roles.Add(role);
            }

            hub.Logger.Info("{0} of {1} from {2}", this.IsLock ? "Unlock" : "Log-on", userId, this.ClientHostName);
            return new AuthenticationInfo { Token = Guid.NewGuid().ToString("N"), User = user, IsPesUser = user.Roles.Count > 0 };
        }

        /// <summary>
        /// Asks the licence manager for the log-on feature, for a log-on or a client session of
        /// <paramref name="userId"/> from <paramref name="host"/>; a refusal is logged.
        /// </summary>
        public static Result CheckOutLogOnFeature(string userId, string host)
        {
            var hub = ServiceHub.Instance;
            Result licence = hub.LicenseManager.CheckoutFeature(new CheckoutFeatureDescription { FeatureName = LogOnFeature, FeatureVersion = LogOnFeatureVersion })
                ?? new Result { IsSuccess = false, ReasonForFailure = "The licence manager did not answer." };
            if (!licence.IsSuccess)
            {
                hub.Logger.Warn("Log-on of {0} from {1} refused: {2}", userId, host, licence.ReasonForFailure);
            }

            return licence;
        }

        /// <summary>The roles the server's settings give the user; none for an unknown user.</summary>
        public static IList<string> RolesOf(string userId)
        {
            return (Setting("authentication/roles", userId ?? string.Empty) ?? string.Empty).Split(',').Select(r => r.Trim()).Where(r => r.Length > 0).ToList();
        }

        private static string Setting(string path, string name)
        {
            IServiceConfiguration configuration = ServiceHub.Instance.Configuration;
            try
            {
                return configuration == null ? null : configuration.GetParameterValue(path, name);
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        private static string Plain(SecureString password)
        {
            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
