/*
 * Stores, reads and removes SecureString passwords in the current session's data under keys chosen
 * by the caller. All three methods must use the same key string to reach the same entry.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization
{
    public static class SessionPasswordTemplateHelper
    {
        [SuppressMessage("Microsoft.Design",
          "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]

        public static void StoreSystemSessionPassword(string key, SecureString password)
        {
            // The password object goes to Session.WriteData as given; what a repeated key does is
            // up to the session.
            SvcExecutionContext.Current.Info.Session.WriteData(key, password);
        }


        [SuppressMessage("Microsoft.Design",
          "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static SecureString RetrieveSessionPassword(string key)
        {
            object obj = SvcExecutionContext.Current.Info.Session.ReadData(key);
            // A null read gives null. A stored value that is not a SecureString makes the cast
            // throw InvalidCastException.
            return obj != null ? (SecureString) obj : null;
        }

        [SuppressMessage("Microsoft.Design",
          "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]

        public static void ClearSystemSessionPassword(string key)
        {
            SvcExecutionContext.Current.Info.Session.RemoveData(key);
        }
    }
}
