/*
 * Keeps per-target logon state in the current user's registry, under the product key's RBAC subkey
 * plus the target name, so separate windows and processes of the dashboard can see the same state.
 * Every accessor first calls GetKey, which opens or creates that subkey. Simple flags (progress,
 * user-info visibility, maintenance, logon state) are written as values and read back by parsing
 * their text, so a value that is missing or unreadable turns into a default. The token and a
 * line-based serialization of the user are stored encrypted, and clearing them also removes the
 * matching PassKeyGenerator credentials and the in-memory entries in
 * UserAuthenticationService.AllTokens.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.CommonResources;
    using JaldeMex.ProcessExpert.Utilities.TokenSecurity;
    using JaldeMex.ProcessExpert.Utilities;

    using Microsoft.Win32;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Enumerators;
    using JaldeMex.ProcessExpert.FoundationServices.Authentication;

    /// <summary>
    /// An helper to provide the various controls the data they need.
    /// </summary>
    public static class AuthenticationHelper
    {
        public static void SetProgress(string targetName, bool isBusy)
        {
            RegistryKey key = GetKey(targetName);
            key.SetValue("ProgressState", isBusy);
        }

        public static void SetUserInfoState(string targetName, bool isVisible)
        {
            RegistryKey key = GetKey(targetName);
            key.SetValue("UserInfoVisibilityState", isVisible);
        }

        public static void SetMaintenanceModeState(string targetName, bool isInMaintenanceMode)
        {
            RegistryKey key = GetKey(targetName);
            key.SetValue("Maintenance", isInMaintenanceMode);
        }

        public static bool GetProgress(string targetName)
        {
            RegistryKey key = GetKey(targetName);
            // A missing value (the key was just created or never set) means not busy; text that
            // does not parse as a boolean also yields false.
            object returnValue = key.GetValue("ProgressState");
            if (returnValue == null)
            {
                return false;
            }

            bool isBusy;
            return bool.TryParse(returnValue.ToString(), out isBusy) ? isBusy : false;
        }

        /// <summary>
        /// Blocks the calling thread until the flag is false, for at most a minute, so a flag left
        /// true by a process that exited does not hang the caller.
        /// </summary>
        public static void WaitForProgressToComplete(string targetName)
        {
            // 600 polls of 100 ms each give the one-minute cap; the postfix decrement means the
            // loop checks one poll past zero before it gives up.
            int pollsLeft = 600;
            while (GetProgress(targetName) && pollsLeft-- > 0)
            {
                // Wait a bit - other window probably is displaying progress with the login info
                // For example, if UAC disabled, it takes a bit of time to login with local credentials
                // So, we need to let the other window to show the result first
                Thread.Sleep(100);
            }
        }

        public static void SetState(string targetName, LogonState state)
        {
            RegistryKey key = GetKey(targetName);
            key.SetValue("CurrentState", state);
        }

        public static LogonState GetState(string targetName)
        {
            RegistryKey key = GetKey(targetName);
            object returnValue = key.GetValue("CurrentState");
            if (returnValue == null)
            {
                return LogonState.Undefined;
            }

            LogonState state;
            // Parsing ignores case; a missing value or an unknown name both give Undefined, which
            // callers can treat as never logged on.
            return Enum.TryParse(returnValue.ToString(), true, out state) ? state : LogonState.Undefined;
        }

        public static void SaveAuthenticationInfo(string targetName, AuthenticationInfo info)
        {
            // A null info writes nothing, so any earlier token and user stay as they were.
            if (info == null)
            {
                return;
            }
            
            RegistryKey key = GetKey(targetName);
            // Each encryption gets the target name plus a suffix; DeleteAuthInfo passes these same
            // suffixed names to PassKeyGenerator.DeleteCredentials when it clears them.
            var encrypted = Crypto.Encrypt(info.Token, targetName + "_Token");
            key.SetValue("Token", encrypted);
            var userInfo = Crypto.Encrypt(GetUserAsString(info.User), targetName + "_UserInfo");
            key.SetValue("LoggedInUser", userInfo);

            // LastLoggedInUser is written to the product key itself rather than to the per-target
            // RBAC subkey, so clearing the RBAC subtree leaves it in place.
            var hklm = Registry.CurrentUser;
            var regKey = hklm.CreateSubKey(Constants.RegistryKey);
            if (regKey == null)
            {
                return;
            }
            
            regKey.SetValue("LastLoggedInUser", info.User.LoginId);
            
        }

        public static IUser GetUserInfo(string targetName)
        {
            RegistryKey key = GetKey(targetName);
            var userInfo = key.GetValue("LoggedInUser") as string;
            if (string.IsNullOrWhiteSpace(userInfo))
            {
                return null;
            }
            
            // An empty or whitespace-only decryption result is treated as no stored user, the same
            // as a missing value.
            var userInfoString = Crypto.Decrypt(userInfo, targetName + "_UserInfo");
            if (string.IsNullOrWhiteSpace(userInfoString))
            {
                return null;
            }

            var user = new LoggedInUser();
            var userItems = userInfoString.Split(new[] { "\r\n" }, StringSplitOptions.None);
            // With fewer than four lines the method returns a LoggedInUser with no fields set
            // rather than null.
            if (userItems.Length < 4)
            {
                return user;
            }

            user.LoginId = userItems[0];
            user.DisplayName = userItems[1];
            user.ServerName = userItems[2];
            var actions = userItems[3].Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var actionItem in actions)
            {
                user.Actions.Add(actionItem);
            }

            var roles = userItems[4].Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var roleItem in roles)
            {
                user.Roles.Add(roleItem);
            }

            var roleDesc = userItems[5].Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var roledesItem in roleDesc)
            {
                user.RoleDescription.Add(roledesItem);
            }

            return user;
        }

        public static void ClearAuthenticationInfo(string targetName)
        {
            // The in-memory token is removed before the registry copy, so both are cleared for
            // this target only.
            if (UserAuthenticationService.AllTokens.ContainsKey(targetName))
            {
                UserAuthenticationService.AllTokens.Remove(targetName);
            }

            DeleteAuthInfo(targetName);
        }

        public static void ClearAuthenticationInfo()
        {
            // This overload drops every cached token and the whole RBAC subtree, covering all
            // targets at once.
            UserAuthenticationService.AllTokens.Clear();

            string rbacPath = Constants.RegistryKey + @"\RBAC";
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(rbacPath);
            }
            catch (ArgumentException)
            {
                // the key may not exist so fail gracefully
            }
        }
        
        private static string GetUserAsString(IUser userObj)
        {
            var user = userObj as LoggedInUser;

            if (user == null)
            {
                // Anything that is not a LoggedInUser serializes to an empty string, which
                // GetUserInfo later reads as no user.
                return string.Empty;
            }

            var userInfo = new StringBuilder();
            userInfo.AppendLine(user.LoginId);
            userInfo.AppendLine(user.DisplayName);
            userInfo.AppendLine(user.ServerName);
            // Each item gets a leading colon, so an empty list leaves a blank line that splits
            // into no entries.
            foreach (var actionItem in user.Actions)
            {
                userInfo.Append(":" + actionItem);
            }

            userInfo.AppendLine();
            foreach (var roleItem in user.Roles)
            {
                userInfo.Append(":" + roleItem);
            }

            userInfo.AppendLine();
            foreach (var roleDescItem in user.RoleDescription)
            {
                userInfo.Append(":" + roleDescItem);
            }

            return userInfo.ToString();
        }

        private static void DeleteAuthInfo(string targetName)
        {
            RegistryKey key = GetKey(targetName);
            // The values are blanked rather than deleted, so the key stays in place and
            // GetUserInfo sees an empty string and returns null.
            key.SetValue("Token", string.Empty);
            key.SetValue("LoggedInUser", string.Empty);
            key.SetValue("CurrentState", LogonState.LoggedOut);
            PassKeyGenerator.DeleteCredentials(targetName + "_Token");
            PassKeyGenerator.DeleteCredentials(targetName + "_UserInfo");
        }

        private static RegistryKey GetKey(string targetName)
        {
            string keyName = Constants.RegistryKey + @"\RBAC\" + targetName;
            // CreateSubKey opens the key if it already exists and creates it otherwise, so readers
            // never receive null for a target that was never written.
            return Registry.CurrentUser.CreateSubKey(keyName);
        }

        public static void SaveClient(string targetName, IList<string> clientIds)
        {
            // A null list leaves the stored clients unchanged, whereas an empty list stores an
            // empty string, which GetClients reads back as an empty list.
            if (clientIds == null)
            {
                return;
            }

            RegistryKey key = GetKey(targetName);

            var allClients = new StringBuilder();
            foreach (var clientItem in clientIds)
            {
                // Each ID is followed by a comma, so ["A","B"] is stored as "A,B,"; GetClients
                // drops the trailing empty entry when it reads this back.
                allClients.Append(clientItem + ",");
            }

            key.SetValue("ClientsConnected", allClients.ToString());
        }

        public static IList<string> GetClients(string targetName)
        {
            RegistryKey key = GetKey(targetName);
            object value = key.GetValue("ClientsConnected");
            if (value == null)
            {
                return new List<string>();
            }
            
            // A value of any type other than string is treated as having no clients.
            var valueStr = value as string;
            if (valueStr != null)
            {
                return valueStr.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            return new List<string>();
        }

        public static string GetToken(string targetName)
        {
            // This returns the encrypted text exactly as SaveAuthenticationInfo stored it; it is
            // not decrypted here.
            return GetKey(targetName).GetValue("Token") as string;
        }
    }
}
