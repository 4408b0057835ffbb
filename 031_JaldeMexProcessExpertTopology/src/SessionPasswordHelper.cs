/*
 * Keeps passwords as SecureString values in the current execution context's session so separate
 * operations can reuse them. There are two key forms. The per-handler key is the system key and
 * the handler key joined by an underscore. The per-system key is the system key alone, written in
 * invariant-culture text. Each store method pairs with the retrieve method that builds the same
 * form, so a value written under one form is not found by the other.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;
// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Provides the mechanisms to exchange session passwords among operations.
    /// </summary>
    public static class SessionPasswordHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static void StoreSessionPassword(ServiceHandler securedServiceHandler, SecureString password)
        {
            var system = securedServiceHandler.Database.GetSystemFromNamespace();
            // The system is resolved from the handler's database namespace. For example, system
            // key 3 and handler key 15 give the identifier "3_15".
            var identifier = system.Key + "_" + securedServiceHandler.Key;
            SvcExecutionContext.Current.Info.Session.WriteData(identifier, password);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static void StoreSystemSessionPassword(PeSystem system, SecureString password)
        {
            var key = system.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
            SvcExecutionContext.Current.Info.Session.WriteData(key, password);
        }

        /// <summary>
        /// Reads the system-level key, the same key written by
        /// StoreSystemSessionPassword.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static SecureString RetrieveSystemSessionPassword(ServiceHandler securedServiceHandler)
        {
            var system = securedServiceHandler.Database.GetSystemFromNamespace();
            var identifier = system.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var password = SvcExecutionContext.Current.Info.Session.ReadData(identifier);
            return (password == null) ? null : (SecureString)password;
        }

        /// <summary>
        /// Reads back what StoreSessionPassword wrote for the same system and handler, or null when
        /// nothing is stored under that key. A stored value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Suppression is ok , it is reviewed")]
        public static SecureString RetrieveSessionPassword(ServiceHandler securedServiceHandler)
        {
            var system = securedServiceHandler.Database.GetSystemFromNamespace();
            var identifier = system.Key + "_" + securedServiceHandler.Key;
            var password = SvcExecutionContext.Current.Info.Session.ReadData(identifier);
            return (password == null) ? null : (SecureString)password;
        }
    }
}
