/*
 * Reads and writes string values in the Windows registry, under either the current user hive or
 * the 64-bit view of the local machine hive. The get and set methods choose the hive by the
 * currentUserKey flag. They reach keys through the two Create methods, except that a local machine
 * read opens its key read-only.
 */
using System;
using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class contains methods to get / set values of Registry objects.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// This function gets the current user Registry Key. Otherwise it Creates the Registry key based on the Registry key Path specified.
        /// </summary>
        /// <param name="regKey">regHKEY key path of the registry.</param>
        /// <returns>Reigstry key to address subregistry or registry values of the registry key object.</returns>
        public static RegistryKey CreateCurrentUserRegistryKey(string regKey)
        {
            // CreateSubKey opens the key for writing and creates every missing level of the path,
            // so even a read through GetRegistryKeyValue leaves the key behind under the current
            // user.
            return Registry.CurrentUser.CreateSubKey(regKey);
        }

        /// <summary>
        /// This function opens a writable local machine Registry Key in the 64-bit view based on the Registry key Path specified.
        /// </summary>
        /// <param name="regKey">regHKEY key path of the registry.</param>
        /// <returns>Registry key to address subregistry or registry values of the registry key object, or null if it does not exist.</returns>
        public static RegistryKey CreateLocalMachineRegistryKey(string regKey)
        {
            // Registry64 selects the 64-bit view even from a 32-bit process. OpenSubKey never
            // creates keys, so a missing key gives null. Opening for writing needs write access to
            // that local machine key, or the open throws.
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(regKey, true);
        }

        /// <summary>
        /// This function gets the Registry key Value, based on the registry key Path and Key Name specified as inputs.
        /// </summary>
        /// <param name="regKeyPath">Value of Registry key Path.</param>
        /// <param name="keyName">Value of Key name.</param>
        /// <param name="currentUserKey">Flag to get the Registry Key for the Current User.</param>
        /// <returns>Object of the specified registry key value.</returns>
        public static string GetRegistryKeyValue(string regKeyPath, string keyName, bool currentUserKey)
        {
            // The local machine branch opens the key read-only, and a missing key gives null,
            // which the null-conditional turns into a null result. A value that is absent or not a
            // string, such as a DWORD, also comes back as null through the as cast.
            var registryKey = currentUserKey ? CreateCurrentUserRegistryKey(regKeyPath) : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(regKeyPath);
            return registryKey?.GetValue(keyName) as string;
        }

        /// <summary>
        /// This function sets the Registry Key Value, based on the registry key Path, Key Name and new value as inputs.
        /// </summary>
        /// <param name="regKeyPath">Value of Registry key Path.</param>
        /// <param name="keyName">Value of Key name.</param>
        /// <param name="value">New value to be set.</param>
        /// <param name="currentUserKey">Flag to get the Registry Key for the Current User.</param>
        public static void SetRegistryKeyValue(string regKeyPath, string keyName, string value, bool currentUserKey)
        {
            var registryKey = currentUserKey ? CreateCurrentUserRegistryKey(regKeyPath) : CreateLocalMachineRegistryKey(regKeyPath);
            // Only a missing local machine key, or a create that returned null, leads here; the
            // value is then not written and the caller is not told.
            if (registryKey == null)
            {
                return;
            }

            // Passing a string stores a REG_SZ value and replaces any existing value of that name;
            // a null value makes SetValue throw ArgumentNullException.
            registryKey.SetValue(keyName, value);
        }
    }
}
