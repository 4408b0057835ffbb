/*
 * Stores small string values per user in the Windows registry, under the current user's hive below
 * Constants.RegistryKey. The constructor makes sure the root key and its SearchHistory and
 * UserPreferences subkeys exist. SetValue, GetValue and DeleteKey all map a persistence type to
 * one of those two subkeys, use the context as a subkey beneath it and the key as a value name
 * inside that subkey. Blank contexts or keys, and persistence types other than these two, are
 * ignored.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Linq;

    using JaldeMex.ProcessExpert.CommonResources;

    /// <summary>
    /// Persistence Provider class.
    /// </summary>
    public class PersistenceProvider : IPersistenceProvider
    {
        /// <summary>
        /// registry key for search history.
        /// </summary>
        private static readonly string SearchRegistryKeyName = string.Concat(Constants.RegistryKey, @"\SearchHistory");

        /// <summary>
        /// registry key for combobox selection keeping Screen level
        /// </summary>
        private static readonly string UserPreferencesKeyName = string.Concat(Constants.RegistryKey, @"\UserPreferences");

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceProvider" /> class.
        /// Creates the registry keys for search history and user preferences when they do not exist yet.
        /// </summary>
        public PersistenceProvider()
        {
            // The root key is opened writable because subkeys may have to be created beneath it.
            var currentUserKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.RegistryKey, true);
            Microsoft.Win32.RegistryKey searchHistoryKey = null;
            // When the root key is missing it is created, and CreateSubKey returns that new key
            // opened for writing.
            if (currentUserKey == null)
            {
                currentUserKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Constants.RegistryKey);
            }

            if (currentUserKey != null)
            {
                // The subkey is opened only to test whether it exists; when it does, it is closed
                // straight away, and when it does not, it is created.
                searchHistoryKey = currentUserKey.OpenSubKey("SearchHistory");
                if (searchHistoryKey == null)
                {
                    currentUserKey.CreateSubKey("SearchHistory");
                }
                else
                {
                    searchHistoryKey.Close();
                }
            }

            Microsoft.Win32.RegistryKey userPreferencesKey = null;

            if (currentUserKey != null)
            {
                // The same existence check as above, this time for the user preferences subkey.
                userPreferencesKey = currentUserKey.OpenSubKey("UserPreferences");
                if (userPreferencesKey == null)
                {
                    currentUserKey.CreateSubKey("UserPreferences");
                }
                else
                {
                    userPreferencesKey.Close();
                }
            }

            if (currentUserKey != null)
            {
                currentUserKey.Close();
            }
        }

        /// <summary>
        /// Method to membmer context.
        /// </summary>
        /// <param name="persitenceType">persitence stype.</param>
        /// <param name="context">context.</param>
        /// <param name="key">Search key.</param>
        /// <param name="value">value</param>
        public void SetValue(PersistenceType persitenceType, string context, string key, string value)
        {
            // Nothing is stored without both a context and a value name, so blank input leaves the
            // registry unchanged.
            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            Microsoft.Win32.RegistryKey parentKey = null;
            // Only the Search and UserPreferences types select a parent key; any other type leaves
            // it null, and nothing is written.
            if (persitenceType == PersistenceType.Search)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SearchRegistryKeyName, true);
            }
            else if (persitenceType == PersistenceType.UserPreferences)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(UserPreferencesKeyName, true);
            }

            Microsoft.Win32.RegistryKey currentKey = null;
            if (parentKey != null)
            {
                // The context subkey is created on first use, so callers never have to create it
                // beforehand.
                currentKey = parentKey.OpenSubKey(context, true);
                if (currentKey == null)
                {
                    currentKey = parentKey.CreateSubKey(context);
                }
            }

            // Check if the number of serch strings kept is not more than 200
            var list = value.Split(',').ToList();
            // The value is treated as a comma-separated list; when it holds more than 200 entries,
            // the first 50 are dropped. For example, 230 entries become 180, but 201 entries
            // become only 151, because the cut is always 50 and not down to exactly 200.
            if (list.Count > 200)
            {
                list.RemoveRange(0, 50);
                value = string.Join(",", list);
            }

            // The value is written only when the context key could be opened or created, and both
            // keys are closed afterwards.
            if (currentKey != null)
            {
                currentKey.SetValue(key, value);
                currentKey.Close();
                parentKey.Close();
            }
        }

        /// <summary>
        /// Get Values with persitence type, context and key.
        /// </summary>
        /// <param name="persitenceType">persitence type.</param>
        /// <param name="context">search context.</param>
        /// <param name="key">key.</param>
        /// <returns>value of the key.</returns>
        public string GetValue(PersistenceType persitenceType, string context, string key)
        {
            string value = null;

            // Blank input returns null, the same result as a value that is not stored.
            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return value;
            }

            Microsoft.Win32.RegistryKey parentKey = null;
            if (persitenceType == PersistenceType.Search)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SearchRegistryKeyName, true);
            }
            else if (persitenceType == PersistenceType.UserPreferences)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(UserPreferencesKeyName, true);
            }

            Microsoft.Win32.RegistryKey currentKey = null;
            if (parentKey != null)
            {
                // The context key is opened read-only, and a missing context also gives null.
                currentKey = parentKey.OpenSubKey(context);
                if (currentKey != null)
                {
                    // A missing value name gives null; any stored value is returned through
                    // ToString.
                    var values = currentKey.GetValue(key);
                    if (values != null)
                    {
                        value = values.ToString();
                    }

                    currentKey.Close();
                    parentKey.Close();
                }
            }

            return value;
        }

        /// <summary>
        /// delete keys.
        /// </summary>
        /// <param name="persistenceType">persitence type.</param>
        /// <param name="context">search context.</param>
        /// <param name="key">key.</param>
        public void DeleteKey(PersistenceType persistenceType, string context, string key)
        {
            if (string.IsNullOrWhiteSpace(context) || string.IsNullOrWhiteSpace(key))
            {
                return;
            }

            Microsoft.Win32.RegistryKey parentKey = null;
            if (persistenceType == PersistenceType.Search)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SearchRegistryKeyName, true);
            }
            else if (persistenceType == PersistenceType.UserPreferences)
            {
                parentKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(UserPreferencesKeyName, true);
            }

            Microsoft.Win32.RegistryKey currentKey = null;
            if (parentKey != null)
            {
                currentKey = parentKey.OpenSubKey(context, true);
                if (currentKey != null)
                {
                    // RegistryKey.DeleteValue(string) throws when the name does not exist, so the
                    // value is checked first and deleting a missing value does nothing. Only the
                    // named value is removed; the context key itself stays.
                    if (currentKey.GetValue(key) != null)
                    {
                        currentKey.DeleteValue(key);
                    }

                    currentKey.Close();
                    parentKey.Close();
                }
            }
        }
    }
}
