using System.Diagnostics.CodeAnalysis;
using System.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// The SessionPassword class has the static methods to store the password of the System in Session.
    /// </summary>
    public static class SessionPasswordSystemHelper
    {
        /// <summary>
        /// Stores the System password in the session.
        /// </summary>
        /// <param name="systemKey">The system key.</param>
        /// <param name="password">The password.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static void StoreSystemSessionPassword(string systemKey, SecureString password)
        {
            // The password is held under the system key in the current session, replacing any
            // value already stored there.
            SvcExecutionContext.Current.Info.Session.WriteData(systemKey, password);
        }

        /// <summary>
        /// Retrieves the System password from the session.
        /// </summary>
        /// <param name="systemKey">The system key.</param>
        /// <returns>The System password, or null, if the session contains no System password.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static SecureString RetrieveSessionPassword(string systemKey)
        {
            // The value is returned as stored; anything other than null or a SecureString would
            // make the cast throw.
            var password = SvcExecutionContext.Current.Info.Session.ReadData(systemKey);

            return password != null ? (SecureString)password : null;
        }

        /// <summary>
        /// Clears the System Password in the session.
        /// </summary>
        /// <param name="systemKey">The system key.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static void ClearSystemSessionPassword(string systemKey)
        {
            // Removes only this system's entry; other values in the session are kept.
            SvcExecutionContext.Current.Info.Session.RemoveData(systemKey);
        }
    }
}
