using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    /// <summary>
    /// This is the helper class for wrap search controls.
    /// </summary>
    public static class SearchHelper
    {
        /// <summary>
        /// Save the content to search history
        /// </summary>
        /// <param name="searchText">The content from search text box.</param>
        /// <param name="searchHistory">The search history content list.</param>
        /// <param name="searchHistoryRegistryKey">The search history registry key.</param>
        public static void SaveSearchTextToHistoryStorage(string searchText, List<string> searchHistory, string searchHistoryRegistryKey)
        {
            // Save search history and distinct it with non null values.
            string newTextValues = string.Empty;
            // Search text must not be null or empty, since its first character picks the storage
            // slot, for example "pump" is stored under "P".
            var firstChar = searchText[0].ToString().ToUpperInvariant();
            if (searchHistory != null)
            {
                // An earlier entry that matches ignoring case is removed, so the new text ends up
                // last and appears once.
                var firstMatchedItem = searchHistory.Where(item => item.Equals(searchText, System.StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(firstMatchedItem))
                {
                    searchHistory.Remove(firstMatchedItem);
                }

                // Entries are joined with commas, so a search text that contains a comma is split
                // into separate entries when read back.
                newTextValues = string.Join(",", searchHistory);
            }

            string newValues = string.Empty;
            if (string.IsNullOrEmpty(newTextValues))
            {
                newValues = searchText;
            }
            else
            {
                newValues = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0},{1}", newTextValues, searchText);
            }

            // The full history is written back under the key and the first letter of the text,
            // replacing whatever value was there.
            ClientContext.Instance.PersistenceStorageProvider.SetValue(PersistenceType.SearchHistory, searchHistoryRegistryKey, firstChar, newValues);
        }
    }
}
