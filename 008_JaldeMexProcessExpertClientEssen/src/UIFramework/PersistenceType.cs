namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents the type of persistence in the filter datamanager.
    /// </summary>
    public enum PersistenceType
    {
        /// <summary>
        /// The search history.
        /// </summary>
        SearchHistory = 0,

        /// <summary>
        /// The user preferences.
        /// </summary>
        UserPreferences,

        /// <summary>
        /// Searches kept per context (PersistenceProvider's name for them).
        /// </summary>
        Search,
        // The template editor's names for what its searches keep.
        User = UserPreferences,
        UserSpecific = UserPreferences,
        Global = SearchHistory,
        Shared = SearchHistory,
        Local = Search
    }
}
